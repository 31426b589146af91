/*
 * Flinging a shark starts the twister's Sharknado effect unless it is already active; smashing
 * does nothing.
 */
using UnityEngine;

public class Shark : BaseObject {
	
	public override void Fling(Twister twister) {
		base.Fling(twister);
		
		if(twister && twister.ActiveEffect != EffectType.Sharknado) {
			EffectManager.Singleton.EnableEffect(EffectType.Sharknado, twister);
		}
	}
	
	public override void Smash () {
		
	}
}
