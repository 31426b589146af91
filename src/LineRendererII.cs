using UnityEngine;

/// <summary>
/// A flat ribbon mesh through its points, built on its own MeshFilter and MeshRenderer. Every
/// setter rebuilds the mesh.
/// </summary>
public class LineRendererII : MonoBehaviour
{
	public enum UpType { WorldUp }

	Mesh m_mesh;
	Vector3[] m_points = new Vector3[0];
	bool m_closed;
	float m_startWidth = 1f;
	float m_endWidth = 1f;

	// Public so that a caller adding this by hand can set it up at once; a second call does nothing.
	public void Awake()
	{
		if (m_mesh != null)
			return;
		MeshFilter filter = GetComponent<MeshFilter>();
		if (!filter)
			filter = gameObject.AddComponent<MeshFilter>();
		if (!GetComponent<MeshRenderer>())
			gameObject.AddComponent<MeshRenderer>();
		m_mesh = new Mesh();
		filter.mesh = m_mesh;
	}

	public void OnDestroy()
	{
		if (m_mesh != null)
			DestroyImmediate(m_mesh);
		m_mesh = null;
	}

	public void SetMaterial(Material material)
	{
		renderer.material = material;
		Rebuild();
	}

	public void SetClosed(bool closed)
	{
		m_closed = closed;
		Rebuild();
	}

	// WorldUp is the only kind, so the ribbon always lies flat across Vector3.up.
	public void SetUpType(UpType upType)
	{
		Rebuild();
	}

	// Stores the points from index start on; world points are kept in local space.
	public void SetPositions(int start, Vector3[] points, Space space)
	{
		if (m_points.Length < start + points.Length)
			System.Array.Resize(ref m_points, start + points.Length);
		for (int i = 0; i < points.Length; i++)
			m_points[start + i] = space == Space.World ? transform.InverseTransformPoint(points[i]) : points[i];
		Rebuild();
	}

	public void SetWidth(float start, float end)
	{
		m_startWidth = start;
		m_endWidth = end;
		Rebuild();
	}

	// Two vertices a point, half the width to each side; two triangles a segment.
	void Rebuild()
	{
		int n = m_points.Length;
		int segments = n < 2 ? 0 : (m_closed ? n : n - 1);
		Vector3[] vertices = new Vector3[n * 2];
		Vector2[] uv = new Vector2[n * 2];
		int[] triangles = new int[segments * 6];

		for (int i = 0; i < n; i++)
		{
			Vector3 prev = i > 0 ? m_points[i - 1] : (m_closed ? m_points[n - 1] : m_points[i]);
			Vector3 next = i < n - 1 ? m_points[i + 1] : (m_closed ? m_points[0] : m_points[i]);
			Vector3 side = Vector3.Cross(Vector3.up, next - prev).normalized;
			float t = n > 1 ? i / (float)(n - 1) : 0;
			Vector3 half = side * Mathf.Lerp(m_startWidth, m_endWidth, t) * 0.5f;
			vertices[i * 2] = m_points[i] - half;
			vertices[i * 2 + 1] = m_points[i] + half;
			uv[i * 2] = new Vector2(0, t);
			uv[i * 2 + 1] = new Vector2(1, t);
		}

		for (int s = 0; s < segments; s++)
		{
			int a = s * 2;
			int b = (s + 1) % n * 2;
			triangles[s * 6] = a;
			triangles[s * 6 + 1] = b;
			triangles[s * 6 + 2] = a + 1;
			triangles[s * 6 + 3] = a + 1;
			triangles[s * 6 + 4] = b;
			triangles[s * 6 + 5] = b + 1;
		}

		m_mesh.Clear();
		m_mesh.vertices = vertices;
		m_mesh.uv = uv;
		m_mesh.triangles = triangles;
	}
}
