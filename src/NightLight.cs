using UnityEngine;
using System.Collections;

/// <summary>
/// Switches the Light on its own object, after a random delay of up to 2 s when flickering, as
/// House.SwitchLights does.
/// </summary>
public class NightLight : MonoBehaviour, ILightsUp
{
	public void TurnLightOn(bool flicker = true)
	{
		StartCoroutine(Switch(true, flicker));
	}

	public void TurnLightOff(bool flicker = true)
	{
		StartCoroutine(Switch(false, flicker));
	}

	IEnumerator Switch(bool state, bool flicker)
	{
		if (flicker)
			yield return new WaitForSeconds(Random.value * 2);

		light.enabled = state;
	}
}
