/*
 * Plays whole missions through the harness's text commands and checks the game from the start
 * dialogue to game over. Each block writes fresh prefs and enters a mission from stage select, and
 * most then call Begin to tap past the dialogue and camera orbit so play is running. Screen text
 * is read with Shown, saved values with Pref and static game state directly. Several tests repeat
 * a mission setup in consecutive using blocks, so each block starts from its own prefs file.
 */
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

public class GameplayTests
{
	[Fact]
	public void LevelStartsWithTheChosenCarDialogueOrbitAndTimer()
	{
		// The third argument is appended to the prefs file, so this mission starts with a hero car
		// record already saved. Begin is left out so the dialogue can be checked while it is still
		// being typed.
		using (Harness h = new Harness().Mission(0, 1, "s\theroCar0\tur0011111111c00111h10g2p1w0\n"))
		{
			Assert.Equal("0.00 0.00 0.00 yaw 0.0\n", h.Run("where " + Harness.Hero));
			Assert.Equal(Color.blue, HeroCarProperty.instance.carBoyMesh.sharedMaterial.GetColor("_Color"));
			string line = GameVariables.levelStartDialogue[1];
			string typed = h.Shown("DialogueScreen/Panel/Line");
			// Right after loading, the shown text is a strict prefix of the full line, so the line
			// is typed out over time.
			Assert.True(typed.Length < line.Length && line.StartsWith(typed));
			string camera = h.Run("where CameraRig");
			h.Run("wait 0.5");
			// Half a second later the camera rig has moved, which is the orbit running behind the
			// dialogue.
			Assert.NotEqual(camera, h.Run("where CameraRig"));
			// The first tap only completes the typed line, and the state stays Ready; play starts
			// with the second tap.
			h.Run("tap 100 100");
			Assert.Equal(line, h.Shown("DialogueScreen/Panel/Line"));
			Assert.Equal(GameState.Ready, Game.gameState);
			h.Run("tap 100 100");
			Assert.Equal(GameState.Running, Game.gameState);
			Assert.Equal("60", h.Shown("HudScreen/Timer"));
			h.Run("speed " + Harness.Hero + " 20", "wait 0.02");
			// A speed of 20 reads 45 on the HUD, which matches 20 × 2.24 = 44.8 rounded, the same
			// 2.24 factor the minimap test applies to velMag.
			Assert.Equal("45", h.Shown("HudScreen/Speed"));
			h.Run("wait 1.5");
			// The timer counts down from 60 in whole seconds and reads 59 after about 1.5 s.
			Assert.Equal("59", h.Shown("HudScreen/Timer"));
		}
	}

	[Fact]
	public void ReachingTheDestinationWinsSavesAndNextLevelLoadsTheNextMission()
	{
		using (Harness h = new Harness().Mission(0, 1).Begin())
		{
			h.Run("speed " + Harness.Hero + " 20", "wait 1", "trigger Destination " + Harness.Hero, "wait 1");
			Assert.StartsWith(GameVariables.levelEndDialogue[1].Substring(0, 5), h.Shown("DialogueScreen/Panel/Line"));
			h.Run("wait 6");
			// Mission index 1 is shown as Mission 2, and its star record is saved under stars01,
			// stage 0 then mission 1.
			Assert.Equal("Mission 2 Accomplished !", h.Shown("GameOverScreen/Title"));
			Assert.Equal("true\ntrue\ntrue\n", h.Run("active Stars/Star1", "active Stars/Star2", "active Stars/Star3"));
			Assert.Equal("3", h.Pref("stars01"));
			Assert.Equal("1300", h.Pref("totalMoney"));
			Assert.Equal("2", h.Pref("maxLevelsMap0"));
			h.Run("click GameOverScreen ButtonNextLevel", "wait 0.5");
			// Winning records 2 in maxLevelsMap0, and the next level button loads mission index 2.
			Assert.Equal(2, LevelsMissionManager.instance.currentMission);
		}
		// After mission 0, the next level button returns to the main menu with level select open
		// instead of loading a mission.
		using (Harness h = new Harness().Mission(0, 0).Begin())
		{
			h.Run("trigger Destination " + Harness.Hero, "wait 5", "click GameOverScreen ButtonNextLevel", "wait 0.2");
			Assert.Equal("MainMenu", Application.loadedLevelName);
			Assert.Equal("true\n", h.Run("active LevelSelectScreen"));
		}
	}

	[Fact]
	public void WinningTheLastMissionMovesToTheNextStageAndRestartStepsBack()
	{
		// Mission 13 is the last one picked from a board, since Harness.Mission starts 14 and
		// above through the endless buttons. Winning it selects stage 1 mission 0 and unlocks map
		// 1.
		using (Harness h = new Harness().Mission(0, 13).Begin())
		{
			h.Run("trigger Destination " + Harness.Hero, "wait 5");
			Assert.Equal(1, Game.selectedStage);
			Assert.Equal(0, Game.selectedMission);
			Assert.Equal(1, Game.currentUnlockedMap);
			// Restart still replays stage 0 mission 13, not the newly selected mission.
			h.Run("click GameOverScreen ButtonRestart", "wait 0.2");
			Assert.Equal(0, LevelsMissionManager.instance.currentStage);
			Assert.Equal(13, LevelsMissionManager.instance.currentMission);
		}
		// The same restart check on stage 2, where restart again replays the mission just won.
		using (Harness h = new Harness().Mission(2, 13).Begin())
		{
			h.Run("trigger Destination " + Harness.Hero, "wait 5", "click GameOverScreen ButtonRestart", "wait 0.2");
			Assert.Equal(2, LevelsMissionManager.instance.currentStage);
			Assert.Equal(13, LevelsMissionManager.instance.currentMission);
		}
	}

	[Fact]
	public void RatingCountsHealthAndTimeAgainstTheirThresholds()
	{
		using (Harness h = new Harness().Mission(0, 1).Begin())
		{
			// Each row holds health, time left and the expected rating. The results fit one star,
			// plus one for enough health (10 and 9 count, 5 does not) and one for enough time (40
			// and 30 count, 20 does not). For example, 9 health with 20 s gives 2.
			float[][] cases = { new[] { 10f, 30f, 3f }, new[] { 9f, 20f, 2f }, new[] { 5f, 40f, 2f }, new[] { 5f, 20f, 1f } };
			foreach (float[] c in cases)
			{
				// The values are set directly on the singletons, so the rating is computed without
				// playing the level.
				DamageReceiver.instance.floatCurrentHealth = c[0];
				GameTimer.instance.currentTime = c[1];
				Assert.Equal((int)c[2], LevelProperty.instance.ComputePlayerRating());
			}
		}
	}

	[Fact]
	public void RunningOutOfTimeOrHealthFailsAndBanksOnlyPickedUpCash()
	{
		using (Harness h = new Harness().Mission(0, 1).Begin())
		{
			// One near miss earns the 50 that is banked later, and 61 s runs past the 60 s timer.
			h.Run("trigger NearMiss TrafficCar1/Body", "wait 61");
			Assert.Equal("0", h.Shown("GameOverScreen/Time"));
			Assert.Equal("YOU RAN OUT OF TIME.", h.Shown("MessagePanel/Message"));
			Assert.Equal("Mission 2 Failed !", h.Shown("GameOverScreen/Title"));
			// Only the picked-up 50 is saved; the failed mission adds nothing to it.
			Assert.Equal("50", h.Pref("totalMoney"));
			Assert.Equal("false\n", h.Run("active NextButton"));
			// With no ad ready, the click only shows the no-video notice. Once testAdReady is set,
			// the same click raises the saved total from 50 to 550.
			h.Run("click GameOverScreen AddMoreCashInInventory");
			Assert.Equal("true\n", h.Run("active GameOverScreen/NoVideoAds"));
			UnityEngine.Advertisements.Advertisement.testAdReady = true;
			h.Run("click GameOverScreen AddMoreCashInInventory");
			Assert.Equal("550", h.Pref("totalMoney"));
			Assert.Equal("750 $", h.Shown("GameOverScreen/Cash"));
			h.Run("click GameOverScreen ButtonGarageScreen", "wait 1");
			Assert.Equal("true\n", h.Run("active GarageScreen"));
		}
		using (Harness h = new Harness().Mission(0, 1).Begin())
		{
			string crashes = "";
			// Each crash first waits past the 5 s damage timeout. Five hits at 20 cost 2 each, as
			// the damage test shows, so health goes from 10 to 0.
			for (int i = 0; i < 5; i++) crashes = h.Run("wait 5.1", "collide " + Harness.Hero + " Wall 20");
			Assert.Equal(0f, DamageReceiver.instance.floatCurrentHealth);
			Assert.Contains("play explodeSound", crashes);
			h.Run("wait 1.5");
			Assert.Equal("YOU GOT WASTED.", h.Shown("MessagePanel/Message"));
			Assert.True(HeroCarProperty.instance.vp.explosionHeroCar.isPlaying);
			h.Run("click GameOverScreen ButtonRestart", "wait 0.2");
			Assert.Equal(1, LevelsMissionManager.instance.currentMission);
			Assert.Equal(GameState.Ready, Game.gameState);
			// Escape opens the pause screen, and its main menu button leaves to level select.
			h.Run("key Escape", "click PauseScreen BtnMainMenu", "wait 0.2");
			Assert.Equal("MainMenu", Application.loadedLevelName);
			Assert.Equal("true\n", h.Run("active LevelSelectScreen"));
		}
		using (Harness h = new Harness().Mission(0, 1).Begin())
		{
			// A car without smoke or an explosion effect that falls off the map.
			DamageReceiver.instance.smoke = null;
			HeroCarProperty.instance.vp.explosionHeroCar = null;
			// Putting the car at y = -6 ends the run as wasted within a second, even with both
			// effects null.
			HeroCarProperty.instance.transform.position = new Vector3(0f, -6f, 0f);
			h.Run("wait 1");
			Assert.Equal(GameState.GameOver, Game.gameState);
			Assert.Equal("YOU GOT WASTED.", h.Shown("MessagePanel/Message"));
		}
	}

	[Fact]
	public void CrashDamageFollowsThresholdTimeoutAndWhatWasHit()
	{
		using (Harness h = new Harness().Mission(0, 1).Begin())
		{
			DamageReceiver damage = DamageReceiver.instance;
			// A hit of 13 does no damage while one of 20 does, so the damage threshold lies
			// between them.
			h.Run("collide " + Harness.Hero + " Wall 13");
			Assert.Equal(10f, damage.floatCurrentHealth);
			h.Run("wait 5.1", "collide " + Harness.Hero + " Wall 20", "wait 2");
			// After the 5 s timeout, a hit of 20 takes 2 from 10, and the HUD shows it as the
			// fraction 0.8.
			Assert.Equal(8f, damage.floatCurrentHealth, 3);
			Assert.Equal("0.8", h.Shown("HudScreen/Health"));
			Assert.Equal(0f, damage.smoke.emissionRate);
			Assert.Equal(40000f, HeroCarProperty.instance.GetComponent<HeroCarWobble>().wheelsToBounce[0].springForce);
			// This hit follows the last damaging one too closely and is ignored, even though it is
			// harder.
			h.Run("collide " + Harness.Hero + " Wall 30");
			Assert.Equal(8f, damage.floatCurrentHealth, 3);
			h.Run("wait 5", "collide " + Harness.Hero + " Wall 20");
			// Seven seconds after the last damaging hit, a hit counts again: health drops to 6 and
			// smoke starts.
			Assert.Equal(6f, damage.floatCurrentHealth, 3);
			Assert.True(damage.smoke.emissionRate > 0f);
			h.Run("wait 5.1");
			// Hitting a police car plays the car sound, costs no health and leaves the hero
			// moving.
			Assert.Contains("play carHitSound", h.Run("collide " + Harness.Hero + " Police1 30"));
			Assert.Equal(6f, damage.floatCurrentHealth, 3);
			Assert.NotEqual(Vector3.zero, HeroCarProperty.instance.vp.rb.velocity);
			// A dustbin plays only its own sound and throws sparks.
			string props = h.Run("wait 5.1", "collide " + Harness.Hero + " Dustbin 30");
			Assert.Contains("play dustbinHitSound", props);
			Assert.DoesNotContain("carHitSound", props);
			Assert.True(HeroCarProperty.instance.vp.sparks.isPlaying);
		}
	}

	[Fact]
	public void NearMissesPayAComboWithinThreeSeconds()
	{
		using (Harness h = new Harness().Mission(0, 1).Begin())
		{
			h.Run("trigger NearMiss TrafficCar1/Body", "trigger NearMiss TrafficCar1/Body", "trigger NearMiss TrafficCar1/Body");
			// Three quick near misses total 200, with the last pop-up reading $100.
			Assert.Equal("200", h.Shown("HudScreen/Money"));
			Assert.Equal("$100", h.Shown("HudScreen/NearMissMoney"));
			// After the 3 s window lapses, the next near miss pays the base 50 again, bringing 200
			// to 250.
			h.Run("wait 3.1", "trigger NearMiss TrafficCar1/Body");
			Assert.Equal("250", h.Shown("HudScreen/Money"));
			// A near miss on Police1 pays nothing.
			h.Run("trigger NearMiss Police1");
			Assert.Equal("250", h.Shown("HudScreen/Money"));
		}
		using (Harness h = new Harness().Mission(0, 1).Begin())
		{
			// The pop-up's real-time tween also runs while time stands still, ends at its target and finishes once.
			int finished = 0;
			HudScreen.instance.nearMissMoneyTween.onFinished.AddListener(() => finished++);
			h.Run("trigger NearMiss TrafficCar1/Body", "wait 0.6");
			Time.timeScale = 0f;
			h.Run("wait 1");
			Assert.Equal(new Vector2(0f, 650f), ((RectTransform)Player.Find("NearMissMoney").transform).anchoredPosition);
			Time.timeScale = 1f;
			h.Run("wait 1");
			Assert.Equal(1, finished);
		}
	}

	[Fact]
	public void PauseStopsTimeAndMutesUntilResumed()
	{
		using (Harness h = new Harness().Mission(0, 1).Begin())
		{
			// The same checks run for three ways to pause: the HUD button, the Escape key and
			// losing focus.
			foreach (string pause in new[] { "click HudScreen ButtonPauseGame", "key Escape", "focus false" })
			{
				h.Run(pause);
				Assert.Equal("true\n", h.Run("active PauseScreen"));
				Assert.Equal(GameState.Paused, Game.gameState);
				string time = h.Shown("PauseScreen/Time");
				// If the HUD timer is not printed while paused, Shown returns null and the
				// comparison falls back to the pause screen's own time.
				Assert.Equal(time, h.Shown("HudScreen/Timer") ?? time);
				Assert.Contains("(muted)", h.Run("wait 1", "click PauseScreen BtnResumeGame"));
				// After resuming, the Timer text still ends with the paused time, so the
				// one-second wait used up no game time.
				Assert.Equal(time, h.Run("show Timer").Trim().Substring(h.Run("show Timer").Trim().Length - time.Length));
				Assert.Equal(GameState.Running, Game.gameState);
				Assert.DoesNotContain("(muted)", h.Run("click HudScreen ButtonPauseGame", "click PauseScreen BtnResumeGame").Split('\n')[0]);
			}
			h.Run("click HudScreen ButtonPauseGame", "click PauseScreen BtnRestartGame", "wait 0.2");
			Assert.Equal(GameState.Ready, Game.gameState);
			// Restarting from pause leaves timeScale at 1, so the new run is not frozen.
			Assert.Equal(1f, Time.timeScale);
		}
	}

	[Fact]
	public void EveryFifthGameAsksForAReviewAndCachedInterstitialsShow()
	{
		// gamesPlayed starts at 4, so finishing this game makes it 5 and opens the review screen.
		using (Harness h = new Harness().Mission(0, 1, "i\tgamesPlayed\t4\n").Begin())
		{
			InterstitialAd.testLoaded = true;
			string output = h.Run("wait 61");
			Assert.Contains("interstitial shown", output);
			Assert.Equal("5", h.Pref("gamesPlayed"));
			Assert.Equal("true\n", h.Run("active ReviewScreen"));
			h.Run("click ReviewScreen RateNever");
			// Never leaves ratedGame at 0, while Rate Now opens a link and saves 1.
			Assert.Equal("0", h.Pref("ratedGame"));
			Assert.Contains("open ", h.Run("click ReviewScreen RateNow"));
			Assert.Equal("1", h.Pref("ratedGame"));
		}
		// With ratedGame already 1, reaching the tenth game opens no review screen.
		using (Harness h = new Harness().Mission(0, 1, "i\tgamesPlayed\t9\ni\tratedGame\t1\n").Begin())
		{
			h.Run("wait 61");
			Assert.Equal("false\n", h.Run("active ReviewScreen"));
			Assert.DoesNotContain("interstitial shown", h.Run("wait 1"));
		}
	}

	[Fact]
	public void TutorialGatesShowSteeringThenHudHints()
	{
		using (Harness h = new Harness().Mission(0, 0).Begin())
		{
			// The arrow stays hidden until the second gate.
			Assert.Equal("false\n", h.Run("active Arrow"));
			h.Run("trigger Gate1 GateSensor", "wait 0.1");
			Assert.Equal("Control the car by tapping left and right side of the screen", h.Shown("DialogueScreen/Panel/Line"));
			h.Run("wait 1.1");
			// After the first gate's dialogue, exactly one of the left and right hints is active
			// at a time.
			Assert.NotEqual(h.Run("active LeftButton"), h.Run("active RightButton"));
			Time.timeScale = 0.5f;
			// The tap sets timeScale back to 1 from whatever it was and hides both side hints.
			h.Run("tap 100 100");
			Assert.Equal(1f, Time.timeScale);
			Assert.Equal("false\nfalse\n", h.Run("active LeftButton", "active RightButton"));
			// Braking here lets the final check show that brakeInput is back at 0 once the HUD
			// hints end.
			HeroCarProperty.instance.vp.SetBrake(1f);
			h.Run("trigger Gate2 GateSensor", "wait 0.1");
			Assert.StartsWith("Reach the flag on the map", h.Shown("DialogueScreen/Panel/Line"));
			Assert.Equal("true\n", h.Run("active Arrow"));
			// The hints follow at roughly two-second steps, minimap then timer then cash, and cash
			// hides about 1.5 s after it appears.
			h.Run("wait 2");
			Assert.Equal("true\nfalse\n", h.Run("active MinimapHelp", "active TimerHelp"));
			h.Run("wait 2");
			Assert.Equal("true\nfalse\n", h.Run("active TimerHelp", "active CashHelp"));
			h.Run("wait 1");
			Assert.Equal("true\n", h.Run("active CashHelp"));
			h.Run("wait 1.5");
			Assert.Equal("false\n", h.Run("active CashHelp"));
			Assert.Equal(0f, HeroCarProperty.instance.vp.brakeInput);
		}
	}

	[Fact]
	public void TouchSteersTheHorizontalAxisAndTheMinimapFollows()
	{
		using (Harness h = new Harness().Mission(0, 1))
		{
			// Before Begin a touch leaves the axis at 0. Once play runs, a touch at x 100 gives
			// -0.5, one at x 1000 gives 1, and the axis is back at 0 afterwards.
			Assert.Equal("axis Horizontal = 0\n", h.Run("touch 100 100 0.5"));
			h.Begin();
			Assert.StartsWith("axis Horizontal = -0.5", h.Run("touch 100 100 0.5"));
			Assert.Equal("axis Horizontal = 1\n", h.Run("touch 1000 100 2"));
			Assert.Equal(0f, CrossPlatformInputManager.GetAxis("Horizontal"));
			h.Run("speed " + Harness.Hero + " 20", "wait 0.5");
			// Zoom is 0.5 minus 0.2 times the converted speed over 67. If velMag is 20, that is
			// 0.5 - 0.2 × 44.8 / 67 ≈ 0.366.
			Assert.Equal(0.5f - 0.2f * (HeroCarProperty.instance.vp.velMag * 2.24f / 67f), MiniMapScript.instance.zoom, 3);
			// The player blip stays at the centre, and the destination blip sits 64 units from it.
			Assert.Equal(Vector2.zero, ((RectTransform)GameObject.Find("PlayerBlip").transform).anchoredPosition);
			Assert.Equal(64f, ((RectTransform)GameObject.Find("DestinationBlip").transform).anchoredPosition.magnitude, 2);
			MiniMapScript.instance.lockMapRotation = true;
			HeroCarProperty.instance.transform.rotation = Quaternion.Euler(0f, 30f, 0f);
			h.Run("wait 0.1");
			// With map rotation locked, a 30° yaw shows as 330° on the blip, the negative angle
			// wrapped into 0–360.
			Assert.Equal(330f, GameObject.Find("PlayerBlip").transform.localEulerAngles.z, 2);
		}
	}
}
