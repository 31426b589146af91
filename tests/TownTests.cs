/*
 * Scene tests for the twister game: each test builds objects through the SceneTest helpers (Core,
 * MakeTwister, Thing, Make) and calls Wake once they are in place. It then advances simulated time
 * with EngineHost.Run or Step and checks game.m_score, which objects survive, the active effects
 * and the recorded stats. The private helpers wrap repeated setups: a motionless twister, dropping
 * an object, an achievement built from condition tuples, a trigger-box zone carrying a chosen
 * component, and a brief visit of an object to a zone.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using OT = ObjectType;
using SE = StatEventType;
using CT = CompareType;

public class TownTests : SceneTest
{
	/// <summary>
	/// Matches names exactly, so tests look for Unity's "(Clone)" suffix to find and count
	/// instantiated copies of a prefab.
	/// </summary>
	static GameObject[] Shown(string name) => Object.FindObjectsOfType(typeof(GameObject)).Cast<GameObject>().Where(g => g.name == name).ToArray();

	/// <summary>
	/// Places the twister at z 150, away from the z 0 row used for objects, with speed 0 so it
	/// stays put; tests then call Suck or Fling on objects with it directly.
	/// </summary>
	Twister Still(float x)
	{
		Twister t = MakeTwister(new Vector3(x, 0, 150));
		t.m_speed = 0;
		return t;
	}

	static void Drop(Component o, float height, float speed)
	{
		// Keeps x and moves the object to the given height on z 0, so the same x can be reused to
		// drop one object onto another below it.
		o.transform.position = new Vector3(o.transform.position.x, height, 0);
		o.rigidbody.velocity = new Vector3(0, speed, 0);
		// Half a second is enough for the landing checks: a -10 drop from height 1 survives, a -30
		// drop from height 2 smashes.
		EngineHost.Run(0.5f);
	}

	/// <summary>
	/// Each tuple becomes one AchievementCondition; with no tuples the achievement is empty, and
	/// StatsRules expects that to validate as true.
	/// </summary>
	static bool Achieved(params (OT o, SE e, float n, CT c)[] cs)
	{
		var a = new Achievement();
		foreach (var c in cs) a.conditions.Add(new AchievementCondition { objType = c.o, eventType = c.e, triggerAmount = c.n, compareType = c.c });
		return StatsManager.ValidateAchievemnt(a);
	}

	T Zone<T>(float x) where T : Component
	{
		// The zone sits at height 10 with a 4-unit trigger cube, so objects on the ground never
		// touch it unless Visit moves them in.
		var box = Make("Zone", new Vector3(x, 10, 0)).AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.size = new Vector3(4, 4, 4);
		return box.gameObject.AddComponent<T>();
	}

	/// <summary>
	/// Teleports the object to the zone centre and steps once so the trigger sees it enter, then
	/// moves it back and steps again so it leaves; calling it twice gives two separate entries.
	/// </summary>
	static void Visit(Component o, Component zone)
	{
		Vector3 p = o.transform.position;
		o.transform.position = zone.transform.position;
		EngineHost.Step();
		o.transform.position = p;
		EngineHost.Step();
	}

	// The pointer steers the twister through a house: suck, fling, smash onto the terrain.
	[Fact]
	public void TwisterSucksFlingsAndSmashesAHouse()
	{
		var game = Core();
		Twister t = MakeTwister(new Vector3(-30, 0, 0));
		t.m_speed = 20;
		var house = Thing<House>(Vector3.zero);
		house.m_rubblePrefab = new GameObject("Rubble");
		house.m_dustPoof = new GameObject("Dust");
		Wake();
		// The pointer is aimed at world x 30, so the twister starting at x -30 with speed 20
		// crosses the house at x 0.
		Input.mousePosition = ScreenAt(30, 0);
		EngineHost.Run(1.5f);
		// Sucking scores 1000, flinging another 1000, and smashing a third, so the score moves
		// 1000, 2000, 3000.
		Assert.Equal(1000, game.m_score);
		EngineHost.Run(0.3f);
		Assert.Equal(2000, game.m_score);
		Assert.True(house.rigidbody.velocity.y > 0);
		EngineHost.Run(5);
		Assert.Equal(3000, game.m_score);
		Assert.False(house);
		// Both spawned copies must lie on the ground (y 0) left of x -20.
		foreach (string name in new[] { "Rubble(Clone)", "Dust(Clone)" })
		{
			Vector3 at = Shown(name).Single().transform.position;
			Assert.True(at.y == 0 && at.x < -20);
		}
	}

	// Fling scores floor(score x multiplier) from the ground only, null twister x1, suck once; landing speed decides smashing.
	[Fact]
	public void FlingSuckAndLandingRules()
	{
		var game = Core();
		Twister t = Still(0);
		t.m_scoreMultiplier = 1.25f;
		var a = Thing<BaseObject>(Vector3.zero);
		var weak = Thing<BaseObject>(new Vector3(10, 0, 0));
		var strong = Thing<BaseObject>(new Vector3(10, 3, 0));
		Wake();
		a.FlungScore = 999;
		a.Suck(t);
		a.Suck(t);
		// 999 x 1.25 = 1248.75, floored to 1248; the second Suck adds nothing.
		Assert.Equal(1248, game.m_score);
		a.Fling(t);
		a.Fling(t);
		// Across the two flings only 1248 more is added, giving 2496.
		Assert.Equal(2496, game.m_score);
		Drop(a, 1, -10);
		Assert.True(a);
		// A null twister counts as multiplier 1, so this adds 999: 2496 + 999 = 3495.
		a.Fling(null);
		Assert.Equal(3495, game.m_score);
		Drop(a, 2, -30);
		Assert.False(a);
		// The smash adds 1000: 3495 + 1000 = 4495.
		Assert.Equal(4495, game.m_score);
		weak.SmashedForce = 10;
		weak.EnablePhysics();
		strong.Fling(null);
		// Strong keeps x 10 and falls from height 3 onto weak at (10, 0, 0); weak's SmashedForce
		// of 10 lets the impact destroy it while strong survives.
		Drop(strong, 3, -15);
		Assert.False(weak);
		Assert.True(strong);
	}

	// SplitObject, House, Church, Lamp, Shark and Pipe rules.
	[Fact]
	public void HouseFamilyRules()
	{
		var game = Core();
		Twister t = Still(0);
		var house = Thing<House>(Vector3.zero);
		house.splitMesh = new Mesh();
		house.smoke = Make("Smoke", Vector3.zero, house.transform);
		var church = Thing<Church>(new Vector3(10, 0, 0), OT.Church);
		var lamp = Thing<Lamp>(new Vector3(20, 0, 0), OT.Lamp);
		var bulb = Make("Bulb", new Vector3(20, 3, 0), lamp.transform);
		bulb.AddComponent<Light>();
		bulb.AddComponent<NightLight>();
		var shark = Thing<Shark>(new Vector3(30, 0, 0), OT.Shark);
		var pipe = Thing<Pipe>(new Vector3(40, 0, 0), OT.Pipe);
		Wake();
		house.TurnLightOn(false);
		house.Fling(null);
		EngineHost.Step();
		Assert.Same(house.splitMesh, house.GetComponent<MeshFilter>().mesh);
		Assert.False(house.smoke);
		// Fling swaps in the split mesh, destroys the smoke child and, after TurnLightOn(false),
		// leaves emission keywords off.
		Assert.Equal(GraphicsUtility.KEYWORDS_EMISSION_OFF, house.renderer.material.shaderKeywords);
		church.Fling(t);
		church.rigidbody.velocity = new Vector3(0, 15, 0);
		// The god ray shows within 1.5 s of the upward fling and is gone after 2 more.
		EngineHost.Run(1.5f);
		Assert.True(EffectManager.EffectIsActive(EffectType.GodRay));
		EngineHost.Run(2);
		Assert.False(EffectManager.EffectIsActive(EffectType.GodRay));
		lamp.Suck(t);
		EngineHost.Run(2.1f);
		Assert.False(bulb.light.enabled);
		shark.Fling(t);
		Assert.Equal(EffectType.Sharknado, t.ActiveEffect);
		// Captured so the asserts below can show that Shark.Smash and Pipe.Suck add no score.
		int score = game.m_score;
		shark.Smash();
		pipe.Suck(t);
		EngineHost.Step();
		Assert.True(shark);
		// Smash leaves the shark in place, and a sucked pipe turns kinematic.
		Assert.True(pipe.rigidbody.isKinematic);
		Assert.Equal(score, game.m_score);
	}

	// DestructableObject scores once and stays changed; Reactor starts RadioActive; FragileObject breaks.
	[Fact]
	public void DestructableReactorAndFragileRules()
	{
		var game = Core();
		Twister t = Still(0);
		var d = Thing<DestructableObject>(Vector3.zero);
		d.m_replacementMesh = new Mesh();
		d.m_replacementMaterial = new Material(Shader.Find("Broken"));
		d.m_destructFx = new GameObject("Fx");
		d.m_destructFx.SetActive(false);
		var reactor = Make("Reactor", new Vector3(10, 0, 0));
		reactor.AddComponent<MeshRenderer>();
		reactor.AddComponent<BoxCollider>();
		var r = reactor.AddComponent<Reactor>();
		r.glow = Make("Glow", reactor.transform.position, reactor.transform);
		var f = Thing<FragileObject>(new Vector3(20, 0, 0));
		f.m_objectToSpawn = new GameObject("Shards");
		Wake();
		d.Fling(t);
		// The second fling of the destructable adds no score and does not destroy it.
		d.Fling(t);
		r.Fling(t);
		f.Fling(t);
		EngineHost.Step();
		Assert.Same(d.m_replacementMesh, d.GetComponent<MeshFilter>().mesh);
		Assert.Same(d.m_replacementMaterial, d.renderer.sharedMaterial);
		Assert.True(d && Shown("Fx(Clone)").Single().transform.parent == d.transform);
		Assert.Equal(EffectType.RadioActive, t.ActiveEffect);
		Assert.Equal(new Vector3(20, 0, 0), Shown("Shards(Clone)").Single().transform.position);
		Assert.False(f);
		// 3000 comes from the destructable's single scoring fling plus the reactor and the fragile
		// object.
		Assert.Equal(3000, game.m_score);
	}

	// Flings and landings are recorded, checked by achievements, printed; derived types are found.
	[Fact]
	public void StatsRecordFlightsForAchievements()
	{
		Core();
		var low = Thing<House>(Vector3.zero);
		var high = Thing<House>(new Vector3(20, 0, 0));
		Wake();
		low.Fling(null);
		high.Fling(null);
		low.rigidbody.velocity = new Vector3(0, 10, 0);
		high.rigidbody.velocity = new Vector3(0, 30, 0);
		// Seven seconds let both houses fly and land; the re-fling of low below brings flung to 3
		// while in-air stays 2.
		EngineHost.Run(7);
		low.Fling(null);
		Assert.True(Achieved((OT.House, SE.Flung, 3, CT.EqualTo), (OT.House, SE.InAir, 2, CT.EqualTo), (OT.House, SE.Smashed, 1, CT.EqualTo),
			(OT.House, SE.Highest, 40, CT.MoreThan), (OT.House, SE.AirTime, 5, CT.MoreThan), (OT.House, SE.Force, 800, CT.MoreThan)));
		Assert.False(Achieved((OT.House, SE.Smashed, 2, CT.EqualTo)));
		var log = new System.IO.StringWriter();
		var console = System.Console.Out;
		// PrintStats writes to the console, so output is captured here and the finally block
		// always restores the original writer.
		System.Console.SetOut(log);
		try { StatsManager.PrintStats(); }
		finally { System.Console.SetOut(console); }
		Assert.Contains("There were 3 flung House", log.ToString());
		Assert.Contains("There were 1 smashed House", log.ToString());
		var types = StatsManager.FindAllDerivedTypes<BaseObject>();
		// Assert.Subset takes the superset first: the found types must include at least these six.
		Assert.Subset(types.ToHashSet(), new HashSet<System.Type> { typeof(House), typeof(Church), typeof(Trailer), typeof(Lamp), typeof(Shark), typeof(Pipe) });
		Assert.DoesNotContain(typeof(BaseObject), types);
	}

	// Records need Init; All sums counters and takes the largest record; LessThan/MoreThan inclusive; no conditions passes.
	[Fact]
	public void StatsRules()
	{
		var house = Thing<House>(Vector3.zero);
		var church = Thing<Church>(Vector3.zero, OT.Church);
		// Empties every static StatsManager field so the test starts without records; the cast
		// requires each such field to be a dictionary.
		foreach (var field in typeof(StatsManager).GetFields(System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static))
			((System.Collections.IDictionary)field.GetValue(null)).Clear();
		// With no Init after the clear, the house's entry is missing and ObjectFlung throws.
		Assert.Throws<KeyNotFoundException>(() => StatsManager.ObjectFlung(house));
		StatsManager.Init();
		StatsManager.ObjectFlung(house);
		StatsManager.ObjectFlung(house);
		StatsManager.ObjectFlung(church);
		StatsManager.ObjectReachedHeight(house, 12);
		StatsManager.ObjectReachedHeight(church, 30);
		// All sums 2 + 1 = 3 flings and takes max(12, 30) = 30 for Highest; house at 2 passes both
		// LessThan 2 and MoreThan 2, so both are inclusive.
		Assert.True(Achieved((OT.All, SE.Flung, 3, CT.EqualTo), (OT.All, SE.Highest, 30, CT.EqualTo),
			(OT.House, SE.Flung, 2, CT.LessThan), (OT.House, SE.Flung, 2, CT.MoreThan)));
		Assert.True(Achieved());
	}

	// A global effect runs once until disabled (one or all); a local one rides its twister.
	[Fact]
	public void EffectsRunGloballyAndOnTwisters()
	{
		Core();
		Twister t = Still(0);
		Wake();
		effects.EnableEffect(EffectType.GodRay);
		// A second enable of a running global effect does not add another copy, as the Single
		// check below shows.
		effects.EnableEffect(EffectType.GodRay);
		effects.EnableEffect(EffectType.Sharknado, t);
		Assert.True(EffectManager.EffectIsActive(EffectType.GodRay));
		Assert.Single(Shown("GodRay(Clone)"));
		Assert.True(t.m_effect.gameObject.activeSelf && t.m_effect.transform.parent == t.transform);
		effects.DisableEffect(EffectType.GodRay);
		// Unity destroys objects after the current frame, so a Step is needed before the clone
		// disappears.
		EngineHost.Step();
		Assert.False(EffectManager.EffectIsActive(EffectType.GodRay));
		Assert.Empty(Shown("GodRay(Clone)"));
		effects.EnableEffect(EffectType.GodRay);
		Assert.True(EffectManager.EffectIsActive(EffectType.GodRay));
		effects.DisableAllEffects();
		EngineHost.Step();
		Assert.False(EffectManager.EffectIsActive(EffectType.GodRay));
		Assert.Empty(Shown("GodRay(Clone)"));
		effects.EnableEffect(EffectType.GodRay);
		Assert.True(EffectManager.EffectIsActive(EffectType.GodRay));
	}

	// A local effect starts only on a free twister and frees it when it ends; a null entry does nothing.
	[Fact]
	public void LocalEffectRules()
	{
		Core();
		Twister t = Still(0);
		Wake();
		// A null entry in the effects array makes the Poop request do nothing and leaves the
		// twister free for Sharknado.
		effects.effects[(int)EffectType.Poop] = null;
		effects.EnableEffect(EffectType.Poop, t);
		effects.EnableEffect(EffectType.Sharknado, t);
		// Refused because Sharknado already holds the twister.
		effects.EnableEffect(EffectType.RadioActive, t);
		Assert.Equal(EffectType.Sharknado, t.ActiveEffect);
		// After 5 s Sharknado has ended, clearing the twister's effect so RadioActive can start.
		EngineHost.Run(5);
		Assert.Equal(EffectType.None, t.ActiveEffect);
		Assert.Null(t.m_effect);
		effects.EnableEffect(EffectType.RadioActive, t);
		Assert.Equal(EffectType.RadioActive, t.ActiveEffect);
	}

	// A zone scores, multiplies, shows text and starts its effect; another spawns a copy where a thing enters.
	[Fact]
	public void TriggerZonesFire()
	{
		var game = Core();
		var zone = Zone<TriggerContained>(30);
		zone.score = 500;
		zone.multiplier = 2;
		zone.text = "Bonus";
		zone.effect = EffectType.GodRay;
		var spawner = Zone<SpawnOnTrigger>(-30);
		spawner.m_toSpawn = new GameObject("Puff");
		var house = Thing<House>(Vector3.zero);
		Wake();
		Visit(house, spawner);
		// Visit puts the house at the spawner's centre, so the copy appears exactly there.
		Assert.Equal(spawner.transform.position, Shown("Puff(Clone)").Single().transform.position);
		Visit(house, zone);
		Assert.Equal(500, game.m_score);
		Assert.Contains("Bonus", Texts());
		Assert.True(EffectManager.EffectIsActive(EffectType.GodRay));
		house.Fling(null);
		// The zone's multiplier of 2 doubles the fling's 1000: 500 + 2000 = 2500.
		Assert.Equal(2500, game.m_score);
	}

	// TriggerContained fires each listed collider once and no other; multiplier 1 leaves scores alone; TriggerWithType checks type.
	[Fact]
	public void TriggerRules()
	{
		var game = Core();
		var only = Zone<TriggerContained>(30);
		only.score = 100;
		var typed = Zone<TriggerWithType>(-30);
		typed.score = 10;
		typed.otherType = OT.Car;
		var car = Thing<BaseObject>(Vector3.zero, OT.Car);
		var house = Thing<BaseObject>(new Vector3(10, 0, 0));
		var other = Thing<BaseObject>(new Vector3(20, 0, 0));
		only.exclusiveTriggers = new List<Collider> { car.collider, house.collider };
		Wake();
		Visit(other, only);
		Visit(car, only);
		Visit(car, only);
		Visit(house, only);
		// Other is not in the list and scores nothing; car scores 100 only on its first entry and
		// house adds 100, total 200.
		Assert.Equal(200, game.m_score);
		Visit(house, typed);
		Visit(car, typed);
		// House's type does not match Car so it adds nothing; car adds 10, giving 210.
		Assert.Equal(210, game.m_score);
	}
}
