/*
 * Flips the renderer's visibility on fling, and also on suck when onSucked is set; with
 * disableOnly it hides the renderer instead of toggling, so repeated events keep it hidden.
 */
using UnityEngine;

public class ToggleRendererOnFling : MonoBehaviour {
  public Renderer toDisable;
  public bool onSucked;
  public bool disableOnly;
  
  // Use this for initialization
  void Start () {
    ITwisterVunerable vuln = (ITwisterVunerable)GetComponent(typeof(ITwisterVunerable));
    vuln.OnFlung += () => 
      {
      	toDisable.enabled = disableOnly ? false : !toDisable.enabled;
      };
      
      if (onSucked)
        vuln.OnSucked += () =>
          {
            toDisable.enabled = disableOnly ? false : !toDisable.enabled;
          };
  }
}
