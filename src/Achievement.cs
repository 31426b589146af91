using System.Collections.Generic;

/// <summary>
/// Complete when every condition holds (see StatsManager.ValidateAchievemnt).
/// </summary>
[System.Serializable]
public class Achievement
{
	public List<AchievementCondition> conditions = new List<AchievementCondition>();
}

/// <summary>
/// Compares a stat of objType (All for every type) for eventType against triggerAmount.
/// </summary>
[System.Serializable]
public class AchievementCondition
{
	public ObjectType objType;
	public StatEventType eventType;
	public float triggerAmount;
	public CompareType compareType;
}
