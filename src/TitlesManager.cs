/*
 * Runs the title sequence and switches the scene between calm and stormy lighting. StartTitles
 * picks a path from the game state. From Idle it levels the camera, applies the good-weather look
 * and plays a timed storm transition. From map selection or in game it snaps straight to the
 * storm. The storm changes light, fog, ambient and background colours through iTween value tweens
 * that call the Update* methods by name. Lighting objects found at start are switched with it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class TitlesManager : MonoBehaviour {

    public Light mainLight;
    public GameObject rain;
    public GameObject lightning;

    public float badLightIntensity;
    public Color badLightColor;
    public Color badFogColor;
    public float badFogDist;
    public Color badBgColor;
    public Color badAmbientColor;
    public Material badSkybox;
    public GameObject twister;

    public float goodLightIntensity;
    public Color goodLightColor;
    public Color goodFogColor;
    public float goodFogDist;
    public Color goodBgColor;
    public Color goodAmbientColor;
    public Material goodSkybox;

    /// <summary>
    /// Gathered by Init from every Behaviour in the scene that implements ILightsUp. Entries can
    /// later refer to destroyed objects.
    /// </summary>
    ILightsUp[] nightLights;

    /// <summary>
    /// The camera rotation from Awake. The title move eases back to it, and both jump methods snap
    /// back to it.
    /// </summary>
    Quaternion origCameraRotation;

    /// <summary>
    /// True from the start of the Idle title sequence until the storm routine finishes or
    /// JumpToTitleEnd cuts it short.
    /// </summary>
    public bool isPlaying
    {
        get { return m_playing; }
    }
    private bool m_playing;

    HUDTitlesAnimate m_hudTitles;

    public GameObject m_camera = null;

    void Awake()
    {
        iTween.Init(gameObject);
        // This is captured before StartTitles flattens the camera pitch, so it keeps the gameplay
        // view.
        origCameraRotation = Camera.main.transform.rotation;
    }

    private void Init()
    {
        m_hudTitles = GameManager.HUD.m_titlesPanel;

        var objs = FindObjectsOfType(typeof(Behaviour));

        // Matches implemented interfaces exactly, so only types that list ILightsUp among their
        // interfaces are collected.
        nightLights = objs.Where(a => a.GetType().GetInterfaces().Any(k => k == typeof(ILightsUp) )).Select(a => (ILightsUp)a).ToArray();

        foreach(var light in nightLights)
        {
            // Lights go dark instantly so the sequence starts from an unlit scene.
            light.TurnLightOff(false);
        }
    }

    void OnDestroy()
    {
        
    }

    public void StartTitles()
    {
        Init();

        if(GameManager.CurrentGameState == GameManager.GameState.Idle)
        {
            Vector3 lookDir = Camera.main.transform.rotation.eulerAngles;

            // Zeroing the pitch makes the camera look level. BadWeatherRoutine then rotates it
            // back to origCameraRotation over 8 seconds.
            lookDir.x = 0;

            Camera.main.transform.rotation = Quaternion.Euler(lookDir);

            SetToGoodColors();

            
                m_playing = true;

                rain.SetActive(false);

                StartBadWeather();

                m_hudTitles.PlayTitles();
            

            
        }
        else if (GameManager.CurrentGameState == GameManager.GameState.MapSelect)
        {
            // From map selection the title is skipped: coroutines and tweens are stopped and the
            // storm state is applied at once.
            JumpToTitleEnd();
        }
        else
        {
            JumpToGame();
        }
    }

    /// <summary>
    /// Applies the storm look without tweens. Unlike SetToBadColors, it leaves the light intensity
    /// unchanged.
    /// </summary>
    private void JumpToBadWeather()
    {
        RenderSettings.fogColor = badFogColor;
        RenderSettings.ambientLight = badAmbientColor;
        RenderSettings.fogEndDistance = badFogDist;

        FogManager.UpdateFog();

        RenderSettings.skybox = badSkybox;

        Camera.main.backgroundColor = badBgColor;

        mainLight.color = badLightColor;
        StartCoroutine(DelayLightning());
        rain.SetActive(true);

        foreach(var light in nightLights)
        {
            // Casting to Behaviour makes the comparison use Unity's null check, so lights
            // destroyed since Init are skipped.
            if (light as Behaviour != null)
                light.TurnLightOn(false);
        }
    }

    IEnumerator DelayLightning()
    {
        // The int overload of Random.Range excludes its maximum, so the delay is 0, 1, 2 or 3
        // seconds.
        yield return new WaitForSeconds(Random.Range(0, 4));

        lightning.SetActive(true);
    }

    public void JumpToGame()
    {
        // Update Camera Rotation
        Camera.main.transform.rotation = origCameraRotation;

        JumpToBadWeather();
    }

    public void JumpToTitleEnd()
    {
        // Stopping the routines and tweens first keeps a running title sequence from overwriting
        // the snapped state afterwards.
        StopAllCoroutines();
        iTween.Stop(Camera.main.gameObject);
        iTween.Stop(gameObject);
        GameManager.AudioManager.StopMorningSong();

        JumpToBadWeather();

        Camera.main.transform.rotation = origCameraRotation;

        GameManager.CurrentGameState = GameManager.GameState.MapSelect;

        m_playing = false;
    }

	public void StartBadWeather()
    {
        StartCoroutine(BadWeatherRoutine());


    }
    /// <summary>
    /// Timeline: an 8-second camera move while the morning song plays, then rain, lightning and the
    /// storm skybox. After 0.8 seconds there are 0.6-second tweens of the light and sky colours.
    /// After another 0.4 seconds the house lights flicker on, and map selection begins.
    /// </summary>
    IEnumerator BadWeatherRoutine()
    {
        GameManager.AudioManager.PlayMorningSong();

        iTween.RotateTo(Camera.main.gameObject, iTween.Hash("rotation", origCameraRotation.eulerAngles, "time", 8, "easeType", iTween.EaseType.easeInOutQuad));

        yield return new WaitForSeconds(8);

        GameManager.AudioManager.StopMorningSong();

        lightning.SetActive(true);

        rain.SetActive(true);

        RenderSettings.skybox = badSkybox;

        yield return new WaitForSeconds(0.8f);

        iTween.ColorTo(mainLight.gameObject, badLightColor, 0.6f);

        // iTween samples the current fog colour as the start value and calls UpdateFog by name on
        // this object each frame.
        iTween.ValueTo(gameObject, iTween.Hash("time", 0.6f, "from", RenderSettings.fogColor, "to", badFogColor, "onupdate", "UpdateFog"));
        iTween.ValueTo(gameObject, iTween.Hash("time", 0.6f, "from", RenderSettings.fogEndDistance, "to", badFogDist, "onupdate", "UpdateFogDist"));

        iTween.ValueTo(gameObject, iTween.Hash("time", 0.6f, "from", RenderSettings.ambientLight, "to", badAmbientColor, "onupdate", "UpdateAmbient"));
        iTween.ValueTo(gameObject, iTween.Hash("time", 0.6f, "from", Camera.main.backgroundColor, "to", badBgColor, "onupdate", "UpdateBGColor"));

        yield return new WaitForSeconds(0.4f);

        foreach(var light in nightLights)
        {
            if (light as Behaviour != null)
                light.TurnLightOn();
        }

        // Reaching map selection here also ends isPlaying. A later StartTitles call would take the
        // jump-to-end path.
        GameManager.CurrentGameState = GameManager.GameState.MapSelect;

        m_playing = false;
    }


    public void StartGoodWeather()
    {
        StartCoroutine(GoodWeatherRoutine());
    }
    /// <summary>
    /// The reverse of the storm transition: rain and lightning go off at once, then the colours
    /// tween back to the good settings, and the lights turn off with flicker.
    /// </summary>
    IEnumerator GoodWeatherRoutine()
    {
        lightning.SetActive(false);
        rain.SetActive(false);

        yield return new WaitForSeconds(0.3f);

        iTween.ColorTo(mainLight.gameObject, goodLightColor, 0.6f);

        iTween.ValueTo(gameObject, iTween.Hash("time", 0.6f, "from", RenderSettings.fogColor, "to", goodFogColor, "onupdate", "UpdateFog"));
        iTween.ValueTo(gameObject, iTween.Hash("time", 0.6f, "from", RenderSettings.fogEndDistance, "to", goodFogDist, "onupdate", "UpdateFogDist"));

        iTween.ValueTo(gameObject, iTween.Hash("time", 0.6f, "from", RenderSettings.ambientLight, "to", goodAmbientColor, "onupdate", "UpdateAmbient"));
        iTween.ValueTo(gameObject, iTween.Hash("time", 0.6f, "from", Camera.main.backgroundColor, "to", goodBgColor, "onupdate", "UpdateBGColor"));

        yield return new WaitForSeconds(0.4f);

        foreach(var light in nightLights)
        {
            if (light as Behaviour != null)
                light.TurnLightOff();
        }
    }

    /// <summary>
    /// The Update* methods are iTween onupdate targets, called by their exact names, so renaming
    /// them breaks the tweens. Both fog setters call FogManager.UpdateFog after each change.
    /// </summary>
    public void UpdateFog(Color col)
    {
        RenderSettings.fogColor = col;
        FogManager.UpdateFog();
    }
    public void UpdateFogDist(float d)
    {
        RenderSettings.fogEndDistance = d;
        FogManager.UpdateFog();
    }

    public void UpdateAmbient(Color col)
    {
        RenderSettings.ambientLight = col;
    }

    public void UpdateBGColor(Color col)
    {
        Camera.main.backgroundColor = col;
    }

    /// <summary>
    /// Editor context-menu helper: stores the scene's current light, fog, background, ambient and
    /// skybox as the good preset. UpdateBadColors does the same for the bad preset.
    /// </summary>
    [ContextMenu("Update Good Colors")]
    void UpdateGoodColors()
    {
        goodLightIntensity = mainLight.intensity;
        goodLightColor = mainLight.color;
        goodFogColor = RenderSettings.fogColor;
        goodFogDist = RenderSettings.fogEndDistance;
        goodBgColor = Camera.main.backgroundColor;
        goodAmbientColor = RenderSettings.ambientLight;
        goodSkybox = RenderSettings.skybox;
    }

    [ContextMenu("Update Bad Colors")]
    void UpdateBadColors()
    {
        badLightIntensity = mainLight.intensity;
        badLightColor = mainLight.color;
        badFogColor = RenderSettings.fogColor;
        badFogDist = RenderSettings.fogEndDistance;
        badBgColor = Camera.main.backgroundColor;
        badAmbientColor = RenderSettings.ambientLight;
        badSkybox = RenderSettings.skybox;
    }

    /// <summary>
    /// Also used by StartTitles to reset the scene before the storm transition, so the tweens start
    /// from the good values.
    /// </summary>
    [ContextMenu("Set To Good Colors")]
    void SetToGoodColors()
    {
        mainLight.intensity = goodLightIntensity;
        mainLight.color = goodLightColor;
        RenderSettings.fogColor = goodFogColor;

        RenderSettings.fogEndDistance = goodFogDist;
        Camera.main.backgroundColor = goodBgColor;
        RenderSettings.ambientLight = goodAmbientColor;
        RenderSettings.skybox = goodSkybox;

        FogManager.UpdateFog();
    }

    [ContextMenu("Set To Bad Colors")]
    void SetToBadColors()
    {
        mainLight.intensity = badLightIntensity;
        mainLight.color = badLightColor;
        RenderSettings.fogColor = badFogColor;

        RenderSettings.fogEndDistance = badFogDist;
        Camera.main.backgroundColor = badBgColor;
        RenderSettings.ambientLight = badAmbientColor;
        RenderSettings.skybox = badSkybox;

        FogManager.UpdateFog();
    }

}
