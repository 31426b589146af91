/*
 * Fires the inherited trigger only for entering objects whose vulnerable component has type
 * otherType.
 */
using UnityEngine;

public class TriggerWithType : Trigger
{
  public ObjectType otherType;

  void OnTriggerEnter(Collider other) {
    ITwisterVunerable itv = (ITwisterVunerable)other.GetComponent(typeof(ITwisterVunerable));

    if (itv != null && itv.Type == otherType)
    {
      FireTrigger(other);
    }
  }
}
