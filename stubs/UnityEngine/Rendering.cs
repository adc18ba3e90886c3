// Stand-in for the Unity engine's drawing parts (renderers, materials, textures, meshes, cameras, colliders, layers, GUI): plain objects holding the values set (the engine can't be had here).
using System.Collections.Generic;

namespace UnityEngine.Rendering
{
	public enum ShadowCastingMode { Off = 0, On = 1, TwoSided = 2, ShadowsOnly = 3 }
}

namespace UnityEngine
{
	public class Material : Object
	{
		Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public Material() { }
		public Material(Material source)
		{
			name = source.name;
			colors = new Dictionary<string, Color>(source.colors);
		}

		public Color GetColor(string propertyName) { return colors.TryGetValue(propertyName, out Color c) ? c : new Color(); }
		public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }

		internal override Object Copy() { return new Material(this); }
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		/// <summary>
		/// Only the size is kept: this stub holds no pixel data, so there is nothing to read or
		/// write, unlike Unity's Texture2D.
		/// </summary>
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class Mesh : Object
	{
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public int[] triangles { get; set; } = new int[0];
	}

	public class Font : Object { }

	public class Renderer : Behaviour
	{
		Material pMaterial;

		public Material sharedMaterial { get; set; }
		// The renderer's own copy of its shared material, made on first use as in Unity.
		public Material material
		{
			get
			{
				if (pMaterial == null && sharedMaterial != null) pMaterial = sharedMaterial = new Material(sharedMaterial);
				return pMaterial;
			}
			set { pMaterial = sharedMaterial = value; }
		}
		public bool receiveShadows { get; set; } = true;
		public Rendering.ShadowCastingMode shadowCastingMode { get; set; } = Rendering.ShadowCastingMode.On;
	}

	public class MeshRenderer : Renderer { }

	public class LineRenderer : Renderer
	{
		internal Vector3[] positions = new Vector3[0];

		public void SetVertexCount(int count) { System.Array.Resize(ref positions, count); }
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
	}

	public class Collider : Behaviour
	{
		public bool isTrigger { get; set; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 size { get; set; } = Vector3.one;
	}

	// An orthographic camera: screen, viewport and world points convert through its
	// position, rotation and orthographicSize.
	public class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 5f;

		public Vector3 ScreenToViewportPoint(Vector3 p) { return new Vector3(p.x / Screen.width, p.y / Screen.height, p.z); }
		public Vector3 ViewportToScreenPoint(Vector3 p) { return new Vector3(p.x * Screen.width, p.y * Screen.height, p.z); }

		public Vector3 ViewportToWorldPoint(Vector3 p)
		{
			float h = orthographicSize * 2f, w = h * Screen.width / Screen.height;
			return transform.position + transform.rotation * new Vector3((p.x - 0.5f) * w, (p.y - 0.5f) * h, p.z);
		}

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			float h = orthographicSize * 2f, w = h * Screen.width / Screen.height;
			Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			return new Vector3(local.x / w + 0.5f, local.y / h + 0.5f, local.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 p) { return ViewportToWorldPoint(ScreenToViewportPoint(p)); }
		public Vector3 WorldToScreenPoint(Vector3 p) { return ViewportToScreenPoint(WorldToViewportPoint(p)); }
	}

	public struct LayerMask
	{
		static readonly string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };

		/// <summary>
		/// Only the built-in layer names are known here, so a layer added in a project's settings
		/// gives -1, where Unity would give its number; slot 3 is empty, so IndexOf finds no name
		/// there.
		/// </summary>
		public static int NameToLayer(string layerName) { return layerName == null ? -1 : System.Array.IndexOf(builtIn, layerName); }
	}

	// Immediate-mode drawing is the renderer's part: nothing is drawn.
	public static class GUI
	{
		public static void Box(Rect position, string text) { }
	}
}
