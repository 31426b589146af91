/*
 * Shows the GodRay effect while a church is thrown. The first fling turns the effect on. After a
 * one-second delay, hitting the ground or no longer being in the air turns it off again.
 */
using UnityEngine;
using System.Collections;

public class Church : House
{
	bool checkingForEffect = false;

	bool checkForFall = false;

	public override void Fling(Twister twister)
	{
		if(!checkingForEffect)
		{
			EffectManager.Singleton.EnableEffect(EffectType.GodRay, twister);

			checkForFall = false;
			StartCoroutine(EffectStartTimer());

			checkingForEffect = true;
		}
		
		base.Fling(twister);
	}
	
	IEnumerator EffectStartTimer()
	{
		// Until this sets checkForFall, neither Update nor HitGround can end the effect, so ground
		// contact during the first second is ignored.
		yield return new WaitForSeconds(1);

		checkForFall = true;
	}

	public override void Update()
	{
		base.Update();

		if(checkingForEffect && checkForFall && !inAir)
		{
			checkingForEffect = false;

			EffectManager.Singleton.DisableEffect(EffectType.GodRay, null);
		}
	}

	protected override void HitGround(Collision col)
	{
		if(checkForFall)
		{
			EffectManager.Singleton.DisableEffect(EffectType.GodRay, null);

			checkingForEffect = false;
		}

		base.HitGround(col);
	}
}
