// Scene builders of the game side: Gameplay (index 2) and Stage1..Stage3 (3..5), with the hero-car
// prefabs that CarSettingsScript loads. Placeholder data stands where the art and level data were.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Builder;

public partial class Player
{
	/// <summary>
	/// Registers one factory for each name in carSequence under Car_prefabs/&lt;name&gt;; the
	/// lambda builds a hero car only when it is invoked.
	/// </summary>
	static void RegisterGameplayPrefabs()
	{
		foreach (string car in GameVariables.carSequence)
		{
			string name = car;
			Engine.RegisterPrefab("Car_prefabs/" + name, () => HeroCar(name));
		}
	}

	static ParticleSystem Particles(string name, Transform parent)
	{
		ParticleSystem p = Obj(name, parent).Add<ParticleSystem>();
		p.emissionRate = 10f;
		return p;
	}

	/// <summary>Rolling resistance that the vehicle plug-in applies: 20 m/s drops below 15 within 1.5 s.</summary>
	const float RollingDrag = 0.2f;
	/// <summary>The layer of the buildings that hide the hero from the police.</summary>
	const int BuildingLayer = 8;

	/// <summary>The hero car: vehicle, rigidbody, damage, near-miss box, rotation sensor and the colliders tagged Player.</summary>
	static GameObject HeroCar(string name)
	{
		GameObject car = Obj(name, null, "HeroCar");
		car.Add<BoxCollider>();
		Rigidbody rb = car.Add<Rigidbody>();
		rb.mass = 1000f;
		rb.drag = RollingDrag;
		VehicleParent vp = car.Add<VehicleParent>();
		// The vehicle is handed the same Rigidbody that carries the mass and RollingDrag.
		vp.rb = rb;
		MeshRenderer body = Mesh("Car_Body", car.transform);
		// The wheel order is Wheel_FL, Wheel_FR, Wheel_RR, Wheel_RL. vp.wheels keeps it, and the
		// suspensions below follow it too, so index i names the same wheel in both arrays.
		vp.wheels = new[] { "Wheel_FL", "Wheel_FR", "Wheel_RR", "Wheel_RL" }.Select(w =>
		{
			Wheel wheel = Obj(w, car.transform).Add<Wheel>();
			Mesh("Mesh", Obj("Rim", wheel.transform).transform);
			return wheel;
		}).ToArray();
		vp.explosionHeroCar = Particles("Explosion", car.transform);
		vp.sparks = Particles("Sparks", car.transform);
		vp.sparks1 = Particles("Sparks1", car.transform);
		HeroCarWobble wobble = car.Add<HeroCarWobble>();
		wobble.bounceFactor = new[] { 10000f, 20000f, 30000f, 40000f, 50000f };
		// One Suspension is added on each wheel's own object, in the order of vp.wheels.
		wobble.wheelsToBounce = vp.wheels.Select(w => w.gameObject.Add<Suspension>()).ToArray();
		DamageReceiver damage = car.Add<DamageReceiver>();
		damage.smoke = Particles("Smoke", car.transform);
		damage.carBodyMesh = body;
		car.Add<HeroCarProperty>().carBoyMesh = body;
		car.Add<HeroCarSpawn>();
		// The root is tagged HeroCar, so a test for the Player tag matches these three child
		// colliders and not the root.
		foreach (string c in new[] { "frontcollider", "midcollider", "rearcollider" }) Obj(c, car.transform, "Player").Add<BoxCollider>();
		GameObject sensor = Obj("RotationSensor", car.transform);
		sensor.Add<BoxCollider>().isTrigger = true;
		sensor.Add<HeroCarRotationHandler>();
		GameObject nearMiss = Obj("NearMiss", car.transform);
		nearMiss.Add<BoxCollider>().isTrigger = true;
		// The bonus effect starts inactive under NearMiss and is reached through
		// NearMissScript.nearHitMiss.
		nearMiss.Add<NearMissScript>().nearHitMiss = Obj("BonusEffect", nearMiss.transform, null, false).Add<NearMissUIScript>();
		// The GateTrigger tag is the same one that the tutorial gates in BuildGameplay carry.
		Obj("GateSensor", car.transform, "GateTrigger").Add<BoxCollider>().isTrigger = true;
		Obj("FrontDetection", car.transform).At(0f, 0f, 3f).Add<BoxCollider>().isTrigger = true;
		return car;
	}

	/// <summary>
	/// Moves g up 600 units from (x, y), after a 0.2 s delay, over 0.5 s; for example, (200, -300)
	/// goes to (200, 300). A new onFinished event lets listeners be added at once, and enabled
	/// false leaves the tween idle until it is enabled.
	/// </summary>
	static UITweenPosition Tween(GameObject g, float x, float y, bool enabled)
	{
		UITweenPosition t = g.Add<UITweenPosition>();
		t.curve = new AnimationCurve();
		t.fromPosition = new Vector3(x, y, 0f);
		t.toPosition = new Vector3(x, y + 600f, 0f);
		t.startDelay = 0.2f;
		t.duration = 0.5f;
		t.onFinished = new UnityEngine.Events.UnityEvent();
		t.enabled = enabled;
		return t;
	}

	static void BuildGameplay()
	{
		// These names match the scenes registered as Stage1..Stage3 in RegisterScenes.
		LevelsMissionManager levels = Obj("LevelsMissionManager").Add<LevelsMissionManager>();
		levels.stages = new[] { "Stage1", "Stage2", "Stage3" };
		levels.gameObject.Add<StagesLoader>();
		Obj("GameManager").Add<GameManager>();
		Obj("ScoreVelrinorManager").Add<ScoreVelrinorManager>();

		GameObject rig = Obj("CameraRig");
		GameplayCameraAnimation camAnim = rig.Add<GameplayCameraAnimation>();
		// CameraControl is added disabled, so of these two scripts, GameplayCameraAnimation is the
		// only one acting on the rig until CameraControl is enabled.
		rig.Add<CameraControl>().enabled = false;
		GameObject cam = Obj("MainCamera", rig.transform, "MainCamera");
		cam.Add<Camera>();
		camAnim.cam = cam.transform;
		camAnim.canMove = true;
		camAnim.speed = 20f;

		GameObject canvas = Ui("Canvas", null);
		ScreenHandlerGameplay screens = canvas.Add<ScreenHandlerGameplay>();
		HudScreen hud = Ui("HudScreen", canvas.transform).Add<HudScreen>();
		screens.hudScreen = hud.gameObject;
		// The timer is a root object of its own, but it writes into a label inside the HUD.
		Obj("GameTimer").Add<GameTimer>().timerText = Label("Timer", hud.transform);
		hud.speedLabel = Label("Speed", hud.transform, "0");
		hud.moneyLabel = Label("Money", hud.transform, "0");
		// The checkpoint label is active but sits under an inactive panel, so it stays hidden
		// until the panel is activated.
		hud.checkpointLabel = Label("Checkpoints", Ui("CheckpointPanel", hud.transform, false).transform);
		hud.arrowRect = (RectTransform)Ui("Arrow", hud.transform).transform;
		hud.arrowRect.gameObject.Add<UITweenRotation>();
		hud.healthSlider = Bar("Health", hud.transform);
		hud.healthSlider.gameObject.Add<CanvasGroup>();
		hud.dropMadeText = Ui("DropMade", hud.transform).Add<Animation>();
		hud.outOfTimeText = Ui("OutOfTime", hud.transform).Add<Animation>();
		hud.hudRivet = Ui("Rivet", hud.transform);
		hud.animatedMoneyLabel = Label("AnimatedMoney", hud.transform, "", false);
		// The tween is enabled, but playOnStart is cleared; it runs from (0, 100) to (0, 700) on a
		// label that starts inactive.
		hud.animatedMoneyTween = Tween(hud.animatedMoneyLabel.gameObject, 0f, 100f, true);
		hud.animatedMoneyTween.playOnStart = false;
		hud.nearMissMoneyLabel = Label("NearMissMoney", hud.transform, "", false);
		// Same set-up as the money tween, but from (0, 50) to (0, 650).
		hud.nearMissMoneyTween = Tween(hud.nearMissMoneyLabel.gameObject, 0f, 50f, true);
		hud.nearMissMoneyTween.playOnStart = false;
		GameObject controls = Ui("ControlButtons", hud.transform);
		controls.Add<UIFaderScript>();
		hud.leftButton = Btn("LeftButton", controls.transform).gameObject;
		hud.rightButton = Btn("RightButton", controls.transform).gameObject;
		hud.minimapHelp = Ui("MinimapHelp", hud.transform, false);
		hud.cashHelp = Ui("CashHelp", hud.transform, false);
		hud.timerHelp = Ui("TimerHelp", hud.transform, false);

		GameObject mapHolder = Ui("MiniMapHolder", hud.transform);
		MiniMapScript map = Ui("MiniMap", mapHolder.transform).Add<MiniMapScript>();
		map.miniMap1 = Ui("Map1", map.transform, false);
		map.miniMap2 = Ui("Map2", map.transform, false);
		GameObject blips = Ui("Blips", mapHolder.transform);
		// The destination blip is not kept in a field; only the player blip is handed to the HUD.
		Ui("DestinationBlip", blips.transform).Add<Blip>();
		hud.playerBlip = Ui("PlayerBlip", blips.transform).Add<Blip>();

		PauseScreen pause = Ui("PauseScreen", canvas.transform, false).Add<PauseScreen>();
		screens.pauseScreen = pause.gameObject;
		pause.missionText = Label("Mission", pause.transform);
		pause.timeValue = Label("Time", pause.transform);
		pause.moneyValue = Label("Money", pause.transform);
		pause.healthSliderValue = Bar("Health", pause.transform);

		GameObject over = Ui("GameOverScreen", canvas.transform, false);
		screens.gameOverScreen = over;
		StarsComponentHandler stars = Ui("Stars", over.transform).Add<StarsComponentHandler>();
		stars.stars = Enumerable.Range(1, 3).Select(i => Ui("Star" + i, stars.transform)).ToArray();
		GameoverScreen g = over.Add<GameoverScreen>();
		g.starHolder = stars;
		g.healthValue = Bar("Health", over.transform);
		g.levelTimeText = Label("Time", over.transform);
		g.cashEarnedText = Label("Cash", over.transform);
		g.gameOverText = Label("Title", over.transform);
		g.messageText = Label("Message", Ui("MessagePanel", over.transform, false).transform);
		// The three buttons share the row y = -300, at x = 200, 0 and -200. Each tween would raise
		// its button to y = 300, and all three tweens start disabled.
		g.nextButton = Tween(Btn("NextButton", over.transform).gameObject, 200f, -300f, false);
		g.mainMenuButton = Tween(Btn("MainMenuButton", over.transform).gameObject, 0f, -300f, false);
		g.restartButton = Tween(Btn("RestartButton", over.transform).gameObject, -200f, -300f, false);
		g.buttonAddMoney = Btn("AddMoney", over.transform).gameObject;
		g.getMoreCashPanel = Frame("GetMoreCash", over.transform);
		g.noVideoAdsPopUp = Frame("NoVideoAds", over.transform);

		// Unlike the other frames, the loading screen is built active and shows from the first
		// frame.
		screens.loadingScreen = Frame("LoadingScreen", canvas.transform, true).gameObject;
		screens.quitScreen = Ui("QuitScreen", canvas.transform, false);
		screens.quitScreen.Add<GameQuitScreen>();
		screens.reviewGameScreen = Ui("ReviewScreen", canvas.transform, false);
		screens.reviewGameScreen.Add<RateGameHotfoot>();
		// mainMenu false builds the game-over variant, which also gets LBGameOverScreen.
		screens.leaderBoardSCreen = BuildLeaderboardScreen(canvas.transform, false);

		DialogueScreen dialogue = Ui("DialogueScreen", canvas.transform).Add<DialogueScreen>();
		screens.dialogScreen = dialogue.gameObject;
		GameObject panel = Ui("Panel", dialogue.transform);
		// The panel tween runs from (0, -250) to (0, 350) and starts disabled.
		dialogue.panelTweenScript = Tween(panel, 0f, -250f, false);
		dialogue.typeWriterDialogue = Label("Line", panel.transform).gameObject.Add<UITypewriterEffect>();
		dialogue.characterJohn = Ui("John", panel.transform);
		dialogue.characterLana = Ui("Lana", panel.transform);
		dialogue.characterBoss = Ui("Boss", panel.transform);
		dialogue.characterMystery = Ui("Mystery", panel.transform);

		Obj("TouchControl").Add<TouchControlScript>();
		// The gates are built only when selectedStage and selectedMission are both 0 at the moment
		// the scene is built; BuildStage sets tutorialLevel on the same pair of zeros.
		if (Game.selectedStage == 0 && Game.selectedMission == 0)
		{
			GameTutorial tutorial = Obj("GameTutorial").Add<GameTutorial>();
			for (int i = 1; i <= 2; i++)
			{
				// Gates i = 1 and 2 stand at z = 40 and 80. They are tagged GateTrigger like the
				// hero's GateSensor and are children of the tutorial object.
				GameObject gate = Obj("Gate" + i, tutorial.transform, "GateTrigger").At(0f, 0f, 40f * i);
				gate.Add<BoxCollider>().isTrigger = true;
				gate.Add<TutorialProperty>();
			}
		}
		Obj("CarSettings").Add<CarSettingsScript>();
	}

	/// <summary>A stage: the level data for the chosen mission, start marker, destination, ground, a wall, props, a building,
	/// the waypoint network and the cars of the mission.</summary>
	static void BuildStage(int stage)
	{
		// The mission is read once and drives both tutorialLevel and the mission-14 extras.
		int mission = Game.selectedMission;
		// The hero car must already exist, because HeroCarProperty.instance is dereferenced before
		// anything else is built.
		Transform hero = HeroCarProperty.instance.transform;
		LevelProperty level = Obj("Level").Add<LevelProperty>();
		level.money = new[] { 300, 200, 100, 50 };
		level.levelTime = 60f;
		level.timeThreeStar = 35f;
		// This tests the stage argument, which is zero-based, while BuildGameplay tests
		// Game.selectedStage.
		level.tutorialLevel = stage == 0 && mission == 0;
		level.carStartPosition = Obj("StartMarker", level.transform).transform;
		Obj("Ground", level.transform, "Ground").Add<BoxCollider>();
		Obj("Wall", level.transform).At(20f, 0f, 50f).Add<BoxCollider>();
		Obj("Dustbin", level.transform, "Props").At(-10f, 0f, 30f).Add<BoxCollider>();

		VehicleWaypoint[] wp = new VehicleWaypoint[12];
		GameObject network = Obj("Waypoints");
		// Twelve waypoints form 3 rows of 4. Column i % 4 gives x = -75, -25, 25, 75, and row i /
		// 4 gives z = 50, 150, 250; for example, wp[6] is column 2, row 1, at (25, 0, 150).
		for (int i = 0; i < 12; i++) wp[i] = Obj("WP" + i, network.transform).At(-75f + 50f * (i % 4), 0f, 50f + 100f * (i / 4)).Add<VehicleWaypoint>();
		for (int i = 0; i < 12; i++)
		{
			// Neighbours are left, right, the row below and the row above. -1 marks a missing
			// side, and the filter drops anything outside 0..11; for i = 4, left is -1, so the set
			// is wp[5], wp[0], wp[8].
			wp[i].surroundingPoints = new[] { i % 4 > 0 ? i - 1 : -1, i % 4 < 3 ? i + 1 : -1, i - 4, i + 4 }
				.Where(n => n >= 0 && n < 12).Select(n => wp[n]).ToArray();
			// nextPoint follows index order and wraps from 11 to 0, so from wp[3] at x = 75 it
			// jumps to wp[4] at x = -75 on the next row.
			wp[i].nextPoint = wp[(i + 1) % 12];
		}
		network.Add<AllWayPoints>();

		// Stage index 1 is the Stage2 scene: a pursuit with no fixed destination. The other stages
		// get a destination, a building and two police cars instead.
		if (stage == 1)
		{
			PoliceCarController pursuit = PoliceCar("PursuitCar", "PursuitCar", 0f, 30f);
			pursuit.pursuitCar = true;
			pursuit.maxSpeed = 12f;
			pursuit.healthPursuitCar = 3f;
			pursuit.explosionPursuitCar = Particles("Explosion", pursuit.transform);
			GameObject bar = Ui("HealthCanvas", pursuit.transform);
			// The health canvas rides on the pursuit car, and its rotation script is given the
			// canvas's own transform.
			bar.Add<PursuitHealthBarRotation>().canvasRect = bar.transform;
			pursuit.healthSlider = Bar("Health", bar.transform);
			// Bar's default range is 0..1, so a value of 1 starts the bar full.
			pursuit.healthSlider.value = 1f;
			NewPursuitFollowAI ai = pursuit.gameObject.Add<NewPursuitFollowAI>();
			ai.target = wp[1];
			// One path set is built for each of the indices 5 and 9; each holds that single
			// waypoint and is parented under the network.
			ai.targetsWayPointPath = new[] { 5, 9 }.Select(i =>
			{
				pursuitSetOfWayPoints set = Obj("PursuitPath" + i, network.transform).Add<pursuitSetOfWayPoints>();
				set.pointOptions = new[] { wp[i] };
				return set;
			}).ToArray();
			if (mission == 14)
			{
				GameObject checkpoint = Obj("PursuitCheckpoint");
				checkpoint.Add<BoxCollider>().isTrigger = true;
				pursuit.ckPtTriggerPursuit = checkpoint.Add<CheckpointTrigger>();
			}
			// The destination is the moving pursuit car itself, not a fixed point.
			level.destinationTarget = pursuit.transform;
		}
		else
		{
			GameObject destination = Obj("Destination", level.transform, "Destination").At(0f, 0f, 300f);
			destination.Add<BoxCollider>().isTrigger = true;
			destination.Add<CheckpointTrigger>();
			level.destinationTarget = destination.transform;
			// The building is centred at (-12.5, 0, -2.5) and scaled 15 by 10 by 55; it is the one
			// object put on BuildingLayer here.
			GameObject building = Obj("Building", level.transform).At(-12.5f, 0f, -2.5f);
			building.layer = BuildingLayer;
			building.transform.localScale = new Vector3(15f, 10f, 55f);
			building.Add<BoxCollider>();
			for (int i = 1; i <= 2; i++)
			{
				// i = 1 gives x = -30, z = -40, and i = 2 gives x = 30, z = -80, so both cars
				// start behind the start marker at the level origin.
				PoliceCarController police = PoliceCar("Police" + i, "Police", 30f * (2 * i - 3), -40f * i);
				NewChaseFollowAI chase = police.gameObject.Add<NewChaseFollowAI>();
				chase.target = hero;
				// 1 << BuildingLayer is 256, a mask that selects only BuildingLayer, the layer of
				// the building above.
				chase.viewBlockMask = new LayerMask { value = 1 << BuildingLayer };
				police.gameObject.Add<NewDamageReceiverPolice>();
				LightBlink lights = police.gameObject.Add<LightBlink>();
				lights.redLight = Obj("RedLight", police.transform);
				lights.blueLight = Obj("BlueLight", police.transform);
				lights.sirenSound = Sound("Siren", police.transform, "sound");
				// Sound with music false leaves loop off, so looping is switched on here
				// afterwards.
				lights.sirenSound.loop = true;
			}
			if (mission == 14)
				for (int i = 1; i <= 3; i++)
				{
					// Drops i = 1..3 stand at x = 0, 50 and 100 on z = 120, as root objects.
					GameObject drop = Obj("Drop" + i).At(-50f + 50f * i, 0f, 120f);
					drop.Add<BoxCollider>().isTrigger = true;
					drop.Add<CheckpointTrigger>();
				}
		}

		FakeCarControlScriptVelocityBased traffic = Obj("TrafficCar1").At(10f, 0f, 60f).Add<FakeCarControlScriptVelocityBased>();
		// The traffic car gets the same RollingDrag as the hero car.
		traffic.gameObject.Add<Rigidbody>().drag = RollingDrag;
		traffic.gameObject.Add<BoxCollider>();
		traffic.carBody = Obj("Body", traffic.transform, "CarBody").transform;
		traffic.carBody.gameObject.Add<BoxCollider>();
		traffic.wheel = new[] { Obj("Wheel", traffic.transform) };
		Obj("Quad", traffic.transform);
		GameObject front = Obj("FrontTrigger", traffic.transform).At(0f, 0f, 3f);
		front.Add<BoxCollider>().isTrigger = true;
		front.Add<AIFrontTrigger>();
		FollowWaypoint follow = traffic.gameObject.Add<FollowWaypoint>();
		// It starts with wp[5], the point at (-25, 0, 150), as its target.
		follow.currentTargetPoint = wp[5];
		follow.wheels = new[] { traffic.wheel[0].transform };
		TrafficTriggerController trafficTrigger = Obj("TrafficTrigger").At(0f, 0f, 20f).Add<TrafficTriggerController>();
		// The trigger at z = 20 holds this traffic car as its single entry.
		trafficTrigger.trafficCars = new[] { traffic };

		GameObject aiCar = Obj("AICar", null, "Car").At(-50f, 0f, 100f);
		aiCar.Add<VehicleParent>().rb = aiCar.Add<Rigidbody>();
		aiCar.Add<FollowAI>();
		aiCar.Add<BasicInput>();
		aiCar.Add<DamageReceiverPolice>();
		GameObject detection = Obj("CarDetection", aiCar.transform);
		detection.Add<OtherCarDetection>();
		detection.GetComponent<BoxCollider>().isTrigger = true;
		GameObject aiSensor = Obj("RotationHandler", aiCar.transform);
		aiSensor.Add<BoxCollider>().isTrigger = true;
		aiSensor.Add<PoliceCarRotationHandler>();
		// The CarStop trigger stands 10 units ahead of the AI car on z (110 against 100).
		Obj("CarStop", null, "CarStop").At(-50f, 0f, 110f).Add<BoxCollider>().isTrigger = true;

		RotationScript cityCar = Obj("CityCar", null, "Car").At(60f, 0f, 100f).Add<RotationScript>();
		cityCar.carBody = Obj("Body", cityCar.transform).transform;
		Obj("FollowCamera").Add<SmoothFollowCam>().target = hero;
	}

	/// <summary>A car of PoliceCarController with its rigidbody, colliders and rotation sensor.</summary>
	static PoliceCarController PoliceCar(string name, string tag, float x, float z)
	{
		// A root object with the given tag, placed at (x, 0, z) with zero yaw, so it faces along
		// z.
		GameObject car = Obj(name, null, tag).At(x, 0f, z);
		car.Add<Rigidbody>();
		car.Add<BoxCollider>();
		PoliceCarController c = car.Add<PoliceCarController>();
		c.carBody = Obj("Body", car.transform).transform;
		c.wheel = new[] { Obj("Wheel", car.transform) };
		Obj("frontCollider", car.transform).Add<BoxCollider>();
		GameObject sensor = Obj("RotationHandler", car.transform);
		sensor.Add<BoxCollider>().isTrigger = true;
		sensor.Add<NewPoliceCarRotationHandler>();
		return c;
	}
}
