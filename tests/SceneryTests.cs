/*
 * Checks scenery and gameplay objects: the reactor chain reaction, what fling, suck and smash
 * switch on an object, the UFO invasion, the cow's walk, fling, landing and space bonus, a clicked
 * road path, simple movers, and shadow and switch-off scripts. Each test builds its scene with the
 * SceneTest helpers and wakes it. It then advances EngineHost by set times or frames and checks
 * positions, enabled states, HUD texts, scores, meshes and gizmo counts.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SceneryTests : SceneTest
{
	Reactor m_reactor;
	DestructableObject[] m_objs;

	// A reactor, stage ONE (object 0), stage TWO (object 1) and bystanders (objects 2 and 3).
	ChainReaction Chain()
	{
		// Places the reactor at x = 10 and four objects at x = -30, -20, -10 and 0 along z = 20.
		Core();
		var r = Make("Reactor", new Vector3(10, 0, 0));
		r.AddComponent<MeshRenderer>();
		r.AddComponent<BoxCollider>();
		m_reactor = r.AddComponent<Reactor>();
		m_reactor.glow = Make("Glow", Vector3.zero, r.transform);
		m_reactor.glow.AddComponent<MeshRenderer>();
		m_objs = new DestructableObject[4];
		for (int i = 0; i < 4; i++) m_objs[i] = Thing<DestructableObject>(new Vector3(-30 + 10 * i, 0, 20));
		var chain = Add<ChainReaction>("Chain");
		chain.reactors = new[] { m_reactor };
		chain.explosion = Make("Boom", Vector3.zero);
		// Stage ONE raises the reactor's meltdown rate to 2 and stage TWO raises it to 5.
		chain.stages = new[]
		{
			new ChainReaction.Stage { text = "ONE", meltdownRate = 2, objects = new[] { m_objs[0].gameObject } },
			new ChainReaction.Stage { text = "TWO", meltdownRate = 5, objects = new[] { m_objs[1].gameObject } },
		};
		Wake();
		return chain;
	}

	// Each stage flung raises the meltdown rate and lights the next; the last sets off the nuke.
	[Fact]
	public void ChainReactionMeltsDownAndNukes()
	{
		Chain();
		// Flinging the stage ONE object shows ONE, sets the rate to 2 and switches the emission
		// keywords on for the stage TWO object.
		m_objs[0].Fling(null);
		Assert.Contains("ONE", Texts());
		Assert.Equal(2, m_reactor.meltDownRate);
		Assert.Equal(GraphicsUtility.KEYWORDS_EMISSION_ON, m_objs[1].renderer.material.shaderKeywords);
		m_objs[1].Fling(null);
		Assert.Contains("TWO", Texts());
		// After stage TWO, 2.1 s are enough for the reactor to switch off and the Boom copy under
		// the level manager to become active.
		EngineHost.Run(2.1f);
		Assert.False(m_reactor.enabled);
		Assert.True(LevelManager.Singleton.transform.Cast<Transform>().Single(t => t.name == "Boom(Clone)").gameObject.activeSelf);
		// The bystander survives the first moment of the blast but is disabled one second later.
		Assert.True(m_objs[3].enabled);
		EngineHost.Run(1);
		Assert.False(m_objs[3].enabled);
	}

	// A reactor flung after a completed stage averts the meltdown; an object of a later stage ends the chain.
	[Theory, InlineData(true), InlineData(false)]
	public void ChainEndsWhenAvertedOrBroken(bool averted)
	{
		var chain = Chain();
		// Flinging the reactor after stage ONE prints CRISIS AVERTED and drops the meltdown rate
		// to 0.
		if (averted)
		{
			m_objs[0].Fling(null);
			m_reactor.Fling(null);
			Assert.Contains("CRISIS AVERTED", Texts());
			Assert.Equal(0, m_reactor.meltDownRate);
		}
		// The stage TWO object is flung before stage ONE's, and the stage ONE object follows.
		// Either way the chain ends at -1 without showing TWO, and the bystander is still enabled
		// 3 s later.
		m_objs[1].Fling(null);
		m_objs[0].Fling(null);
		EngineHost.Run(3);
		Assert.Equal(-1, chain.currentStage);
		Assert.DoesNotContain("TWO", Texts());
		Assert.True(m_objs[3].enabled);
	}

	// What the twister's suck and fling switch on the object, and a smash that blows up its neighbours.
	[Fact]
	public void FlingAndSmashReactions()
	{
		Core();
		// The twister stands far off at (100, 0, 100), so it only acts through the direct Suck
		// call.
		var twister = MakeTwister(new Vector3(100, 0, 100));
		var obj = Thing<BaseObject>(Vector3.zero);
		var go = obj.gameObject;
		var shown = Make("Shown", Vector3.zero, go.transform);
		shown.SetActive(false);
		var hidden = Make("Hidden", Vector3.zero, go.transform);
		var enable = go.AddComponent<EnableOnFling>();
		enable.toEnable = shown;
		// This one switches its object on when sucked; the next one, with disable set, switches
		// its object off.
		enable.onSucked = true;
		enable = go.AddComponent<EnableOnFling>();
		enable.toEnable = hidden;
		enable.disable = true;
		var light = go.AddComponent<Light>();
		go.AddComponent<ToggleComponentOnFling>().toDisable = light;
		var toggle = go.AddComponent<ToggleRendererOnFling>();
		toggle.toDisable = go.renderer;
		toggle.onSucked = true;
		var linked = Thing<BaseObject>(new Vector3(0, 0, 10));
		// The null entry in the linked list is tolerated; the real neighbour turns non-kinematic
		// on suck.
		go.AddComponent<BreakupLinked>().linkedObjs = new[] { linked, null };
		var stop = go.AddComponent<StopMovement>();
		var move = go.AddComponent<MoveAlongPath>();
		// The path runs along x from 0 to 30 at speed 5, so one second of movement takes the
		// object past x = 4.
		move.path = new SplinePath(new[] { Vector3.zero, Vector3.right * 10, Vector3.right * 20, Vector3.right * 30 });
		move.speed = 5;
		var bomb = Thing<BaseObject>(new Vector3(0, 0, -30));
		var ex = bomb.gameObject.AddComponent<ExplodeOnSmashed>();
		ex.radius = 5;
		ex.force = 50;
		ex.fx = Make("Fx", Vector3.zero);
		var near = Thing<DestructableObject>(new Vector3(3, 0, -30));
		var far = Thing<DestructableObject>(new Vector3(12, 0, -30));
		var pushed = Thing<BaseObject>(new Vector3(0, 0, -27));
		pushed.m_mass = 1;
		Wake();
		EngineHost.Run(1);
		Assert.True(go.transform.position.x > 4);
		// Switched off and on again, it still hands the object over to physics.
		stop.enabled = false;
		stop.enabled = true;
		// Suck shows both children, keeps the light on, hides the renderer, frees the linked
		// object and removes MoveAlongPath. Fling then hides the disable-on-fling child, turns the
		// light off and restores the renderer.
		obj.Suck(twister);
		EngineHost.Step();
		Assert.True(shown.activeSelf && hidden.activeSelf && light.enabled);
		Assert.False(go.renderer.enabled);
		Assert.False(linked.rigidbody.isKinematic);
		Assert.False(go.GetComponent<MoveAlongPath>());
		obj.Fling(null);
		Assert.False(hidden.activeSelf || light.enabled);
		Assert.True(go.renderer.enabled);
		// With a blast radius of 5, the neighbour 3 away is disabled and the one 12 away is not.
		bomb.Smash();
		Assert.False(near.enabled);
		Assert.True(far.enabled);
		// The blast's force, 50, falls off to 0.4 of it 3 away within the radius of 5.
		Assert.Equal(50 * 0.4f * Time.fixedDeltaTime, pushed.rigidbody.velocity.z, 3);
	}

	// The first saucer flies in, calls the invasion, disintegrates what its laser hits and flies off.
	[Fact]
	public void UfoInvadesFiresAndFliesOff()
	{
		// Resets the private static saucer count, so the instance built here is the first.
		typeof(UFO).GetField("m_UFOcount", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, 0);
		Core();
		// The prefab root stays inactive, so only the instantiated copy at (-100, 70, 0) runs.
		var prefabs = new GameObject("Prefabs");
		prefabs.SetActive(false);
		var p = Make("UFO", Vector3.zero, prefabs.transform);
		p.AddComponent<MeshRenderer>();
		p.AddComponent<AudioSource>();
		p.AddComponent<BoxCollider>().enabled = false;
		p.AddComponent<BaseObject>().enabled = false;
		var ufo = p.AddComponent<UFO>();
		ufo.myPrefab = p;
		ufo.laser = Make("Laser", Vector3.zero, p.transform);
		ufo.laserHit = Make("Hit", Vector3.zero, p.transform);
		ufo.laserHit.AddComponent<MeshRenderer>();
		var mat = ufo.disintergrateMat = new Material(Shader.Find("Fade"));
		var target = Thing<DestructableObject>(Vector3.zero);
		// The target's collider is widened to 12 by 12 around the origin.
		target.GetComponent<BoxCollider>().size = new Vector3(12, 1, 12);
		ufo = ((GameObject)Object.Instantiate(p, new Vector3(-100, 70, 0), Quaternion.identity)).GetComponent<UFO>();
		Wake();
		EngineHost.Run(6);
		Assert.Equal(new Vector3(120, 70, -7), ufo.transform.position);
		EngineHost.Run(10);
		Assert.Equal("INVASION!", hud.m_bonusLabel.text);
		// After the invasion call, five saucers exist.
		Assert.Equal(5, Object.FindObjectsOfType(typeof(UFO)).Length);
		EngineHost.Run(4.5f);
		// The hit target is disabled and given the disintegrate material mid-fade, then destroyed
		// a second later.
		Assert.False(target.enabled);
		Assert.Same(mat, target.renderer.material);
		Assert.InRange(mat.color.a, 0.01f, 0.99f);
		EngineHost.Run(1);
		Assert.False(target);
		EngineHost.Run(18);
		// Eighteen seconds later the first saucer hovers at (0, 22, 0), and after six more it has
		// left for (100, 70, -100).
		Assert.Equal(new Vector3(0, 22, 0), ufo.transform.position);
		EngineHost.Run(6);
		Assert.Equal(new Vector3(100, 70, -100), ufo.transform.position);
		// The stacked saucers' rays that hit one another spared them.
		Assert.Equal(5, Object.FindObjectsOfType(typeof(UFO)).Length);
	}

	/// <summary>
	/// The cow idles for 1 s, walks for 3 s at speed 1, and gets a moo clip 44100 * 61 samples long
	/// at 44100 Hz, which is 61 s.
	/// </summary>
	Cow MakeCow(Vector3 position = default)
	{
		Core();
		var go = Make("Cow", position);
		go.AddComponent<BoxCollider>().center = new Vector3(0, 0.5f, 0);
		go.AddComponent<Animation>();
		go.AddComponent<AudioSource>();
		var walk = go.AddComponent<CowMovement>();
		walk.idleTime = 1;
		walk.moveTime = 3;
		walk.moveSpeed = 1;
		var cow = go.AddComponent<Cow>();
		Serialized(cow, "objectType", ObjectType.Cow);
		cow.mooSounds = new[] { AudioClip.Create("moo", 44100 * 61, 1, 44100, false) };
		cow.spaceHelmet = Make("Helmet", Vector3.zero, go.transform);
		cow.spaceHelmet.SetActive(false);
		return cow;
	}

	// The cow idles, walks, turns from a fence (not from the terrain), idles again and moos within a minute.
	[Fact]
	public void CowIdlesWalksTurnsAndMoos()
	{
		var cow = MakeCow();
		// A 10-wide fence 2 ahead on z lies across the cow's first walk.
		var fence = Make("Fence", new Vector3(0, 0, 2));
		fence.AddComponent<BoxCollider>().size = new Vector3(10, 2, 0.2f);
		Wake();
		// At 0.9 s the cow is still idle at the origin. By 4.5 s it has walked past z = 1, turned
		// to a yaw of 90 and gone back to idling.
		EngineHost.Run(0.9f);
		Assert.Equal(Vector3.zero, cow.transform.position);
		EngineHost.Run(3.6f);
		Assert.Equal(90, cow.transform.eulerAngles.y, 1);
		Assert.True(cow.transform.position.z > 1);
		Assert.True(cow.animation.IsPlaying("Idle"));
		EngineHost.Run(55.5f);
		// About a minute in (60 s in total), a moo is playing; the clip's length keeps it playing
		// at that point.
		Assert.True(cow.audio.isPlaying);
	}

	// Flung by a twister, the cow comes down, smashes on the terrain, plays its land sound and revives squashed, then
	// springs back; flung past 300 high for over 5 s it wears the helmet and scores the cowstronaut bonus.
	[Fact]
	public void CowFlungLandsRevivesAndGoesToSpace()
	{
		var cow = MakeCow(new Vector3(40, 0, 0));
		// A one-sample pain sound; the land sound is the shared clip checked below.
		cow.painSound = AudioClip.Create("pain", 1, 1, 44100, false);
		cow.landSound = clip;
		var twister = MakeTwister(new Vector3(20, 0, 0));
		twister.m_speed = 30;
		Wake();
		var game = GameManager.Singleton;
		// Force 30, steered from the cow's +20 x side, earns 1000. Force 120, steered from the -20
		// side, throws the cow high enough for the 5000 cowstronaut bonus. Each round adds 2000 on
		// top of its bonus.
		foreach (var (force, bonus, across) in new[] { (30f, 1000, 20f), (120f, 5000, -20f) })
		{
			int score = game.m_score;
			twister.m_flingForce = force;
			// The pointer chases the walking cow and steers the twister across it.
			for (int i = 0; i < 500 && cow.transform.position.y < 1; i++)
			{
				Input.mousePosition = ScreenAt(cow.transform.position.x + across, cow.transform.position.z);
				EngineHost.Step();
			}
			// Steps until CowMovement is enabled again, then one more step before checking the
			// landing.
			for (int i = 0; i < 1000 && !cow.GetComponent<CowMovement>().enabled; i++) EngineHost.Step();
			EngineHost.Step();
			Assert.Equal(0, cow.transform.position.y, 2);
			// After landing the cow is back at y = 0, its land sound is playing and it is squashed
			// below 0.6 high; three seconds later its scale is back to one.
			Assert.True(cow.audio.isPlaying && cow.transform.localScale.y < 0.6f);
			Assert.Equal(2000 + bonus, game.m_score - score);
			Assert.Equal(bonus == 5000, Texts().Contains("COWSTRANAUT!"));
			Assert.Equal(bonus == 5000, cow.spaceHelmet.activeSelf);
			EngineHost.Run(3);
			Assert.Equal(Vector3.one, cow.transform.localScale);
		}
	}

	class PathEditor : MonoBehaviour
	{
		public Road road;
		/// <summary>
		/// Each frame feeds the path editor with the road's CreateInEdit, so terrain clicks add
		/// path points.
		/// </summary>
		void Update() => road.path.PathEdit(road.CreateInEdit);
	}

	// Clicks on the terrain lay out the path; from the fourth point on the road's ribbon mesh is built.
	[Fact]
	public void ClickedPathBuildsRoad()
	{
		World();
		var road = Add<Road>("Road");
		road.path = new SplinePath();
		road.scale = 4;
		road.gameObject.AddComponent<PathEditor>().road = road;
		Wake();
		// Three clicks give three wire spheres and no LineRendererII yet.
		foreach (var c in new[] { new Vector2(-30, -20), new Vector2(-10, 10), new Vector2(10, -10) }) EngineHost.Click(ScreenAt(c.x, c.y));
		road.SendMessage("OnDrawGizmosSelected");
		Assert.Equal(3, Gizmos.Drawn.Count(g => g.Kind == "WireSphere"));
		Assert.False(road.GetComponent<LineRendererII>());
		// The fourth click builds the mesh. Its 42 vertices and 120 indices fit 21 cross-sections
		// of two vertices and 20 quads of two triangles, and the next gizmo pass draws 20 cubes.
		EngineHost.Click(ScreenAt(30, 20));
		var mesh = road.GetComponent<MeshFilter>().mesh;
		Assert.Equal(42, mesh.vertices.Length);
		Assert.Equal(120, mesh.triangles.Length);
		Gizmos.Drawn.Clear();
		road.SendMessage("OnDrawGizmosSelected");
		Assert.Equal(20, Gizmos.Drawn.Count(g => g.Kind == "Cube"));
		var path = road.path;
		Assert.True((path[0] - new Vector3(-30, 0.5f, -20)).magnitude < 0.01f);
		// Spline sampling with 3 gives 13 points, starting at path[0] and ending at path[3].
		var pts = path.SplineVectorsFromPath(3);
		Assert.Equal(13, pts.Count);
		Assert.True(pts[0] == path[0] && pts[12] == path[3]);
		Assert.InRange(path.PathLength, 100.4f, 105);
		var car = new GameObject("Car");
		// Half way along, the car sits on the middle sample, pts[6], with its right axis pointing
		// along the road.
		path.PutOnPath(car, 0.5f);
		Assert.True(car.transform.position == pts[6]);
		Assert.True(Vector3.Dot(car.transform.right, (pts[7] - pts[6]).normalized) > 0.95f);
	}

	// Spinning, orbiting, flipping fish, pushed bodies and smoke copies that differ.
	[Fact]
	public void SceneMoves()
	{
		var orbit = Add<RotateAround>("Orbit");
		orbit.speed = 90;
		// At 90 degrees a second around (10, 0, 0), the object starts at the origin and ends one
		// second later near (10, 0, 10).
		orbit.point = new Vector3(10, 0, 0);
		var spin = Add<RotateSample>("Spin");
		spin.amount = new Vector3(0, 90, 0);
		var roll = Add<SimpleRotate>("Roll");
		roll.rotationPerSec = new Vector3(0, 0, 45);
		var fish = Add<FishMovement>("Fish");
		fish.gameObject.AddComponent<MeshRenderer>();
		fish.flipTime = Mathf.PI / 2;
		var push = Add<Rigidbody>("Push");
		push.useGravity = false;
		push.gameObject.AddComponent<AddForce>().force = 10;
		var smokes = new[] { Add<MeshRenderer>("Smoke"), Add<MeshRenderer>("Smoke") };
		foreach (var s in smokes) s.gameObject.AddComponent<WispySmoke>();
		Wake();
		EngineHost.Run(1);
		Assert.True((orbit.transform.position - new Vector3(10, 0, 10)).magnitude < 0.5f);
		Assert.Equal(91.8f, spin.transform.eulerAngles.y, 1);
		Assert.Equal(45.9f, roll.transform.eulerAngles.z, 1);
		Assert.Equal(1, fish.renderer.material.GetFloat("_FlipSpeed"), 2);
		// A force of 10 on the gravity-free body gives a z velocity of 10.2 after one second.
		Assert.Equal(10.2f, push.velocity.z, 2);
		// The two smoke copies get different rotations and texture offsets.
		Assert.NotEqual(smokes[0].transform.rotation, smokes[1].transform.rotation);
		Assert.NotEqual(smokes[0].material.GetTextureOffset("_MainTex"), smokes[1].material.GetTextureOffset("_MainTex"));
	}

	// The shadow follows its owner on the ground, fading with height; timed and low-end switches turn objects off.
	[Fact]
	public void ShadowFollowsAndObjectsSwitchOff()
	{
		var owner = Make("Player", new Vector3(0, 4, 0));
		var shadow = Make("Shadow", Vector3.zero, owner.transform);
		shadow.AddComponent<MeshRenderer>();
		shadow.AddComponent<Shadow>();
		shadow.AddComponent<DisableOnLowEnd>();
		var timer = Add<DisableInSec>("Timer");
		timer.secs = 1;
		Wake();
		// Below an owner 4 high the shadow sits on the ground at the owner's x and z with alpha
		// 0.5. With the owner 30 high it stays at (3, 0, 5).
		owner.transform.position = new Vector3(3, 4, 5);
		EngineHost.Step();
		Assert.Equal(new Vector3(3, 0, 5), shadow.transform.position);
		Assert.Equal(0.5f, shadow.renderer.material.color.a, 2);
		owner.transform.position = new Vector3(9, 30, 9);
		EngineHost.Step();
		Assert.Equal(new Vector3(3, 0, 5), shadow.transform.position);
		// Once the owner is destroyed, the shadow is gone within two frames.
		Object.Destroy(owner);
		EngineHost.Step(2);
		Assert.False(shadow);
		EngineHost.Run(1);
		Assert.False(timer.gameObject.activeSelf);
		// Re-enabling the timer restarts its second: it is still on at 0.9 s and off by 1.1 s.
		timer.gameObject.SetActive(true);
		EngineHost.Run(0.9f);
		Assert.True(timer.gameObject.activeSelf);
		EngineHost.Run(0.2f);
		Assert.False(timer.gameObject.activeSelf);
		// At quality level 0, newly made low-end switches and shadows are deactivated on their
		// first frame.
		QualitySettings.SetQualityLevel(0);
		var low = new GameObject("Low");
		low.AddComponent<DisableOnLowEnd>();
		var lowShadow = new GameObject("Low shadow");
		lowShadow.AddComponent<Shadow>();
		EngineHost.Step();
		Assert.False(low.activeSelf || lowShadow.activeSelf);
	}
}
