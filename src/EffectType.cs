/// <summary>
/// Effect identifiers numbered 0 to 6, with None as -1 and MAX as 7, one past the last effect.
/// </summary>
public enum EffectType{ 
	None = -1, 
	GodRay = 0, 
	Other = 1, 
	Misc = 2, 
	Poop2 = 3, 
	Poop = 4, 
	RadioActive = 5,  
	Sharknado = 6,   
	MAX = 7
}; 
