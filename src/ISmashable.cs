/*
 * Contract for objects that can be smashed, exposing a smash event together with force and score
 * values.
 */
using UnityEngine; 

public interface ISmashable
{
	// Events 
	event System.Action OnSmashed; 
	
	// Properties 
	float SmashedForce {get; set; } 
	int SmashedScore {get; set; } 
	
	// Methods 
	void Smash(); 
}
