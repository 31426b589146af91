using System.Collections.Generic;
using UnityEngine;

public class TriggerContained : Trigger
{
  public Collider colliderToIgnore;
  //you only get experience from the listed ones
  public List<Collider> exclusiveTriggers;

  // Use this for initialization
  void Start()
  {
    // Keeps this trigger from reacting to the given collider.
    if (colliderToIgnore)
      Physics.IgnoreCollision (collider, colliderToIgnore);
  }
  
  void OnTriggerEnter(Collider other) {
  	
  	// With a list, each listed collider fires at most once, since it is removed on first entry;
  	// unlisted colliders never fire.
  	if (exclusiveTriggers != null)
  	{
  		if(!exclusiveTriggers.Contains(other))
  			return;
  			
  		exclusiveTriggers.Remove(other);
  	}
  	
  	FireTrigger(other);
  }
}
