/*
 * Copies scene fog color and start/end distances into global shader properties at Start, also in
 * edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class FogManager : MonoBehaviour
{
	void Start ()
	{
        UpdateFog();
	}

    public static void UpdateFog()
    {
        Shader.SetGlobalColor("_FogColor", RenderSettings.fogColor);
        Shader.SetGlobalFloat("_FogStart", RenderSettings.fogStartDistance);
        Shader.SetGlobalFloat("_FogEnd", RenderSettings.fogEndDistance);
    }
}
