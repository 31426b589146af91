/*
 * Base for effects; subclasses implement Activate and Deactivate to switch them on and off.
 */
using UnityEngine;

[System.Serializable]
public abstract class BaseEffect : MonoBehaviour
{
	public string effectName;
  public Twister triggeredByTwister;

  public abstract void Activate();
  public abstract void Deactivate();
}
