/*
 * Flips toDisable's enabled state each time this object is flung, and also when it is sucked if
 * onSucked is set, so a second event restores it.
 */
using UnityEngine;

public class ToggleComponentOnFling : MonoBehaviour {
  public Behaviour toDisable;
  public bool onSucked;
  
  // Use this for initialization
  void Start () {
    ITwisterVunerable vuln = (ITwisterVunerable)GetComponent(typeof(ITwisterVunerable));
    vuln.OnFlung += () => 
      {
        toDisable.enabled = !toDisable.enabled;
      };
      
      if (onSucked)
        vuln.OnSucked += () =>
          {
            toDisable.enabled = !toDisable.enabled;
          };
  }
}
