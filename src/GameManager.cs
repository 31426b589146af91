using UnityEngine;
using System.Collections;

/// <summary>
/// Holds the game state, the score and the scene's HUD and audio. Scenes activate the HUDManager
/// and AudioManager before this, so Awake can find them.
/// </summary>
public class GameManager : MonoBehaviour
{
	public enum GameState { Idle, MapSelect, Playing }

	public static GameState CurrentGameState = GameState.Idle;
	public static HUDManager HUD { get; private set; }
	public static AudioManager AudioManager { get; private set; }

	public int baseObjs;
	public int m_score;
	float m_globalMultiplier = 1;
	TitlesManager m_titles;

	protected static GameManager m_singleton = null;
	public  static GameManager Singleton { get { return m_singleton; } }

	void Awake()
	{
		m_singleton = this;
		// Must run before any stat is recorded.
		StatsManager.Init();
		HUD = (HUDManager)FindObjectOfType(typeof(HUDManager));
		AudioManager = (AudioManager)FindObjectOfType(typeof(AudioManager));
	}

	// Waits one frame, so every other Start has run: AudioManager's reset of the sound volume and
	// its audio sources, and the titles panel's tweens.
	IEnumerator Start()
	{
		yield return null;
		// AudioManager.Mute stores the setting; this is the one place that reads it back.
		AudioManager.Mute(PlayerPrefs.GetInt("mute", 0) == 1);
		m_titles = (TitlesManager)FindObjectOfType(typeof(TitlesManager));
		if (m_titles)
		{
			m_titles.StartTitles();
			// A start in MapSelect jumps the weather to the title end; the titles panel follows, as on a tap.
			if (CurrentGameState == GameState.MapSelect)
				HUD.m_titlesPanel.JumpToTitleEnd();
		}
	}

	void Update()
	{
		// A tap while the titles play skips them.
		if (m_titles && m_titles.isPlaying && Input.GetMouseButtonDown(0))
		{
			m_titles.JumpToTitleEnd();
			HUD.m_titlesPanel.JumpToTitleEnd();
		}
	}

	public void AddScore(int points, GameObject obj)
	{
		int gained = Mathf.FloorToInt(points * m_globalMultiplier);
		m_score += gained;
		HUD.SpawnText(gained.ToString(), obj.transform.position, Color.white, 1f);
		AudioManager.PlayChing();
	}

	public void AddGlobalMultiplier(float m)
	{
		m_globalMultiplier *= m;
	}

	public void PlayDelayed(float delay)
	{
		StartCoroutine(Play(delay));
	}

	IEnumerator Play(float delay)
	{
		yield return new WaitForSeconds(delay);
		CurrentGameState = GameState.Playing;
		HUD.m_titlesPanel.StartGame();
	}
}
