/*
 * Exercises the game's front end: the titles sequence with its weather, audio muting and fading,
 * the in-game store panel, the store scene's IAP test panel and a few NGUI widgets. Titles, Store
 * and Panel each wire a component's fields the way a scene would, then Wake activates the roots
 * and steps a frame. The tests then advance time through EngineHost, press buttons with Press and
 * call store callbacks directly. Log captures console output, so a test can check that no error
 * was printed or count how often a message appears.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class FrontEndTests : SceneTest
{
	HUDTitlesAnimate m_panel;
	HUDStorePanel m_store;
	PanelManager m_iap;
	NightLight m_window;

	/// <summary>
	/// Swaps Console.Out for a StringWriter while act runs and restores the old writer in finally,
	/// even if act throws. It returns all of the captured text. Callers count occurrences by
	/// splitting, since n matches give n + 1 pieces.
	/// </summary>
	static string Log(Action act)
	{
		TextWriter old = Console.Out;
		var w = new StringWriter();
		Console.SetOut(w);
		try { act(); } finally { Console.SetOut(old); }
		return w.ToString();
	}

	/// <summary>
	/// Puts the engine back to a fresh frame state and sets the static game state afterwards, so
	/// the next Titles() build starts in that state. Unlike the SceneTest constructor it keeps
	/// PlayerPrefs, which MuteSurvivesRestart depends on.
	/// </summary>
	static void Restart(GameManager.GameState state)
	{
		EngineHost.Reset();
		GameManager.CurrentGameState = state;
	}

	// The HUD's titles panel and the weather's TitlesManager, as the game scene has them.
	TitlesManager Titles()
	{
		// Core builds the camera, the HUD and the managers. The titles object is parented to the
		// HUD, so it wakes along with it.
		Core();
		var go = Make("Titles", hudGo.transform.position, hudGo.transform);
		m_panel = hud.m_titlesPanel = go.AddComponent<HUDTitlesAnimate>();
		m_panel.m_logo = Make("Logo", go.transform.position, go.transform);
		m_panel.m_button = Make("Play", go.transform.position, go.transform);
		// The collider is what the tests check to see whether Play can be pressed. The
		// UIButtonMessage sends PlayGame to the panel when Press delivers OnClick.
		m_panel.m_button.AddComponent<BoxCollider>();
		var play = m_panel.m_button.AddComponent<UIButtonMessage>();
		play.target = go;
		play.functionName = "PlayGame";
		play.trigger = AnimationOrTween.UITrigger.OnClick;
		m_panel.m_companyLogo = Make("Company", go.transform.position, go.transform);
		m_panel.m_loadScreenTween = Add<TweenColor>("Blind", go.transform);
		var m = Add<TitlesManager>("Titles Manager");
		m.mainLight = Add<Light>("Sun");
		m.rain = Make("Rain", Vector3.zero, m.transform);
		m.lightning = Make("Lightning", Vector3.zero, m.transform);
		// Lightning starts off; the storm assertions expect it to be on once the idle titles
		// finish.
		m.lightning.SetActive(false);
		// _FogEnd starts at the good distance of 100 and reaches the bad distance of 200 by the
		// end of the titles, as the tests assert.
		m.goodFogDist = 100;
		m.badFogDist = 200;
		m.badLightColor = Color.gray;
		// The window light sits on its own root so a test can destroy it while the titles run.
		m_window = Add<Light>("Window").gameObject.AddComponent<NightLight>();
		Wake();
		// One more frame after the step inside Wake, taken before the tests check the starting
		// state.
		EngineHost.Step();
		return m;
	}

	// Idle plays fair to storm, then the play button starts the game after the fade.
	[Fact]
	public void TitlesPlayToStormAndPlayStartsGame()
	{
		TitlesManager titles = Titles();
		// At the start the titles are playing, the camera pitch is 0, there is no rain, Play
		// cannot be pressed and the fog ends at 100.
		Assert.True(titles.isPlaying);
		Assert.Equal(0, Camera.main.transform.eulerAngles.x, 2);
		Assert.False(titles.rain.activeSelf);
		Assert.False(m_panel.m_button.collider.enabled);
		Assert.Equal(100, Shader.GetGlobalFloat("_FogEnd"));
		// A window pulled down during the titles is passed over when the lights come on.
		UnityEngine.Object.Destroy(m_window.gameObject);
		// Ten seconds let the whole idle sequence play out. The captured log must hold no "Error",
		// even though the window was destroyed.
		Assert.DoesNotContain("Error", Log(() => EngineHost.Run(10)));
		Assert.False(titles.isPlaying);
		Assert.Equal(GameManager.GameState.MapSelect, GameManager.CurrentGameState);
		Assert.True(titles.rain.activeSelf && titles.lightning.activeSelf && hud.m_menuButton.activeSelf);
		Assert.Equal(Color.gray, titles.mainLight.color);
		Assert.Equal(200, Shader.GetGlobalFloat("_FogEnd"), 2);
		// The camera pan ends looking straight down (pitch 90) once the storm has set in.
		Assert.Equal(90, Camera.main.transform.eulerAngles.x, 1);
		Assert.True(m_panel.m_button.collider.enabled);
		Press(m_panel.m_button.transform);
		// Pressing Play turns its collider off at once, so a second press cannot land during the
		// fade.
		Assert.False(m_panel.m_button.collider.enabled);
		EngineHost.Run(1);
		Assert.Equal(GameManager.GameState.Playing, GameManager.CurrentGameState);
		Assert.False(m_panel.gameObject.activeSelf);
		// At 1280x720 the aspect fixer yields a field of view of 46.2 here, while the
		// state-started game in TitlesSkipAndStartByState yields 60.
		Screen.SetResolution(1280, 720, true);
		Camera.main.gameObject.AddComponent<CameraAspectFixer>();
		Assert.Equal(46.2f, Camera.main.fieldOfView, 3);
	}

	// A tap skips the titles; MapSelect starts at the title end, Play shown and pressable, and Playing in game weather, both without the pan.
	[Fact]
	public void TitlesSkipAndStartByState()
	{
		TitlesManager titles = Titles();
		// Two seconds into the titles the window is destroyed, then a click anywhere on screen
		// skips to the end state.
		EngineHost.Run(2);
		UnityEngine.Object.Destroy(m_window.gameObject);
		EngineHost.Step();
		Assert.DoesNotContain("Error", Log(() => EngineHost.Click(Vector3.zero)));
		Assert.False(titles.isPlaying);
		Assert.Equal(GameManager.GameState.MapSelect, GameManager.CurrentGameState);
		Assert.True(titles.rain.activeSelf && m_panel.m_button.collider.enabled && hud.m_menuButton.activeSelf);
		// A skip leaves the company logo hidden and the camera already pitched down.
		Assert.False(m_panel.m_companyLogo.activeSelf);
		Assert.Equal(90, Camera.main.transform.eulerAngles.x, 1);
		// The scene is rebuilt in each starting state. Both states skip the titles into storm
		// weather with the camera down, and only MapSelect shows the logo, Play and the menu
		// button.
		foreach (var state in new[] { GameManager.GameState.MapSelect, GameManager.GameState.Playing })
		{
			Restart(state);
			titles = Titles();
			Assert.False(titles.isPlaying);
			Assert.Equal(state, GameManager.CurrentGameState);
			Assert.True(titles.rain.activeSelf);
			Assert.Equal(Color.gray, titles.mainLight.color);
			Assert.Equal(90, Camera.main.transform.eulerAngles.x, 1);
			Assert.Equal(state == GameManager.GameState.MapSelect, m_panel.m_logo.activeSelf && m_panel.m_button.activeSelf && m_panel.m_button.collider.enabled && hud.m_menuButton.activeSelf);
		}
		// From a MapSelect start, Play still works: one second after the press the state is
		// Playing.
		Restart(GameManager.GameState.MapSelect);
		Titles();
		Press(m_panel.m_button.transform);
		EngineHost.Run(1);
		Assert.Equal(GameManager.GameState.Playing, GameManager.CurrentGameState);
		Camera.main.gameObject.AddComponent<CameraAspectFixer>();
		Assert.Equal(60, Camera.main.fieldOfView);
	}

	bool Playing(AudioClip c)
	{
		// True when any AudioSource on the audio manager has clip c loaded and is playing it.
		return audioManager.GetComponents<AudioSource>().Any(s => s.clip == c && s.isPlaying);
	}

	// Mute, fade, the morning song, the siren and the ching of a score.
	[Fact]
	public void AudioMuteFadeAndSounds()
	{
		GameManager game = Core();
		// Siren and morning get their own clips, so Playing can tell them apart from the shared
		// clip that Core gives to score and payoff.
		audioManager.siren = AudioClip.Create("siren", 44100, 1, 44100, false);
		audioManager.morning = AudioClip.Create("morning", 44100, 1, 44100, false);
		Wake();
		// Muting zeroes both the manager's volume and NGUI's sound volume.
		AudioManager.Mute(true);
		Assert.True(AudioManager.isMuted);
		Assert.Equal(0, audioManager.volume);
		Assert.Equal(0, NGUITools.soundVolume);
		AudioManager.Mute(false);
		Assert.Equal(1, audioManager.volume);
		// Fading to 0 over 1 s: after 0.1 s the listener volume lies between 0.5 and 0.95, and
		// after the full second it is at most 0.05.
		AudioManager.FadeVolume(0, 1);
		EngineHost.Run(0.1f);
		Assert.InRange(AudioListener.volume, 0.5f, 0.95f);
		EngineHost.Run(0.9f);
		Assert.InRange(AudioListener.volume, 0, 0.05f);
		audioManager.PlayMorningSong();
		Assert.True(Playing(audioManager.morning));
		audioManager.StopMorningSong();
		Assert.False(Playing(audioManager.morning));
		audioManager.PlaySiren();
		Assert.True(Playing(audioManager.siren));
		// A score plays the shared clip, which Core assigned to the score sound.
		game.AddScore(10, game.gameObject);
		Assert.True(Playing(clip));
	}

	// The mute setting is read back from PlayerPrefs when the game scene starts again.
	[Fact]
	public void MuteSurvivesRestart()
	{
		Core();
		Wake();
		Assert.False(AudioManager.isMuted);
		AudioManager.Mute(true);
		Restart(GameManager.GameState.Idle);
		// Clears the private static flag, so that a mute seen after the rebuild can only have come
		// from PlayerPrefs.
		typeof(AudioManager).GetField("m_muted", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, false);
		Core();
		Wake();
		EngineHost.Step();
		Assert.True(AudioManager.isMuted);
		Assert.Equal(0, NGUITools.soundVolume);
		// Unmutes at the end so the static flag is not left on.
		AudioManager.Mute(false);
	}

	/// <summary>
	/// Builds the store panel under the HUD with one level image, the blanker and error popup
	/// hidden, and the panel inactive until shown. It returns the helper singleton, which is the
	/// IAPHelper that Core added.
	/// </summary>
	IAPHelper Store()
	{
		Core();
		var go = Make("Store", hudGo.transform.position, hudGo.transform);
		m_store = hud.m_storePanel = go.AddComponent<HUDStorePanel>();
		go.AddComponent<HUDAnimateOnEnable>();
		m_store.m_description = Add<UILabel>("Description", go.transform);
		m_store.m_buyButton = Add<UIButton>("Buy", go.transform);
		m_store.m_buyButtonLabel = Add<UILabel>("BuyLabel", go.transform);
		m_store.m_title = Add<UILabel>("Title", go.transform);
		m_store.m_image = Add<UITexture>("Image", go.transform);
		m_store.m_blanker = Make("Blanker", go.transform.position, go.transform).transform;
		m_store.m_errorPopup = Make("Error", go.transform.position, go.transform);
		// A single texture, which the level_2 product is expected to display.
		m_store.m_lvlImages = new[] { new Texture2D(4, 4) };
		m_store.m_sparkles = Add<Light>("Sparkles", go.transform).gameObject;
		m_store.m_blanker.gameObject.SetActive(false);
		m_store.m_errorPopup.SetActive(false);
		go.SetActive(false);
		Wake();
		return IAPHelper.Singleton;
	}

	// The store panel, hidden at load, shows the product, an unpaid purchase fails, and the store's results reach the panel.
	[Fact]
	public void StorePanelBuyFailsAndResults()
	{
		IAPHelper helper = Store();
		IAPManager.SetCurrentSelectedProductID("level_2");
		m_store.Show();
		EngineHost.Run(0.5f);
		Assert.True(m_store.gameObject.activeSelf);
		Assert.Equal("N LEVEL_2", m_store.m_title.text);
		Assert.Equal("BUY P: $$$", m_store.m_buyButtonLabel.text);
		Assert.Same(m_store.m_lvlImages[0], m_store.m_image.mainTexture);
		// A Buy press with nothing paid shows the blanker, the load icon and the error popup
		// together.
		Press(m_store.m_buyButton);
		Assert.True(m_store.m_blanker.gameObject.activeSelf && hud.m_loadIcon.activeSelf && m_store.m_errorPopup.activeSelf);
		m_store.m_errorPopup.SetActive(false);
		// A failed transaction with an empty id brings the hidden popup back; the cancel that
		// follows clears the blanker and the load icon.
		helper.CallbackTransactionFailed("");
		Assert.True(m_store.m_errorPopup.activeSelf);
		helper.CallbackTransactionCancelled("");
		Assert.False(m_store.m_blanker.gameObject.activeSelf || hud.m_loadIcon.activeSelf);
		Assert.False(IAPManager.HasPurchasedCurrentSelectedID());
		// With an empty product id selected, the purchase counts as made.
		IAPManager.SetCurrentSelectedProductID("");
		Assert.True(IAPManager.HasPurchasedCurrentSelectedID());
		// A completed purchase closes the panel within a second, and exactly one Light is left in
		// the scene.
		helper.CallbackTransactionComplete("level_2");
		EngineHost.Run(1);
		Assert.False(m_store.gameObject.activeSelf);
		Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(Light)));
	}

	// The IAP test panel of the store scene: three item labels, two products.
	IAPHelper Panel()
	{
		// Built without Core, so the helper here is the one added below, with two content ids for
		// three labels; label 2 stays unfilled.
		var go = Make("Panel", Vector3.zero);
		m_iap = go.AddComponent<PanelManager>();
		m_iap.statusLabel = Add<UILabel>("Status", go.transform);
		(m_iap.initButton = Add<InitButton>("Init", go.transform)).manager = m_iap;
		(m_iap.getDataButton = Add<GetDataButton>("Get data", go.transform)).manager = m_iap;
		(m_iap.resetButton = Add<ResetDeviceButton>("Reset", go.transform)).panel = m_iap;
		(m_iap.restoreButton = Add<RestoreButton>("Restore", go.transform)).panel = m_iap;
		m_iap.infoLabels = new ItemLabel[3];
		for (int i = 0; i < 3; i++)
		{
			var item = m_iap.infoLabels[i] = Add<ItemLabel>("Item", go.transform);
			item.titleLabel = Add<UILabel>("Title", item.transform);
			item.descriptLabel = Add<UILabel>("Description", item.transform);
			item.buyButton = Add<BuyButton>("Buy", item.transform);
			item.buyButton.panel = m_iap;
			item.buyButton.itemLabel = item;
		}
		var helper = Add<IAPHelper>("Store");
		helper.contentIDs = new[] { "level_2", "level_3" };
		Wake();
		return helper;
	}

	// Init, Get data, the store's data, Buy, Reset, Restore and the purchase callbacks.
	[Fact]
	public void TestPanelDrivesHelper()
	{
		IAPHelper helper = Panel();
		ItemLabel[] items = m_iap.infoLabels;
		// Before Init, only Init is offered; Get data stays hidden until the helper is
		// initialised.
		Assert.Equal("STATUS - NOT INITED", m_iap.statusLabel.text);
		Assert.False(m_iap.getDataButton.gameObject.activeSelf);
		Press(m_iap.initButton);
		Assert.Equal("STATUS - INITED", m_iap.statusLabel.text);
		Assert.True(helper.hasInit && m_iap.getDataButton.gameObject.activeSelf && !m_iap.initButton.gameObject.activeSelf);
		Press(m_iap.getDataButton);
		Assert.Equal("STATUS - WAITING FOR STORE DATA...", m_iap.statusLabel.text);
		// Delivers the store-loaded callback by name to the helper's object.
		helper.gameObject.SendMessage("CallbackStoreLoadedSuccessful", "");
		Assert.Equal("STATUS - RECEIVED STORE DATA!", m_iap.statusLabel.text);
		// Label 1 receives level_3, and unowned products show green titles.
		Assert.Equal("N LEVEL_3 - P: $$$", items[1].titleLabel.text);
		Assert.Equal("level_3", items[1].contentID);
		Assert.Equal(Color.green, items[0].titleLabel.color);
		// Buy, Reset and Restore are pressed with logging on; Buy logs its content id, and nothing
		// logs an error.
		string log = Log(() => { Press(items[0].buyButton); Press(m_iap.resetButton); Press(m_iap.restoreButton); });
		Assert.Contains("content id for Buy is level_2", log);
		Assert.DoesNotContain("Error", log);
		Assert.True(items[0].buyButton.gameObject.activeSelf);
		// A completed purchase of level_2 and a restored level_3 turn every label yellow and hide
		// every buy button, the unfilled third label included.
		helper.CallbackTransactionComplete("level_2");
		helper.CallbackRestoreTransaction("level_3");
		foreach (ItemLabel item in items)
		{
			Assert.Equal(Color.yellow, item.titleLabel.color);
			Assert.False(item.buyButton.gameObject.activeSelf);
		}
	}

	// Before Init the helper logs errors and returns false or null; a label with no product is left as it was and counts as owned.
	[Fact]
	public void HelperBeforeInitAndUnfilledLabel()
	{
		IAPHelper helper = Panel();
		string log = Log(() =>
		{
			// Each of the four calls logs the not-initialised error once, so the split yields
			// exactly four matches.
			Assert.False(helper.PurchaseItem(""));
			Assert.False(helper.HasUnlockedItem(""));
			Assert.Null(helper.GetStoreInfo("level_2"));
			helper.GetProductInfoFromStore();
		});
		Assert.Equal(4, log.Split("Error: IAPHelper has not been initialized").Length - 1);
		Press(m_iap.initButton);
		// The unfilled label keeps its text but is shown as owned: yellow, with no buy button.
		m_iap.infoLabels[2].titleLabel.text = "old";
		helper.CallbackStoreLoadedSuccessful("");
		Assert.Equal("old", m_iap.infoLabels[2].titleLabel.text);
		Assert.Equal(Color.yellow, m_iap.infoLabels[2].titleLabel.color);
		Assert.False(m_iap.infoLabels[2].buyButton.gameObject.activeSelf);
	}

	// UIMeshSprite fills a quad from each six mesh indices, UICircleSprite is a sprite, TestButton logs on press and release.
	[Fact]
	public void WidgetsFillAndLog()
	{
		var sprite = Add<UIMeshSprite>("Sprite");
		sprite.color = Color.red;
		// Four vertices with six indices (0,1,2 and 3,0,2) make one quad.
		sprite.customMesh = new Mesh
		{
			vertices = new[] { new Vector3(1, 0, 2), new Vector3(3, 0, 4), new Vector3(5, 0, 6), new Vector3(7, 0, 8) },
			uv = new[] { new Vector2(0, 0), new Vector2(0, 1), new Vector2(1, 1), new Vector2(1, 0) },
			triangles = new[] { 0, 1, 2, 3, 0, 2 },
		};
		var verts = new BetterList<Vector3>();
		var uvs = new BetterList<Vector2>();
		var cols = new BetterList<Color32>();
		sprite.OnFill(verts, uvs, cols);
		// Each vertex (x, y, z) comes out as (-x, -z, 0), so (1, 0, 2) becomes (-1, -2, 0). The
		// UVs pass through unchanged and every colour is the sprite's red.
		Assert.Equal(new[] { new Vector3(-1, -2, 0), new Vector3(-3, -4, 0), new Vector3(-5, -6, 0), new Vector3(-7, -8, 0) }, verts.ToArray());
		Assert.Equal(sprite.customMesh.uv, uvs.ToArray());
		Assert.All(cols.ToArray(), c => Assert.Equal((Color32)Color.red, c));
		Assert.IsAssignableFrom<UISprite>(Add<UICircleSprite>("Circle"));
		var button = Add<TestButton>("Button");
		Wake();
		// Press sends OnPress twice (down and up), so "Hey" appears twice.
		Assert.Equal(2, Log(() => Press(button)).Split("Hey").Length - 1);
	}
}
