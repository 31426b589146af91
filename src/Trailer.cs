using UnityEngine;
/// <summary>
/// Identical to the the House script, but it's being placed here for bookkeeping.
/// Used for stat reporting
/// </summary>
public class Trailer : House {
	
}
