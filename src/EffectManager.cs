/*
 * Spawns and removes effect instances from a prefab list indexed by EffectType. IGlobalEffect
 * types allow one instance per type, tracked by a bool array and a type-to-instance dictionary.
 * Other effects are parented to a Twister and spawn only when that twister has no active effect.
 * Awake makes the latest instance the static singleton that EffectIsActive reads.
 */
using UnityEngine;
using System.Collections.Generic;

public class EffectManager : MonoBehaviour
{
	public List<BaseEffect> effects;

	private bool[] activeEffects;
	private Dictionary<EffectType, BaseEffect> activeGlobalEffects;


	protected static EffectManager m_singleton = null;
	public  static EffectManager Singleton { get { return m_singleton; } }

	private void Awake()
	{
		m_singleton = this;

		activeEffects = new bool[(int)EffectType.MAX];
		activeGlobalEffects = new Dictionary<EffectType, BaseEffect>();
	}

	public void EnableEffect(EffectType effectType, Twister twister = null)
	{
		// The list must follow EffectType order; a null slot makes the call do nothing.
		BaseEffect effect = effects[(int)effectType];
		if (effect == null)
			return;

		if (effect is IGlobalEffect)
		{
			if (!activeEffects[(int)effectType])
			{
				activeEffects[(int)effectType] = true;

				var effectInstance = (BaseEffect)Instantiate(effects[(int)effectType]);

				activeGlobalEffects.Add(effectType, effectInstance);
				if (twister != null)
					twister.ActiveEffect = effectType;
				effectInstance.triggeredByTwister = twister;
				effectInstance.Activate();
			}
		}
		else
		{
			// Non-global effects need a non-null twister; DisableEffect ignores them.
			if (twister.ActiveEffect == EffectType.None)
			{
				var effectInstance = (BaseEffect)Instantiate(effects[(int)effectType], twister.transform.position, twister.transform.rotation);
				effectInstance.transform.parent = twister.transform;
				twister.m_effect = effectInstance;
				twister.ActiveEffect = effectType;
				effectInstance.triggeredByTwister = twister;
				effectInstance.Activate();
			}
		}

	}

	public void DisableEffect(EffectType effectType, Twister twister = null)
	{
		BaseEffect effect = effects[(int)effectType];

		if (effect is IGlobalEffect)
		{
			activeEffects[(int)effectType] = false;

			if (activeGlobalEffects.ContainsKey(effectType))
			{
				activeGlobalEffects[effectType].Deactivate();
				activeGlobalEffects.Remove(effectType);
			}
		}
	}

	public void DisableAllEffects()
	{
		// A fresh array clears every flag; only global instances are deactivated.
		activeEffects = new bool[(int)EffectType.MAX];

		foreach (var kvp in activeGlobalEffects)
			kvp.Value.Deactivate();
		activeGlobalEffects.Clear();
	}

	public static bool EffectIsActive(EffectType effectType)
	{
		// Only global effects are tracked, so twister-bound types report false.
		return m_singleton.activeGlobalEffects.ContainsKey(effectType);
	}

}
