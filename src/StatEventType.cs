/// <summary>
/// Kinds of gameplay statistic events, from flings and air time to meltdowns.
/// </summary>
public enum StatEventType
{
	Flung,
	InAir,
	Smashed,
	Force,
	Rebound,
	AirTime,
	Highest,
	BlownUp,
	Disintergrated,
	Meltdown
} 
