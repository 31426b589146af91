using UnityEngine;

/// <summary>
/// The level's root: its transform parents spawned rubble, dust and effects.
/// </summary>
public class LevelManager : MonoBehaviour
{
	protected static LevelManager m_singleton = null;
	public  static LevelManager Singleton { get { return m_singleton; } }

	void Awake()
	{
		m_singleton = this;
	}
}
