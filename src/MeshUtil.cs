using UnityEngine;

/// <summary>
/// Geometry of the region meshes, in their x-y plane.
/// </summary>
public static class MeshUtil
{
	/// <summary>
	/// Whether the point lies in the zone. A zone is drawn as a fan of triangles around its first
	/// point (a region's centre) through the outline that follows, closed from the last point back
	/// to the second; a four-point zone without centre (a sea square) is covered by the same fan.
	/// </summary>
	public static bool containsPoint(Vector3 point, Vector3[] zone)
	{
		if (zone == null || zone.Length < 3)
			return false;
		int count = zone.Length;
		for (int i = 1; i < count; i++)
		{
			Vector3 next = zone[i + 1 < count ? i + 1 : 1];
			if (triangleContainsPoint(point, zone[0], zone[i], next))
				return true;
		}
		return false;
	}

	/// <summary>
	/// Edges included, whatever the winding of the triangle; a flat triangle holds no point.
	/// </summary>
	private static bool triangleContainsPoint(Vector3 p, Vector3 a, Vector3 b, Vector3 c)
	{
		if (cross(a, b, c) == 0f)
			return false;
		float d1 = cross(p, a, b);
		float d2 = cross(p, b, c);
		float d3 = cross(p, c, a);
		bool hasNegative = d1 < 0f || d2 < 0f || d3 < 0f;
		bool hasPositive = d1 > 0f || d2 > 0f || d3 > 0f;
		return !(hasNegative && hasPositive);
	}

	private static float cross(Vector3 p, Vector3 a, Vector3 b)
	{
		return (a.x - p.x) * (b.y - p.y) - (a.y - p.y) * (b.x - p.x);
	}
}
