/*
 * When this object's BaseObject raises OnEnabledPhysics, enables physics on each non-null linked
 * object; the handler is unsubscribed again on disable or destroy.
 */
using UnityEngine;

[RequireComponent(typeof(BaseObject))]
public class BreakupLinked : MonoBehaviour {
	public BaseObject[] linkedObjs;
	
	void Start() {
		GetComponent<BaseObject>().OnEnabledPhysics += BreakLinked;
	}
	
	public void BreakLinked(){
		foreach (BaseObject l in linkedObjs) {
			if(l != null)
				l.EnablePhysics();
		}
	}
	
	void OnDestroy() {
		GetComponent<BaseObject>().OnEnabledPhysics -= BreakLinked;
	}
	
	void OnDisable() {
		GetComponent<BaseObject>().OnEnabledPhysics -= BreakLinked;
	}
}
