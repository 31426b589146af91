/*
 * A base object whose child night light switches off when it is sucked or flung, before the normal
 * handling runs.
 */
using UnityEngine;

public class Lamp : BaseObject {
	
	private NightLight m_lamplight = null;
	
	public override void Start() {
		m_lamplight = GetComponentInChildren<NightLight>();
	}

    Transform twisterThatsSucking;

	
	public override void Suck(Twister twister) {
		m_lamplight.TurnLightOff(true);
		base.Suck(twister);
	}

	public override void Fling(Twister twister) {
		m_lamplight.TurnLightOff(true);
		base.Fling(twister);
	}
		
}
