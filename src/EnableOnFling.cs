/*
 * When this object is flung, and also when it is sucked if onSucked is set, sets toEnable active,
 * or inactive when disable is true.
 */
using UnityEngine;

public class EnableOnFling : MonoBehaviour
{
  //enables gameobject on fling
  public GameObject toEnable;
  public bool onSucked;
  public bool disable;
  
  // Use this for initialization
  void Start()
  {
    ITwisterVunerable vuln = (ITwisterVunerable)GetComponent(typeof(ITwisterVunerable));
    vuln.OnFlung += () => 
      {
        toEnable.SetActive(!disable);
      };
      
      if (onSucked)
        vuln.OnSucked += () =>
          {
            toEnable.SetActive(!disable);
          };
  }
}
