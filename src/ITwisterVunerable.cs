/*
 * Contract for objects that a Twister can suck up or fling. It has an event for each action, flags
 * for the current state, an object type and a fling score.
 */
using System; 
using UnityEngine; 

public interface ITwisterVunerable
{
	//Events 
	event Action OnFlung; 
	event Action OnSucked; 
	
	//Properties 
	ObjectType Type {get; } 
	bool isBeingSucked {get; set; } 
	bool isBeingFlung {get; set; } 
	
	//Methods 
	void Suck(Twister twister = null); 
	void Fling(Twister twister = null); 
	
	//Mono behavior stuff 
	int FlungScore {get; set; }
}
