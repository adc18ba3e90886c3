namespace CaesarNew
{
	/// <summary>
	/// Array helpers that TallenorIA uses to visit regions and theaters in random order.
	/// </summary>
	public static class ArrayExtension
	{
		/// <summary>
		/// Returns a copy of the array in random order (Fisher-Yates); the array itself is left
		/// as it is. A null array gives null, so callers can test the result as they tested the
		/// input.
		/// </summary>
		public static T[] shuffle<T>(this T[] array)
		{
			if (array == null)
			{	return null;	}

			T[] result = (T[])array.Clone();

			for (int i = result.Length - 1; i > 0; i--)
			{
				// Range(int, int) excludes its upper bound, so j runs over 0..i.
				int j = UnityEngine.Random.Range(0, i + 1);
				T tmp = result[i];
				result[i] = result[j];
				result[j] = tmp;
			}

			return result;
		}
	}
}
