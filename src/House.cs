/*
 * Lets a house light its windows by swapping emission shader keywords on its material. It removes
 * its chimney smoke once physics takes over, and being flung turns its lights off at once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class House : SplitObject, ILightsUp
{
	public GameObject smoke;

	public bool lightsOn = false;

	public override void Start()
	{
		renderer.material.shaderKeywords = GraphicsUtility.KEYWORDS_EMISSION_OFF;
		base.Start();
	}

	public override void EnablePhysics ()
	{
		base.EnablePhysics ();

		Destroy(smoke);
	}

	public override void Fling(Twister twister)
	{
		base.Fling(twister);

		TurnLightOff(false);
	}

	IEnumerator SwitchLights(bool state, bool instant = false)
	{
		// lightsOn is set before the random 0 to 2 second wait, so the latest call wins: the
		// keywords applied are whatever lightsOn holds when the wait ends.
		lightsOn = state;

		if(!instant)
		    yield return new WaitForSeconds(Random.value*2);

		renderer.material.shaderKeywords = lightsOn ? GraphicsUtility.KEYWORDS_EMISSION_ON : GraphicsUtility.KEYWORDS_EMISSION_OFF;
	}

    public void TurnLightOn(bool flicker = true)
    {
		StartCoroutine(SwitchLights(true, !flicker));
	}

    public void TurnLightOff(bool flicker = true)
    {
		StartCoroutine(SwitchLights(false, !flicker));
	}
}
