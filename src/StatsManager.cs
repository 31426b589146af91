/*
 * Keeps per-object-type gameplay statistics in static dictionaries: running counts, high-water
 * marks and best records. Init must run first, because it creates one entry per ObjectType value
 * and the update methods index those entries directly. Flings, landings, rebounds, air times and
 * heights feed the counters as play goes on. ValidateAchievemnt then tests an achievement's
 * conditions against them, and PrintStats writes them to the Unity log.
 */
using System;
using System.Linq;
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;

public class StatsManager
{
	private static Dictionary<ObjectType, int> objectsFlung = new Dictionary<ObjectType, int>();
	/// <summary>
	/// objectsInAir is a live count that rises on each fling and falls on each landing.
	/// maxObjectsInAir keeps its peak.
	/// </summary>
	private static Dictionary<ObjectType, int> objectsInAir = new Dictionary<ObjectType, int>();
	private static Dictionary<ObjectType, int> maxObjectsInAir = new Dictionary<ObjectType, int>();
	private static Dictionary<ObjectType, int> objectsSmashed = new Dictionary<ObjectType, int>();
	/// <summary>
	/// Holds squared collision forces, as passed to ObjectLanded. Comparisons use the squared
	/// value, and only PrintStats takes the square root.
	/// </summary>
	private static Dictionary<ObjectType, float> greatestForce = new Dictionary<ObjectType, float>();
	private static Dictionary<ObjectType, int> objectsRebound = new Dictionary<ObjectType, int>();
	private static Dictionary<ObjectType, float> longestAirTime = new Dictionary<ObjectType, float>();
    private static Dictionary<ObjectType, int> highestObj = new Dictionary<ObjectType, int>();

    /// <summary>
    /// These three are public and are read by ValidateAchievemnt. Shown code only clears and zeroes
    /// them.
    /// </summary>
    public static Dictionary<ObjectType, int> blownUpObjs = new Dictionary<ObjectType, int>();
    public static Dictionary<ObjectType, int> disintergratedObjs = new Dictionary<ObjectType, int>();
    public static Dictionary<ObjectType, int> meltedDownObjs = new Dictionary<ObjectType, int>();

    /// <summary>
    /// Scans the assembly that declares T for every other type assignable to T, which includes
    /// subclasses and, for an interface, its implementers. T itself is left out.
    /// </summary>
    public static List<Type> FindAllDerivedTypes<T>()
    {
        var derivedType = typeof(T);
        return Assembly
            .GetAssembly(derivedType)
            .GetTypes()
            .Where(t =>
                t != derivedType &&
                derivedType.IsAssignableFrom(t)
                ).ToList();
    }

	/// <summary>
	/// Clearing before adding lets Init run again, for a new session, without Add throwing on
	/// duplicate keys.
	/// </summary>
	public static void Init()
	{
		objectsFlung.Clear();
		objectsInAir.Clear();
		maxObjectsInAir.Clear();
		objectsSmashed.Clear();
		greatestForce.Clear();
        objectsRebound.Clear();
        longestAirTime.Clear();
        highestObj.Clear();
        disintergratedObjs.Clear();
        blownUpObjs.Clear();
        meltedDownObjs.Clear();

		// Every enum value gets a zero entry, so later indexer reads and increments never hit a
		// missing key.
		foreach(ObjectType objType in Enum.GetValues(typeof(ObjectType)))
		{
			objectsFlung.Add(objType, 0);
			objectsSmashed.Add(objType, 0);
			greatestForce.Add(objType, 0f);
            longestAirTime.Add(objType, 0f);
            highestObj.Add(objType, 0);
            objectsRebound.Add(objType, 0);
            objectsInAir.Add(objType, 0);
            maxObjectsInAir.Add(objType, 0);
            disintergratedObjs.Add(objType, 0);
            blownUpObjs.Add(objType, 0);
            meltedDownObjs.Add(objType, 0);
		}
	}
	/// <summary>
	/// Increments both the total and the live in-air count, then raises the peak if needed. For
	/// example, three flings and one landing followed by another fling leave objectsInAir at 3, and
	/// the peak stays 3.
	/// </summary>
	public static void ObjectFlung(ITwisterVunerable obj)
	{
		ObjectType objType = obj.Type;

		objectsFlung[objType]++;
		objectsInAir[objType]++;

		if(objectsInAir[objType] > maxObjectsInAir[objType])
		{
			maxObjectsInAir[objType] = objectsInAir[objType];
		}
	}
	/// <summary>
	/// Pairs with ObjectFlung. Every landing lowers the live count whether or not the object
	/// smashed.
	/// </summary>
	public static void ObjectLanded(ITwisterVunerable obj, float sqrCollisionForce, bool didSmash)
	{
		ObjectType objType = obj.Type;

		if(didSmash)
		{
			objectsSmashed[objType]++;
		}

		// Keeps the largest squared force seen for this type. A value of 400 beats 300 regardless
		// of the order in which they arrive.
		if(greatestForce[objType] < sqrCollisionForce)
		{
			greatestForce[objType] = sqrCollisionForce;
		}

		objectsInAir[objType]--;
	}

	/// <summary>
	/// Records the largest rebound amount reported for one object, not a running total.
	/// </summary>
	public static void ObjectRebound(ITwisterVunerable obj, int amount)
	{
		ObjectType objType = obj.Type;

		if(amount > objectsRebound[objType])
		{
			objectsRebound[objType] = amount;
		}
	}

    public static void RecordAirTime(ITwisterVunerable obj, float time)
    {
        ObjectType type = obj.Type;

        if(longestAirTime[type] < time)
        {
            longestAirTime[type] = time;
        }
    }

    /// <summary>
    /// The height is truncated to a whole number, so 12.9 is stored as 12.
    /// </summary>
    public static void ObjectReachedHeight(ITwisterVunerable obj, float height)
    {
        int intHeight = (int)height;

        ObjectType type = obj.Type;

        if(highestObj[type] < intHeight)
        {
            highestObj[type] = intHeight;
        }
    }

    /// <summary>
    /// LessThan and MoreThan both include equality. A trigger of 10 with MoreThan passes at exactly
    /// 10.
    /// </summary>
    private static bool Compare(float a, float b, CompareType compare)
    {
        switch(compare)
        {
            case CompareType.LessThan:

                return a <= b;

            case CompareType.MoreThan:

                return a >= b;

            case CompareType.EqualTo:

                return a == b;
        }

        // An unmatched CompareType fails the condition.
        return false;
    }

    /// <summary>
    /// Every condition must pass, because the result is ANDed. An achievement with no conditions
    /// returns true.
    /// </summary>
    public static bool ValidateAchievemnt(Achievement a)
    {
        bool complete = true;

        foreach(AchievementCondition c in a.conditions)
        {
            var type = c.objType;

            // For ObjectType.All, counts (flung, smashed, disintegrated, blown up, melted down)
            // are summed over all types. Records (air time, force, height, peak in air, rebound)
            // use the best value of any single type.
            if(type == ObjectType.All)
            {
                switch(c.eventType)
                {
                    case StatEventType.Flung:

                        // For example, 4 flung cows and 6 flung houses give 10 against the trigger
                        // amount.
                        complete &= Compare( objectsFlung.Sum(pair => pair.Value), c.triggerAmount, c.compareType);

                        break;

                    case StatEventType.AirTime:

                        complete &= Compare(longestAirTime.Max(pair => pair.Value), c.triggerAmount, c.compareType);

                        break;

                    case StatEventType.Force:

                        // The trigger is compared with the squared force, so a force threshold of
                        // 20 would need a trigger of 400.
                        complete &= Compare(greatestForce.Max(pair => pair.Value), c.triggerAmount, c.compareType);

                        break;

                    case StatEventType.Highest:

                        complete &= Compare(highestObj.Max(pair => pair.Value), c.triggerAmount, c.compareType);

                        break;

                    case StatEventType.InAir:

                        complete &= Compare(maxObjectsInAir.Max(pair => pair.Value), c.triggerAmount, c.compareType);

                        break;

                    case StatEventType.Rebound:

                        complete &= Compare(objectsRebound.Max(pair => pair.Value), c.triggerAmount, c.compareType);

                        break;

                    case StatEventType.Smashed:

                        complete &= Compare(objectsSmashed.Sum(pair => pair.Value), c.triggerAmount, c.compareType);

                        break;

                    case StatEventType.Disintergrated:

                        complete &= Compare(disintergratedObjs.Sum(pair => pair.Value), c.triggerAmount, c.compareType);

                        break;

                    case StatEventType.BlownUp:

                        complete &= Compare(blownUpObjs.Sum(pair => pair.Value), c.triggerAmount, c.compareType);

                        break;

                    case StatEventType.Meltdown:

                        complete &= Compare(meltedDownObjs.Sum(pair => pair.Value), c.triggerAmount, c.compareType);

                        break;
                }
            }
            else
            {
                // A specific type reads only its own entry. That entry exists for every type once
                // Init has run.
                switch(c.eventType)
                {
                    case StatEventType.Flung:

                        complete &= Compare(objectsFlung[type], c.triggerAmount, c.compareType);

                        break;

                    case StatEventType.AirTime:

                        complete &= Compare(longestAirTime[type], c.triggerAmount, c.compareType);

                        break;

                    case StatEventType.Force:

                        complete &= Compare(greatestForce[type], c.triggerAmount, c.compareType);

                        break;

                    case StatEventType.Highest:

                        complete &= Compare(highestObj[type], c.triggerAmount, c.compareType);

                        break;

                    case StatEventType.InAir:

                        complete &= Compare(maxObjectsInAir[type], c.triggerAmount, c.compareType);

                        break;

                    case StatEventType.Rebound:

                        complete &= Compare(objectsRebound[type], c.triggerAmount, c.compareType);

                        break;

                    case StatEventType.Smashed:

                        complete &= Compare(objectsSmashed[type], c.triggerAmount, c.compareType);

                        break;

                    case StatEventType.Disintergrated:

                        complete &= Compare(disintergratedObjs[type], c.triggerAmount, c.compareType);

                        break;

                    case StatEventType.BlownUp:

                        complete &= Compare(blownUpObjs[type], c.triggerAmount, c.compareType);

                        break;

                    case StatEventType.Meltdown:

                        complete &= Compare(meltedDownObjs[type], c.triggerAmount, c.compareType);

                        break;
                }
            }
        }

        return complete;
    }

	/// <summary>
	/// Builds a single multi-line string so that the whole report appears as one log entry.
	/// </summary>
	public static void PrintStats()
	{
		string stats = "---------Stats----------\n";

		foreach(var pair in objectsFlung)
		{
			stats += "\n" + "There were " + pair.Value + " flung " + pair.Key;
		}

		foreach(var pair in objectsSmashed)
		{
			stats += "\n" + "There were " + pair.Value + " smashed " + pair.Key;
		}

        foreach(var pair in highestObj)
        {
            stats += "\n" + "Highest " + pair.Key + " reached " + pair.Value + " feet";
        }

		foreach(var pair in greatestForce)
		{
			// Converts the stored squared force back to a magnitude for display.
			stats += "\n" + "Biggest hit force by " + pair.Key + " was " + Mathf.Sqrt(pair.Value) + " ";
		}

        foreach(var pair in longestAirTime)
        {
            stats += "\n" + "Longest airtime was by " + pair.Key + " for " + pair.Value + " sec";
        }

		foreach(var pair in objectsRebound)
		{
			stats += "\n" + pair.Key + " rebounded " + pair.Value + " times";
		}

        foreach(var pair in maxObjectsInAir)
        {
            stats += "\n" + "There were " + pair.Value + " " + pair.Key + " in the air at the same time";
        }

		Debug.Log(stats);
	}
}
