// Each test builds the little scene it needs from the project's classes, as a loaded Unity scene
// would hold them, and runs frames on the stand-in. The game keeps static state, so tests run one
// at a time.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class SceneTest
{
	readonly List<GameObject> m_roots = new List<GameObject>();
	protected GameObject hudGo;
	protected HUDManager hud;
	protected EffectManager effects;
	protected AudioManager audioManager;
	protected readonly AudioClip clip = AudioClip.Create("clip", 44100, 1, 44100, false);

	protected SceneTest()
	{
		EngineHost.Reset();
		GameManager.CurrentGameState = GameManager.GameState.Idle;
		PlayerPrefs.DeleteAll();
	}

	// Roots are built inactive and woken together by Wake, in the order they were made.
	protected GameObject Make(string name, Vector3 position, Transform parent = null)
	{
		var go = new GameObject(name);
		go.transform.position = position;
		if (parent != null) go.transform.parent = parent;
		else
		{
			go.SetActive(false);
			m_roots.Add(go);
		}
		return go;
	}

	protected T Add<T>(string name, Transform parent = null) where T : Component
	{
		return Make(name, parent ? parent.position : Vector3.zero, parent).AddComponent<T>();
	}

	protected void Wake()
	{
		foreach (GameObject go in m_roots) go.SetActive(true);
		m_roots.Clear();
		EngineHost.Step();
	}

	// What Unity's serializer sets from the scene file.
	protected static void Serialized(object script, string field, object value)
	{
		script.GetType().GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(script, value);
	}

	// What NGUI sends to a pressed button.
	protected static void Press(Component button)
	{
		button.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		button.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		button.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
		EngineHost.Step();
	}

	// Main camera looking straight down from 100 up, and the terrain (top at y = 0).
	protected Camera World()
	{
		var cam = Make("Main Camera", new Vector3(0, 100, 0));
		cam.tag = "MainCamera";
		cam.transform.rotation = Quaternion.Euler(90, 0, 0);
		var terrain = Make("Terrain", new Vector3(0, -0.5f, 0));
		terrain.layer = LayerMask.NameToLayer("Terrain");
		terrain.AddComponent<BoxCollider>().size = new Vector3(4000, 1, 4000);
		return cam.AddComponent<Camera>();
	}

	// The managers every game script reaches: HUD, audio, level, effects (GodRay global, the others
	// local), the store helper and the GameManager, woken last as it finds the HUD and the audio.
	protected GameManager Core()
	{
		World();
		hudGo = Make("HUD", new Vector3(0, 5000, 0));
		hud = hudGo.AddComponent<HUDManager>();
		hud.m_textTemplate = Add<UILabel>("Text", hudGo.transform);
		hud.m_bonusLabel = Add<UILabel>("Bonus", hudGo.transform);
		hud.m_menuButton = Make("Menu", hudGo.transform.position, hudGo.transform);
		hud.m_loadIcon = Make("Load", hudGo.transform.position, hudGo.transform);
		foreach (Transform t in hudGo.transform) t.gameObject.SetActive(false);
		audioManager = Add<AudioManager>("Audio");
		audioManager.score = audioManager.siren = audioManager.payoff = audioManager.morning = clip;
		Add<LevelManager>("Level");
		effects = Add<EffectManager>("Effects");
		effects.effects = new List<BaseEffect>();
		for (int i = 0; i < (int)EffectType.MAX; i++)
		{
			var fx = Make(((EffectType)i).ToString(), Vector3.zero, effects.transform);
			effects.effects.Add(i == 0 ? (BaseEffect)fx.AddComponent<GlobalEffect>() : fx.AddComponent<LocalEffect>());
			fx.SetActive(false);
		}
		Add<IAPHelper>("IAPHelper");
		return Add<GameManager>("Game");
	}

	// A vulnerable object standing on the terrain: a unit box with a mesh.
	protected T Thing<T>(Vector3 position, ObjectType type = ObjectType.House) where T : Component
	{
		var go = Make(typeof(T).Name, position);
		go.AddComponent<MeshFilter>();
		go.AddComponent<MeshRenderer>();
		go.AddComponent<BoxCollider>().center = new Vector3(0, 0.5f, 0);
		T thing = go.AddComponent<T>();
		Serialized(thing, "objectType", type);
		return thing;
	}

	protected Twister MakeTwister(Vector3 position)
	{
		var go = Make("Twister", position);
		var box = go.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.center = new Vector3(0, 20, 0);
		box.size = new Vector3(8, 40, 8);
		return go.AddComponent<Twister>();
	}

	// The screen point over a terrain point, for the camera of World().
	protected static Vector3 ScreenAt(float x, float z)
	{
		return new Vector3((x / 76.98f + 1) * 512, (z / 57.74f + 1) * 384, 0);
	}

	// The texts the HUD has up now.
	protected List<string> Texts()
	{
		var texts = new List<string>();
		foreach (Transform t in hudGo.transform)
			if (t.gameObject.activeSelf && t.name.StartsWith("Text(")) texts.Add(t.GetComponent<UILabel>().text);
		return texts;
	}
}
