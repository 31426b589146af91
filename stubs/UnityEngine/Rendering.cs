// Stand-in for Unity's rendering classes (Renderer, Material, Shader, RenderSettings, Light, Camera, Screen, Mesh,
// MeshFilter, Texture, Gizmos): plain, nothing is drawn; the values are kept.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		public Material sharedMaterial;
		[System.NonSerialized] bool m_ownMaterial;

		// The first read gives this renderer its own copy of the shared material, as in Unity.
		public Material material
		{
			get
			{
				if (!m_ownMaterial)
				{
					Material source = sharedMaterial ?? new Material(Shader.Find("Diffuse"));
					sharedMaterial = new Material(source) { name = source.name + " (Instance)" };
					m_ownMaterial = true;
				}
				return sharedMaterial;
			}
			set { sharedMaterial = value; m_ownMaterial = true; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class Material : Object
	{
		readonly Dictionary<string, Color> m_colors = new Dictionary<string, Color>();
		readonly Dictionary<string, float> m_floats = new Dictionary<string, float>();
		readonly Dictionary<string, Vector2> m_offsets = new Dictionary<string, Vector2>();
		public string[] shaderKeywords = new string[0];

		public Material(Shader shader)
		{
			name = shader != null ? shader.name : "";
			m_colors["_Color"] = Color.white;
		}

		public Material(Material source)
		{
			name = source.name;
			shaderKeywords = (string[])source.shaderKeywords.Clone();
			m_colors = new Dictionary<string, Color>(source.m_colors);
			m_floats = new Dictionary<string, float>(source.m_floats);
			m_offsets = new Dictionary<string, Vector2>(source.m_offsets);
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public void SetColor(string propertyName, Color value) => m_colors[propertyName] = value;
		public Color GetColor(string propertyName) => m_colors.TryGetValue(propertyName, out Color c) ? c : default;
		public void SetFloat(string propertyName, float value) => m_floats[propertyName] = value;
		public float GetFloat(string propertyName) => m_floats.TryGetValue(propertyName, out float f) ? f : 0f;
		public void SetTextureOffset(string propertyName, Vector2 offset) => m_offsets[propertyName] = offset;
		public Vector2 GetTextureOffset(string propertyName) => m_offsets.TryGetValue(propertyName, out Vector2 v) ? v : Vector2.zero;
	}

	public class Shader : Object
	{
		internal static readonly Dictionary<string, Color> s_colors = new Dictionary<string, Color>();
		internal static readonly Dictionary<string, float> s_floats = new Dictionary<string, float>();

		/// <summary>
		/// Any name gives a new shader with that name in this stub; Unity's Shader.Find returns
		/// null when no shader of that name exists.
		/// </summary>
		public static Shader Find(string name) => new Shader { name = name };
		public static void SetGlobalColor(string propertyName, Color color) => s_colors[propertyName] = color;
		public static void SetGlobalFloat(string propertyName, float value) => s_floats[propertyName] = value;
		public static float GetGlobalFloat(string propertyName) => s_floats.TryGetValue(propertyName, out float f) ? f : 0f;
	}

	public static class RenderSettings
	{
		public static Color fogColor, ambientLight;
		public static float fogStartDistance, fogEndDistance;
		public static Material skybox;

		static RenderSettings() { Reset(); }

		internal static void Reset()
		{
			fogColor = new Color(0.5f, 0.5f, 0.5f);
			ambientLight = new Color(0.2f, 0.2f, 0.2f);
			fogStartDistance = 0f;
			fogEndDistance = 300f;
			skybox = null;
		}
	}

	public class Light : Behaviour
	{
		public Color color = Color.white;
		public float intensity = 1f;
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public Color backgroundColor = new Color(0.192f, 0.302f, 0.475f, 0f);

		// The first enabled camera tagged "MainCamera" on an active object.
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.objects)
					if (go.tag == "MainCamera" && go.activeInHierarchy && go.camera is Camera c && c.enabled) return c;
				return null;
			}
		}

		public float aspect => Screen.width / (float)Screen.height;

		// A perspective ray from the camera through the screen point (pixels, origin bottom left).
		public Ray ScreenPointToRay(Vector3 position)
		{
			float tan = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			float x = (position.x / Screen.width * 2f - 1f) * tan * aspect, y = (position.y / Screen.height * 2f - 1f) * tan;
			return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1f));
		}
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1024;
		public static int height { get; private set; } = 768;

		/// <summary>
		/// The new size shows in width and height at once and fullscreen is ignored in this stub;
		/// Unity applies a resolution change only when the current frame ends.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
		}
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public int[] triangles = new int[0];

		public void Clear()
		{
			vertices = new Vector3[0];
			uv = new Vector2[0];
			triangles = new int[0];
		}
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public class Texture : Object { }

	public class Texture2D : Texture
	{
		/// <summary>
		/// The size is ignored in this stub, while Unity's Texture2D is created with the given
		/// width and height.
		/// </summary>
		public Texture2D(int width, int height) { }
	}

	// Records what was drawn, for the tests.
	public static class Gizmos
	{
		public struct Shape
		{
			public string Kind;
		}

		public static readonly List<Shape> Drawn = new List<Shape>();
		public static Color color { get; set; } = Color.white;

		static void Add(string kind) => Drawn.Add(new Shape { Kind = kind });
		public static void DrawLine(Vector3 from, Vector3 to) => Add("Line");
		public static void DrawWireSphere(Vector3 center, float radius) => Add("WireSphere");
		public static void DrawSphere(Vector3 center, float radius) => Add("Sphere");
		public static void DrawCube(Vector3 center, Vector3 size) => Add("Cube");
		public static void DrawWireCube(Vector3 center, Vector3 size) => Add("WireCube");
	}
}
