/*
 * A base object that ignores sucking but still reacts to flings.
 */
using UnityEngine;

public class Pipe : BaseObject {
	
	public override void Suck (Twister twister)
	{
		
	}
}
