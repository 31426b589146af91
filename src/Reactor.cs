/*
 * Extends the destructible object with a glowing core: fling or smash turns the glow off, and
 * meltdown pulses the emissive colour red.
 */
using UnityEngine;

public class Reactor : DestructableObject {
	
	#region Inspector vars
	
	public GameObject glow;
	
	#endregion
	
	#region Private vars
	
    Color origEmissionColor;
	
	public bool meltingDown = false;
	public float meltDownRate;
	
	#endregion	
	
	#region Monobehaviour
	
	public override void Start() {
		base.Start();
		origEmissionColor = renderer.material.GetColor("_EmmissiveColor");
	}
	
	#endregion
	
	#region Custom
	
	public override void Fling(Twister twister) {
		glow.SetActive(false);
		if(twister) {
			EffectManager.Singleton.EnableEffect(EffectType.RadioActive, twister);
		}
		
		renderer.material.SetColor("_EmmissiveColor", Color.black);
		base.Fling(twister);
	}
	
	
	public override void Smash() {
		glow.SetActive(false);
		renderer.material.SetColor("_EmmissiveColor", Color.black);
		base.Smash();
	}
	
	public void ChangeMeltDownRate(float rate) {
		// Only a rate of exactly zero restores the original colours; a negative rate stops pulsing
		// and leaves the colour as is.
		meltingDown = rate > 0;
		meltDownRate = rate;
		
		if(meltDownRate == 0) {
			renderer.material.SetColor("_EmmissiveColor", origEmissionColor);
			glow.renderer.material.color = origEmissionColor;
		}
	}
	
	void Update() {
		if(meltingDown) {
			// Lerp clamps Sin to 0..1, so half of each cycle holds dim red; at sin 0.5 the colour
			// is 0.6 red.
			Color col = Color.Lerp(Color.red * 0.2f, Color.red, Mathf.Sin(Time.time * meltDownRate));
			glow.renderer.material.color= col;
			renderer.material.SetColor("_EmmissiveColor", col);
		}
	}
	
	#endregion
}
