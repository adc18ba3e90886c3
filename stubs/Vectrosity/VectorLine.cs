// Stand-in for the Vectrosity line kit: VectorLine, VectorManager and their enums hold points, colours and widths; drawing is left out.
using System.Collections.Generic;
using UnityEngine;

namespace Vectrosity
{
	public enum LineType { Continuous, Discrete, Points }

	public enum Joins { Fill, Weld, None }

	public enum EndCap { Front, Both, Mirror, Back, None }

	public class VectorLine
	{
		// End caps registered by name (SetEndCap), which lines then name in endCap.
		static Dictionary<string, EndCap> sEndCaps = new Dictionary<string, EndCap>();

		public static int vectorLayer3D = 0;

		public string name;
		public Vector3[] points3;
		public Color[] colors;
		public Material material;
		public float lineWidth;
		public LineType lineType;
		public Joins joins;
		public int maxWeldDistance;
		public string endCap;
		public bool continuousTexture;
		public bool collider;
		public Transform drawTransform;
		// The object that would carry the line's mesh.
		public GameObject vectorObject;

		public VectorLine(string name, Vector3[] points, Material material, float width, LineType lineType, Joins joins)
			: this(name, points, null, material, width, lineType, joins) { }

		public VectorLine(string name, Vector3[] points, Color[] colors, Material material, float width, LineType lineType, Joins joins)
		{
			this.name = name;
			this.points3 = points;
			this.colors = colors;
			this.material = material;
			this.lineWidth = width;
			this.lineType = lineType;
			this.joins = joins;
			vectorObject = new GameObject(name);
			vectorObject.AddComponent<MeshRenderer>();
		}

		// Spreads the line's points along the given ones (joined by straight pieces here; the curve
		// is the renderer's concern). A line without room for two points takes them as they are.
		public void MakeSpline(Vector3[] splinePoints)
		{
			if (splinePoints == null || splinePoints.Length == 0) return;
			if (points3 == null || points3.Length < 2 || splinePoints.Length < 2)
			{
				points3 = (Vector3[])splinePoints.Clone();
				return;
			}
			int last = points3.Length - 1;
			for (int i = 0; i <= last; ++i)
			{
				float t = (float)i / last * (splinePoints.Length - 1);
				int k = Mathf.Min((int)t, splinePoints.Length - 2);
				float f = t - k;
				points3[i] = splinePoints[k] * (1f - f) + splinePoints[k + 1] * f;
			}
		}

		// Takes the edges of the mesh's triangles as line segments (point pairs), each edge once.
		public void MakeWireframe(Mesh mesh)
		{
			if (mesh == null) return;
			Vector3[] vertices = mesh.vertices;
			int[] triangles = mesh.triangles;
			HashSet<long> seen = new HashSet<long>();
			List<Vector3> pairs = new List<Vector3>();
			for (int i = 0; i + 2 < triangles.Length; i += 3)
			{
				for (int e = 0; e < 3; ++e)
				{
					int a = triangles[i + e], b = triangles[i + (e + 1) % 3];
					long key = a < b ? ((long)a << 32) | (uint)b : ((long)b << 32) | (uint)a;
					if (!seen.Add(key)) continue;
					pairs.Add(vertices[a]);
					pairs.Add(vertices[b]);
				}
			}
			points3 = pairs.ToArray();
			lineType = LineType.Discrete;
		}

		// Drawing is a renderer's part: nothing visible happens.
		public void Draw3D() { }

		public void StopDrawing3DAuto() { }

		// The camera that draws 3D lines: a renderer's concern.
		public static void SetCamera3D(Camera camera) { }

		public static void SetEndCap(string name, EndCap capType, Material material, float offset, params Texture2D[] textures)
		{
			sEndCaps[name] = capType;
		}

		public static void RemoveEndCap(string name) { sEndCaps.Remove(name); }

		// Destroys the line's object and clears the reference.
		public static void Destroy(ref VectorLine line)
		{
			if (line == null) return;
			if (line.vectorObject != null) Object.Destroy(line.vectorObject);
			line.vectorObject = null;
			line = null;
		}
	}

	public static class VectorManager
	{
		public static bool useDraw3D = false;
	}
}
