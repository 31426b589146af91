using UnityEngine;

/// <summary>
/// Moves its object along a SplinePath at speed units per second, wrapping at the end.
/// </summary>
public class MoveAlongPath : MonoBehaviour
{
	public SplinePath path;
	public float speed;
	float m_perc;

	void Update()
	{
		m_perc += speed * Time.deltaTime / path.PathLength;
		if (m_perc > 1)
			m_perc -= 1;
		path.PutOnPath(gameObject, m_perc);
	}
}
