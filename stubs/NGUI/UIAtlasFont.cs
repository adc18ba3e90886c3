// Stand-in for NGUI's sprite atlas and bitmap font assets.
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	// The names of the atlas's sprites (the host fills it when it builds the atlas).
	public List<string> spriteNames = new List<string>();

	public BetterList<string> GetListOfSprites()
	{
		BetterList<string> list = new BetterList<string>();
		foreach (string s in spriteNames) list.Add(s);
		return list;
	}
}

public class UIFont : MonoBehaviour
{
}
