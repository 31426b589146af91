/*
 * Internal contract for turning a light on or off, with flickering on by default.
 */
using UnityEngine; 

internal interface ILightsUp
{
	void TurnLightOn(bool flicker = true);
	void TurnLightOff(bool flicker = true); 
}
