// The start: plays Unity's part. It builds a scene from the project's classes on the stand-in, runs
// frames, delivers the pointer and button presses and prints what happened.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Both scenes share the one scene list, but Main runs only one of them per process, so the list
/// never mixes the two.
/// </summary>
static class Program
{
	/// <summary>
	/// Only root objects enter this list; children follow their root's active state, so they need
	/// no entry of their own.
	/// </summary>
	static readonly List<GameObject> scene = new List<GameObject>();

	// Objects are built inactive and woken together, in order, as a loaded Unity scene is.
	static GameObject Make(string name, Vector3 position, Transform parent = null)
	{
		var go = new GameObject(name);
		go.transform.position = position;
		// A child keeps its own active flag on but stays asleep while its inactive root does, so
		// only roots need waking.
		if (parent != null) go.transform.parent = parent;
		else
		{
			go.SetActive(false);
			scene.Add(go);
		}
		return go;
	}

	/// <summary>
	/// Makes a child at the parent's position and returns the added component, so one call both
	/// places the object and wires a field.
	/// </summary>
	static T Label<T>(string name, Transform parent) where T : Component
	{
		return Make(name, parent.position, parent).AddComponent<T>();
	}

	// What Unity's serializer sets from the scene file.
	static void Serialized(object script, string field, object value)
	{
		// Looks up a non-public instance field by name on the script's runtime type and writes the
		// value. The objects are still inactive here, so the value is in place before their Awake
		// runs.
		script.GetType().GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(script, value);
	}

	/// <summary>
	/// Delivers press, release and click in the order a tap produces them. DontRequireReceiver lets
	/// a button without a given handler pass silently. The closing Step runs one frame, so changes
	/// the handlers start take effect before the caller reads state.
	/// </summary>
	static void Press(Component button)
	{
		button.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		button.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		button.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
		EngineHost.Step();
	}

	static void Main(string[] args)
	{
		// Only a first argument exactly equal to "store" picks the store scene; no argument, or
		// any other, picks the game scene.
		if (args.Length > 0 && args[0] == "store") StoreScene(); else GameScene();
	}

	static void GameScene()
	{
		// 22050 samples at 44100 Hz gives a clip length of 0.5 s, and this one clip fills every
		// sound slot below.
		AudioClip clip = AudioClip.Create("clip", 22050, 1, 44100, false);
		var cam = Make("Main Camera", new Vector3(0, 100, 0));
		cam.tag = "MainCamera";
		// A 90-degree pitch turns the camera's forward from +z to straight down and its up to +z.
		// Screen right is then world +x and screen up is world +z, the mapping the screen lambda
		// assumes.
		cam.transform.rotation = Quaternion.Euler(90, 0, 0);
		cam.AddComponent<Camera>();
		cam.AddComponent<CameraAspectFixer>();
		cam.AddComponent<FogManager>();
		var sun = Make("Light", new Vector3(0, 50, 0)).AddComponent<Light>();
		var terrain = Make("Terrain", new Vector3(0, -0.5f, 0));
		// Twister raycasts only against the Terrain layer, so of everything here the pointer ray
		// can hit only this box.
		terrain.layer = LayerMask.NameToLayer("Terrain");
		// Centred at y -0.5 with height 1, its top face is at y 0, the ground the town stands on.
		terrain.AddComponent<BoxCollider>().size = new Vector3(400, 1, 400);

		// The HUD sits far from the town, so its button colliders never meet it.
		var hudGo = Make("HUD", new Vector3(0, 5000, 0));
		var hud = hudGo.AddComponent<HUDManager>();
		hud.m_textTemplate = Label<UILabel>("Text", hudGo.transform);
		hud.m_bonusLabel = Label<UILabel>("Bonus", hudGo.transform);
		hud.m_menuButton = Make("Menu", hudGo.transform.position, hudGo.transform);
		hud.m_loadIcon = Make("Load", hudGo.transform.position, hudGo.transform);
		// Runs before Titles and Store are added, so it hides only Text, Bonus, Menu and Load.
		foreach (Transform t in hudGo.transform) t.gameObject.SetActive(false);
		var titlesGo = Make("Titles", hudGo.transform.position, hudGo.transform);
		var titles = hud.m_titlesPanel = titlesGo.AddComponent<HUDTitlesAnimate>();
		titles.m_logo = Make("Logo", titlesGo.transform.position, titlesGo.transform);
		titles.m_button = Make("Play", titlesGo.transform.position, titlesGo.transform);
		titles.m_button.AddComponent<BoxCollider>();
		var play = titles.m_button.AddComponent<UIButtonMessage>();
		play.target = titlesGo;
		play.functionName = "PlayGame";
		// With trigger OnClick, UIButtonMessage.Fire ignores both OnPress messages from Press and
		// sends PlayGame to titlesGo only on the OnClick.
		play.trigger = AnimationOrTween.UITrigger.OnClick;
		titles.m_companyLogo = Make("Company", titlesGo.transform.position, titlesGo.transform);
		titles.m_loadScreenTween = Label<TweenColor>("Blind", titlesGo.transform);
		// UITexture is a UIWidget, so TweenColor colours this widget and never falls back to a
		// renderer or light.
		titles.m_loadScreenTween.gameObject.AddComponent<UITexture>();
		var storeGo = Make("Store", hudGo.transform.position, hudGo.transform);
		var store = hud.m_storePanel = storeGo.AddComponent<HUDStorePanel>();
		storeGo.AddComponent<HUDAnimateOnEnable>();
		store.m_description = Label<UILabel>("Description", storeGo.transform);
		store.m_buyButton = Label<UIButton>("Buy", storeGo.transform);
		store.m_buyButtonLabel = Label<UILabel>("BuyLabel", storeGo.transform);
		store.m_title = Label<UILabel>("Title", storeGo.transform);
		store.m_image = Label<UITexture>("Image", storeGo.transform);
		store.m_blanker = Make("Blanker", storeGo.transform.position, storeGo.transform).transform;
		store.m_errorPopup = Make("Error", storeGo.transform.position, storeGo.transform);
		store.m_lvlImages = new[] { new Texture2D(4, 4) };
		store.m_sparkles = Make("Sparkles", storeGo.transform.position, storeGo.transform);
		store.m_blanker.gameObject.SetActive(false);
		store.m_errorPopup.SetActive(false);
		// As a child, the store is skipped by the wake-up loop and stays inactive, so its
		// HUDStorePanel and HUDAnimateOnEnable are not awake until something activates it.
		storeGo.SetActive(false);

		var audio = Make("Audio", Vector3.zero).AddComponent<AudioManager>();
		audio.score = audio.siren = audio.payoff = audio.morning = clip;
		Make("Level", Vector3.zero).AddComponent<LevelManager>();
		var effects = Make("Effects", Vector3.zero).AddComponent<EffectManager>();
		effects.effects = new List<BaseEffect>();
		// Makes one child per EffectType below MAX, so list index i holds the effect for value i.
		// Value 0 gets a GlobalEffect and each other value a LocalEffect, all inactive until
		// Activate turns their object on.
		for (int i = 0; i < (int)EffectType.MAX; i++)
		{
			var fx = Make(((EffectType)i).ToString(), Vector3.zero, effects.transform);
			effects.effects.Add(i == 0 ? (BaseEffect)fx.AddComponent<GlobalEffect>() : fx.AddComponent<LocalEffect>());
			fx.SetActive(false);
		}
		Make("IAPHelper", Vector3.zero).AddComponent<IAPHelper>().contentIDs = new[] { "level_2" };

		var manager = Make("Titles Manager", Vector3.zero).AddComponent<TitlesManager>();
		manager.mainLight = sun;
		manager.rain = Make("Rain", Vector3.zero, manager.transform);
		manager.lightning = Make("Lightning", Vector3.zero, manager.transform);
		manager.lightning.SetActive(false);
		manager.goodLightIntensity = 1;
		manager.goodLightColor = Color.white;
		manager.badLightColor = Color.gray;
		manager.badFogColor = Color.gray;
		manager.badFogDist = 200;

		var twisterGo = Make("Twister", new Vector3(-40, 0, 0));
		var box = twisterGo.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.center = new Vector3(0, 20, 0);
		// With its centre at y 20 and a height of 40, the trigger spans y 0 to 40 and reaches 4
		// units to each side of the twister's x and z.
		box.size = new Vector3(8, 40, 8);
		var twister = twisterGo.AddComponent<Twister>();
		manager.twister = twisterGo;
		// At 20 units a second it covers the 80 units from x -40 to x 40 in 4 s.
		twister.m_speed = 20;

		// The town: three houses in a row, and a church, a lamp and a cow behind them.
		foreach (float x in new[] { -20f, 0f, 20f })
		{
			var house = Make("House", new Vector3(x, 0, 0));
			house.AddComponent<MeshFilter>();
			house.AddComponent<MeshRenderer>();
			house.AddComponent<BoxCollider>().center = new Vector3(0, 0.5f, 0);
			// Only the middle slot, x 0, becomes the Church; the other two become House.
			var h = x == 0 ? house.AddComponent<Church>() : house.AddComponent<House>();
			Serialized(h, "objectType", x == 0 ? ObjectType.Church : ObjectType.House);
			h.m_mass = 2;
			h.smoke = Make("Smoke", house.transform.position, house.transform);
		}
		var lamp = Make("Lamp", new Vector3(-20, 0, 20));
		lamp.AddComponent<BoxCollider>().center = new Vector3(0, 0.5f, 0);
		var l = lamp.AddComponent<Lamp>();
		l.m_mass = 1;
		Serialized(l, "objectType", ObjectType.Lamp);
		var bulb = Make("Bulb", new Vector3(-20, 3, 20), lamp.transform);
		bulb.AddComponent<Light>();
		bulb.AddComponent<NightLight>();
		var cowGo = Make("Cow", new Vector3(20, 0, 20));
		cowGo.AddComponent<BoxCollider>().center = new Vector3(0, 0.5f, 0);
		// The cow is the only object here with a Rigidbody, so Twister's fling force on trigger
		// exit can move only it, and only while the body is not kinematic.
		cowGo.AddComponent<Rigidbody>();
		cowGo.AddComponent<Animation>();
		cowGo.AddComponent<AudioSource>();
		var walk = cowGo.AddComponent<CowMovement>();
		walk.idleTime = 2;
		walk.moveTime = 2;
		walk.moveSpeed = 1;
		var cow = cowGo.AddComponent<Cow>();
		cow.m_mass = 1;
		Serialized(cow, "objectType", ObjectType.Cow);
		cow.mooSounds = new[] { clip };
		cow.painSound = cow.landSound = clip;
		cow.spaceHelmet = Make("Helmet", cowGo.transform.position, cowGo.transform);
		cow.spaceHelmet.SetActive(false);

		// Made last so the wake-up loop activates it after HUD and Audio, which its Awake looks up
		// with FindObjectOfType.
		Make("Game", Vector3.zero).AddComponent<GameManager>();
		// Activates roots in the order they were made; the scripts on each root and on its active
		// children wake with it.
		foreach (GameObject go in scene) go.SetActive(true);

		var texts = new List<string>();
		var seen = new HashSet<UILabel>();
		System.Action<float> run = seconds =>
		{
			// Steps until the frame count reaches seconds divided by EngineHost.FrameTime, rounded
			// up, since f is compared with that float quotient.
			for (int f = 0; f < seconds / EngineHost.FrameTime; f++)
			{
				EngineHost.Step();
				foreach (Transform t in hudGo.transform)
				{
					var label = t.GetComponent<UILabel>();
					// Names starting "Text(" pick out copies spawned by SpawnText rather than the
					// template named Text. seen.Add returns false for a label already recorded, so
					// each floating text is recorded once while it is active.
					if (label && t.gameObject.activeSelf && t.name.StartsWith("Text(") && seen.Add(label)) texts.Add(label.text);
				}
			}
		};
		// Maps world x and z to a pointer position. World 0,0 gives 512,384, and x -40, z 0 gives
		// about 246,384, since (-40 / 76.98 + 1) * 512 is about 245.96.
		System.Func<float, float, Vector3> screen = (x, z) => new Vector3((x / 76.98f + 1) * 512, (z / 57.74f + 1) * 384, 0);

		// The pointer starts over the twister's own spot, so during the titles it has nowhere to
		// move.
		Input.mousePosition = screen(-40, 0);
		run(2);
		System.Console.WriteLine("Titles playing: " + manager.isPlaying + ", state " + GameManager.CurrentGameState);
		// GameManager.Update answers a mouse-button-down while the titles play by jumping both the
		// weather and the titles panel to their end.
		EngineHost.Click(screen(-40, 0));
		System.Console.WriteLine("After a tap: titles playing " + manager.isPlaying + ", state " + GameManager.CurrentGameState);
		Press(titles.m_button.GetComponent<UIButtonMessage>());
		run(1);
		System.Console.WriteLine("After play: state " + GameManager.CurrentGameState + ", titles shown " + titlesGo.activeSelf);
		// Three straight runs follow. The first goes east along z 0 through the houses at x -20, 0
		// and 20 (80 units, 4 s). The second goes north 20 units to z 20 (1 s). The third goes
		// west along z 20 past the cow at x 20 and the lamp at x -20 (80 units, 4 s). Each run
		// allows extra time.
		Input.mousePosition = screen(40, 0);
		run(5);
		Input.mousePosition = screen(40, 20);
		run(1.5f);
		Input.mousePosition = screen(-40, 20);
		run(5);
		System.Console.WriteLine("Score: " + GameManager.Singleton.m_score);
		System.Console.WriteLine("HUD texts: " + string.Join(", ", texts));
		StatsManager.PrintStats();

		IAPManager.SetCurrentSelectedProductID("level_2");
		store.Show();
		// Half a second equals HUDAnimateOnEnable's default m_duration, the time the panel takes
		// to slide in from its offset.
		run(0.5f);
		System.Console.WriteLine("Store: " + store.m_title.text + " | " + store.m_description.text + " | " + store.m_buyButtonLabel.text);
		Press(store.m_buyButton);
		System.Console.WriteLine("After buy: error shown " + store.m_errorPopup.activeSelf + ", load icon " + hud.m_loadIcon.activeSelf);
	}

	static void StoreScene()
	{
		var panelGo = Make("Panel", Vector3.zero);
		var panel = panelGo.AddComponent<PanelManager>();
		panel.statusLabel = Label<UILabel>("Status", panelGo.transform);
		panel.initButton = Label<InitButton>("Init", panelGo.transform);
		panel.initButton.manager = panel;
		panel.getDataButton = Label<GetDataButton>("Get data", panelGo.transform);
		panel.getDataButton.manager = panel;
		panel.resetButton = Label<ResetDeviceButton>("Reset", panelGo.transform);
		panel.resetButton.panel = panel;
		panel.restoreButton = Label<RestoreButton>("Restore", panelGo.transform);
		panel.restoreButton.panel = panel;
		panel.infoLabels = new ItemLabel[3];
		// Three item rows, each with a title, a description and a buy button that knows both the
		// panel and its own row.
		for (int i = 0; i < 3; i++)
		{
			var item = panel.infoLabels[i] = Label<ItemLabel>("Item " + i, panelGo.transform);
			item.titleLabel = Label<UILabel>("Title", item.transform);
			item.descriptLabel = Label<UILabel>("Description", item.transform);
			item.buyButton = Label<BuyButton>("Buy", item.transform);
			item.buyButton.panel = panel;
			item.buyButton.itemLabel = item;
		}
		var helper = Make("Store", Vector3.zero).AddComponent<IAPHelper>();
		helper.contentIDs = new[] { "level_2", "level_3" };
		// Panel wakes before Store, the order in which they were made, and one Step then runs the
		// first frame.
		foreach (GameObject go in scene) go.SetActive(true);
		EngineHost.Step();

		System.Action<string> print = step =>
		{
			System.Console.WriteLine("== " + step + ": " + panel.statusLabel.text);
			foreach (ItemLabel item in panel.infoLabels)
				System.Console.WriteLine("   " + item.titleLabel.text + " | " + item.descriptLabel.text + " | " + item.contentID + " | buy shown " + item.buyButton.gameObject.activeSelf);
		};
		print("Start");
		Press(panel.initButton);
		print("Init");
		Press(panel.getDataButton);
		print("Get data");
		// Calls any method of that name on the Store object's scripts with an empty string;
		// without DontRequireReceiver, Unity's SendMessage reports an error if there is no
		// receiver.
		helper.gameObject.SendMessage("CallbackStoreLoadedSuccessful", "");
		print("Store loaded");
		Press(panel.infoLabels[0].buyButton);
		print("Buy " + panel.infoLabels[0].contentID);
		Press(panel.restoreButton);
		print("Restore");
		Press(panel.resetButton);
		print("Reset");
	}
}
