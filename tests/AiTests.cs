/*
 * Runs the police, pursuit, traffic and route-search AI through whole scenarios. Each test builds
 * a Harness for a mission pair and usually calls Begin. It then drives simulated time and events
 * with Run command strings such as wait, collide and trigger, and asserts on component fields,
 * positions and the text that Shown reads from UI paths. Objects are reached by name or slash path
 * through Player.Find, and waypoints through the static AllWayPoints.allWPStatic array, which one
 * test replaces. Every Harness sits in a using block, so it is disposed before the next one in the
 * same test is built.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class AiTests
{
	/// <summary>
	/// Distance in world space between two objects found by name or path; used to tell whether a
	/// pursuer has closed in.
	/// </summary>
	static float Distance(string a, string b)
	{
		return (Player.Find(a).transform.position - Player.Find(b).transform.position).magnitude;
	}

	[Fact]
	public void PoliceCloseInRouteAroundTheBuildingBlinkAndSoundTheSiren()
	{
		using (Harness h = new Harness().Mission(0, 1).Begin())
		{
			// Police2 must end at least 20 units nearer the hero after the 16 half-second steps
			// below, 8 simulated seconds in all.
			float before = Distance("Police2", Harness.Hero);
			Vector3 wp1 = AllWayPoints.allWPStatic[1].transform.position;
			List<Vector3> route = new List<Vector3>();
			// Police1's position is sampled every half second so the route it took can be checked
			// afterwards.
			for (int i = 0; i < 16; i++)
			{
				h.Run("wait 0.5");
				route.Add(Player.Find("Police1").transform.position);
			}
			Assert.True(Distance("Police2", Harness.Hero) < before - 20f);
			// FindIndex gives -1 if no sample came within 6 units of waypoint 1, so the check on
			// the next line also proves it was reached, and not at the very first sample.
			int atWaypoint = route.FindIndex(p => (p - wp1).magnitude < 6f);
			Assert.True(atWaypoint > 0);
			// After reaching the waypoint, some later sample must lie over 10 units past it in x
			// while staying within 3 units of its z.
			Assert.Contains(route.Skip(atWaypoint), p => p.x > wp1.x + 10f && Mathf.Abs(p.z - wp1.z) < 3f);
			string red = h.Run("active RedLight");
			h.Run("wait 0.1");
			// Two readings of RedLight's active state 0.1 s apart must differ, which is how the
			// blinking is detected.
			Assert.NotEqual(red, h.Run("active RedLight"));
			Assert.True(Player.Find("Police1/Siren").GetComponent<AudioSource>().isPlaying);
		}
	}

	[Fact]
	public void PoliceHitResponsesDependOnWhatWasHit()
	{
		using (Harness h = new Harness().Mission(0, 1).Begin())
		{
			PoliceCarController police = Player.Find("Police1").GetComponent<PoliceCarController>();
			h.Run("wait 1", "collide Police1 " + Harness.Hero + " 20");
			Assert.NotEqual(Vector3.zero, HeroCarProperty.instance.vp.rb.velocity);
			Assert.True(police.hitCounter > 0);
			h.Run("wait 1");
			Transform other = Player.Find("Police2").transform;
			// Gives Police2 a yaw 90 degrees below Police1's, so the two cars meet crosswise when
			// the front collider is hit.
			other.rotation = Quaternion.Euler(0f, police.transform.eulerAngles.y - 90f, 0f);
			h.Run("collide Police1 Police2 5 frontCollider");
			Assert.True(police.hitCounter > 0);
			// A front-collider hit must leave Police1 at zero velocity and set its clockwise chase
			// turn, unlike the hit on the hero above, which set the hero moving.
			Assert.Equal(Vector3.zero, police.rb.velocity);
			Assert.True(police.chaseTurnDirectionClockWise);
			// Touching a Wall sets STOP_ACCELERATION and the car keeps turning in place, as the
			// yaw change over half a second shows; leaving the wall clears it, and Destination
			// does not set it.
			h.Run("trigger Police1/RotationHandler Wall");
			Assert.True(police.STOP_ACCELERATION);
			float yaw = police.transform.eulerAngles.y;
			h.Run("wait 0.5");
			Assert.NotEqual(yaw, police.transform.eulerAngles.y);
			h.Run("untrigger Police1/RotationHandler Wall");
			Assert.False(police.STOP_ACCELERATION);
			h.Run("trigger Police1/RotationHandler Destination");
			Assert.False(police.STOP_ACCELERATION);
		}
		using (Harness h = new Harness().Mission(1, 0).Begin())
		{
			PoliceCarController pursuit = Player.Find("PursuitCar").GetComponent<PoliceCarController>();
			h.Run("collide PursuitCar " + Harness.Hero + " 10");
			// One collision leaves the pursuit car at health 2 and raises its target speed to 1.5
			// times maxSpeed; the label 0.67 matches 2 of 3, and the next test takes the car down
			// with three hits.
			Assert.Equal(2f, pursuit.healthPursuitCar);
			Assert.Equal(pursuit.maxSpeed * 1.5f, pursuit.targetSpeed);
			Assert.Equal("0.67", h.Shown("PursuitCar/HealthCanvas/Health"));
		}
	}

	[Fact]
	public void RouteSearchStepsAlongTheShortestWay()
	{
		// Begin is not called here; the calls below act on the waypoints and AI components
		// directly.
		using (Harness h = new Harness().Mission(1, 0))
		{
			VehicleWaypoint[] wp = AllWayPoints.allWPStatic;
			Assert.Equal(150f, NewChaseFollowAI.hCost(wp[0], wp[5]));
			NewPursuitFollowAI ai = Player.Find("PursuitCar").GetComponent<NewPursuitFollowAI>();
			Assert.Same(wp[4], ai.getNearestPoint(new Vector3(-70f, 0f, 140f)));
			// From (-70, 0, 140) the nearest waypoint is wp[4], and the first four of the sorted
			// list run wp[4], wp[5], wp[0], wp[6].
			Assert.Equal(new[] { wp[4], wp[5], wp[0], wp[6] }, ai.getNearestPointList(new Vector3(-70f, 0f, 140f)).Take(4).ToArray());
			ai.transform.position = wp[0].transform.position;
			ai.target = wp[3];
			// Standing on wp[0] with target wp[3], the next target is wp[1], and the path is kept
			// as a childPoint chain wp[1] to wp[2] to wp[3].
			ai.getNextTargetPoint();
			Assert.Same(wp[1], ai.targetPoint);
			Assert.Same(wp[2], wp[1].childPoint);
			Assert.Same(wp[3], wp[2].childPoint);
			// The pursuit mission has no NewChaseFollowAI, so FirstOrDefault gives null.
			NewChaseFollowAI chase = Object.FindObjectsOfType<NewChaseFollowAI>().FirstOrDefault();
			Assert.Null(chase);
		}
		using (Harness h = new Harness().Mission(0, 1))
		{
			VehicleWaypoint[] wp = AllWayPoints.allWPStatic;
			// Resets every waypoint's search fields, gives each its hCost toward wp[3] and makes
			// wp[0] the only one with gCost 0 before getShortestPath is called.
			foreach (VehicleWaypoint w in wp) { w.gCost = -1; w.sorted = false; w.parentPoint = null; w.hCost = NewChaseFollowAI.hCost(w, wp[3]); }
			wp[0].gCost = 0;
			NewChaseFollowAI chase = Player.Find("Police1").GetComponent<NewChaseFollowAI>();
			// With start and goal equal, the call returns wp[1] from wp[0] but wp[3] itself from
			// wp[3].
			Assert.Same(wp[1], chase.getShortestPath(wp[0], wp[0]));
			Assert.Same(wp[3], chase.getShortestPath(wp[3], wp[3]));
			// Fewer than ten waypoints, none in sight of the hero; a chase target without a rigidbody.
			AllWayPoints.allWPStatic = new[] { wp[0], wp[1] };
			// These last steps assert nothing: the test passes as long as the search and half a
			// second of play run without an exception.
			Player.Find("Police2").GetComponent<NewChaseFollowAI>().getNextTargetPoint();
			chase.target = Player.Find("Destination").transform;
			h.Run("wait 0.5");
		}
	}

	[Fact]
	public void PursuitCarIsTakenDownOrEscapesAtThePathEnd()
	{
		using (Harness h = new Harness().Mission(1, 0).Begin())
		{
			h.Run("wait 1");
			// Three collisions in one Run call; their joined output must include the explosion
			// sound, and the explosion particles must be playing.
			string hit = h.Run("collide PursuitCar " + Harness.Hero + " 10", "collide PursuitCar " + Harness.Hero + " 10", "collide PursuitCar " + Harness.Hero + " 10");
			Assert.Contains("play explodeSound", hit);
			Assert.True(Player.Find("PursuitCar/Explosion").GetComponent<ParticleSystem>().isPlaying);
			h.Run("wait 5");
			Assert.Equal("Mission 1 Accomplished !", h.Shown("GameOverScreen/Title"));
		}
		using (Harness h = new Harness().Mission(1, 0).Begin())
		{
			NewPursuitFollowAI ai = Player.Find("PursuitCar").GetComponent<NewPursuitFollowAI>();
			List<VehicleWaypoint> targets = new List<VehicleWaypoint>();
			// Runs for up to 40 simulated seconds, stopping as soon as the game leaves Running,
			// and records each new target in order.
			for (int i = 0; i < 40 && Game.gameState == GameState.Running; i++)
			{
				h.Run("wait 1");
				if (targets.Count == 0 || targets.Last() != ai.target) targets.Add(ai.target);
			}
			// The car must have aimed at waypoint 9 before the game ended; a second later the
			// title reads failed.
			Assert.Contains(AllWayPoints.allWPStatic[9], targets);
			Assert.Equal(GameState.GameOver, Game.gameState);
			h.Run("wait 1");
			Assert.Equal("Mission 1 Failed !", h.Shown("GameOverScreen/Title"));
		}
	}

	[Fact]
	public void TrafficWaitsForItsTriggerAndTheAiCarStopsAtTheMarker()
	{
		using (Harness h = new Harness().Mission(0, 1).Begin())
		{
			string parked = h.Run("where TrafficCar1");
			h.Run("wait 2");
			// An unchanged position after 2 seconds shows the traffic car is parked until its
			// trigger fires.
			Assert.Equal(parked, h.Run("where TrafficCar1"));
			h.Run("trigger TrafficTriggerController FrontDetection", "wait 2");
			Assert.NotEqual(parked, h.Run("where TrafficCar1"));
			Rigidbody traffic = Player.Find("TrafficCar1").GetComponent<Rigidbody>();
			// Starting the minimum at 20 caps it, so a car faster than 20 also passes; over 30
			// steps of 0.02 s the speed must never drop to 19.5 or below.
			float slowest = 20f;
			for (int i = 0; i < 30; i++)
			{
				h.Run("wait 0.02");
				slowest = System.Math.Min(slowest, traffic.velocity.magnitude);
			}
			Assert.True(slowest > 19.5f);
			h.Run("collide CityCar " + Harness.Hero + " 5");
			GameObject ai = Player.Find("AICar");
			h.Run("trigger CarDetection CarStop");
			// On CarStop the AI car turns FollowAI off and brakes fully; after leaving it,
			// FollowAI stays off at 2.9 s and is back on by 3.1 s.
			Assert.False(ai.GetComponent<FollowAI>().enabled);
			Assert.Equal(1f, ai.GetComponent<VehicleParent>().brakeInput);
			h.Run("untrigger CarDetection CarStop", "wait 2.9");
			Assert.False(ai.GetComponent<FollowAI>().enabled);
			h.Run("wait 0.2");
			Assert.True(ai.GetComponent<FollowAI>().enabled);
			Assert.False(ai.GetComponent<BasicInput>().enabled);
			h.Run("trigger AICar/RotationHandler Ground", "wait 0.1");
			Assert.False(ai.GetComponent<VehicleParent>().STOP_ACCELERATION);
		}
	}

	[Fact]
	public void EndlessChaseDropsPayAndEndOnTheLeaderboard()
	{
		using (Harness h = new Harness().Mission(0, 14).Begin())
		{
			h.Run("wait 10", "trigger Drop1 " + Harness.Hero);
			Assert.Equal("x1", h.Shown("CheckpointPanel/Checkpoints"));
			Assert.Equal("50", h.Shown("HudScreen/Money"));
			h.Run("wait 2", "trigger Drop2 " + Harness.Hero);
			Assert.Equal("x2", h.Shown("CheckpointPanel/Checkpoints"));
			// The second drop pays 96, so the cash goes from 50 to 146.
			Assert.Equal("146", h.Shown("HudScreen/Money"));
			h.Run("wait 50");
			// After 50 more seconds the run has ended: the leaderboard is active and shows time,
			// cash with a dollar suffix and the drop count.
			Assert.Equal("true\n", h.Run("active LeaderboardScreen"));
			Assert.Equal("60", h.Shown("LeaderboardScreen/Time"));
			Assert.Equal("146 $", h.Shown("LeaderboardScreen/Cash"));
			Assert.Equal("2", h.Shown("LeaderboardScreen/Drops"));
			// Calling the handler directly must show SocialList and hide GlobalList; the score and
			// the total money are then read back from the saved prefs.
			Player.Find("LeaderboardScreen").GetComponent<LBGameOverScreen>().ButtonSocialClicked();
			Assert.Equal("true\nfalse\n", h.Run("active SocialList", "active GlobalList"));
			Assert.Equal("60", h.Pref("endlessChaseScore"));
			Assert.Equal("146", h.Pref("totalMoney"));
			h.Run("click LeaderboardScreen ButtonSocialClicked");
			Assert.Equal("60", h.Shown("SocialList/Entry1/Score"));
		}
	}

	[Fact]
	public void EndlessPursuitTakedownResetsTheCarAndAddsTime()
	{
		using (Harness h = new Harness().Mission(1, 14).Begin())
		{
			h.Run("wait 5.5");
			// The timer reads 55 after 5.5 seconds; 64 about a second later, after the takedown,
			// shows that time was added.
			Assert.Equal("55", h.Shown("HudScreen/Timer"));
			NewPursuitFollowAI ai = Player.Find("PursuitCar").GetComponent<NewPursuitFollowAI>();
			h.Run("collide PursuitCar " + Harness.Hero + " 10", "collide PursuitCar " + Harness.Hero + " 10", "collide PursuitCar " + Harness.Hero + " 10", "wait 0.55");
			// Three hits and 0.55 s later the pursuit car must be standing within 3 units of some
			// waypoint.
			Assert.Contains(AllWayPoints.allWPStatic, w => (w.transform.position - ai.transform.position).magnitude < 3f);
			h.Run("wait 0.5");
			Assert.Equal("64", h.Shown("HudScreen/Timer"));
			Assert.Equal(2f, Player.Find("PursuitCar").GetComponent<PoliceCarController>().healthPursuitCar);
			h.Run("trigger PursuitCheckpoint " + Harness.Hero);
			Assert.Equal("x1", h.Shown("CheckpointPanel/Checkpoints"));
			List<VehicleWaypoint> targets = new List<VehicleWaypoint> { ai.target };
			for (int i = 0; i < 40; i++)
			{
				h.Run("wait 1");
				if (targets.Last() != ai.target) targets.Add(ai.target);
			}
			// At least four targets in a row, and none equal to either of the two before it, so
			// the car keeps moving on rather than going back and forth between two waypoints.
			Assert.True(targets.Count > 3);
			for (int i = 2; i < targets.Count; i++)
				Assert.True(targets[i] != targets[i - 1] && targets[i] != targets[i - 2]);
		}
	}
}
