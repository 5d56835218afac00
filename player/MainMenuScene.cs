// Scene builders of the menu side: MainMenu (index 0) and Garage (index 1), with the car prefabs
// that the menu and the garage load. Placeholder data stands where the art and settings were.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Builder;

public partial class Player
{
	/// <summary>
	/// Registers the menu, garage and gameplay builders, then Stage1..Stage3. The stage builders
	/// get the zero-based stage, so Stage2 builds stage 1.
	/// </summary>
	static void RegisterScenes()
	{
		Engine.RegisterScene("MainMenu", BuildMainMenu);
		Engine.RegisterScene("Garage", BuildGarage);
		Engine.RegisterScene("Gameplay", BuildGameplay);
		for (int stage = 0; stage < 3; stage++)
		{
			// The copy matters: a for-loop variable is one variable for all iterations, so lambdas
			// that captured stage directly would all see 3 once the loop ends.
			int s = stage;
			Engine.RegisterScene("Stage" + (s + 1), () => BuildStage(s));
		}
		for (int i = 0; i < GameVariables.carSequence.Length; i++)
		{
			string car = GameVariables.carSequence[i];
			// Each prefab path is Garage Cars/N<name>, and the built object carries the same N
			// name; BuildMainMenu and BuildGarage load these paths in carSequence order.
			Engine.RegisterPrefab("Garage Cars/N" + car, () => GarageCar("N" + car));
		}
		RegisterGameplayPrefabs();
	}

	/// <summary>
	/// Five paints, matching the five paint slots and the five paint lock flags. The array is
	/// cloned wherever it is handed out, so no holder shares it.
	/// </summary>
	static readonly Color[] paints = { Color.red, Color.blue, Color.yellow, Color.white, Color.magenta };

	/// <summary>A car model with its body and four wheels, each with its own material.</summary>
	static GameObject GarageCar(string name)
	{
		GameObject car = Obj(name);
		Mesh("Car_Body", car.transform);
		foreach (string w in new[] { "Wheel_FL", "Wheel_FR", "Wheel_RR", "Wheel_RL" }) Mesh(w, car.transform);
		return car;
	}

	static void BuildMainMenu()
	{
		// The canvas wakes first: its handler loads the saved settings that AudioManager.Awake reads.
		GameObject canvas = Ui("Canvas", null);
		ScreenHandlerMainMenu screens = canvas.Add<ScreenHandlerMainMenu>();
		GameObject audio = Obj("AudioManager");
		AudioManager am = audio.Add<AudioManager>();
		// Every public AudioSource field of AudioManager gets a child source named after the
		// field. mainMenuMusic is tagged music, plays on awake, loops and starts inactive.
		// gameplayMusic is tagged music and starts inactive, with neither play on awake nor loop.
		// missionSuccessful is tagged music but starts active. Any other field is tagged sound and
		// starts active.
		foreach (System.Reflection.FieldInfo f in typeof(AudioManager).GetFields().Where(f => f.FieldType == typeof(AudioSource)))
		{
			bool music = f.Name == "gameplayMusic" || f.Name == "mainMenuMusic";
			f.SetValue(am, Sound(f.Name, audio.transform, music || f.Name == "missionSuccessful" ? "music" : "sound", f.Name == "mainMenuMusic", !music));
		}

		VelriNorCarSettings settings = Obj("VelriNorCarSettings").Add<VelriNorCarSettings>();
		// Entries are stored at carSequenceIndex[p] - 1, so carSequenceIndex must hold 1..n once
		// each; a repeated value would overwrite one entry and leave another null.
		settings.velriNorCars = new VelriNorCarSettings.VelriNorCarSetting[GameVariables.carSequence.Length];
		for (int p = 0; p < GameVariables.carSequence.Length; p++)
		{
			// Position p sets the prices. p = 0 gets 0 stars and 0 money, p = 4 gets starToUnlock
			// 12 and moneyToPurchase 8000, and from p = 12 on starToUnlock is -1. Colours and
			// shine are separate clones per car. The five paint flags and seven wheel flags all
			// start false, sized like the garage screen's lock slots.
			settings.velriNorCars[GameVariables.carSequenceIndex[p] - 1] = new VelriNorCarSettings.VelriNorCarSetting
			{
				carName = GameVariables.carSequence[p], starToUnlock = p >= 12 ? -1 : 3 * p, moneyToPurchase = 2000 * p,
				startGearRatio = 2f, currentGearRatio = 2f, maxGearRatio = 1f, carColors = (Color[])paints.Clone(), carShine = (Color[])paints.Clone(),
				carColorLockedStatus = new bool[5], starthealth = 10f, currentHealth = 10f, maxhealth = 30f, alloyWheelLockedStatus = new bool[7]
			};
		}

		Obj("VelrinorBoard").Add<VelrinorBoard>();
		Obj("GarageCarProperty").Add<GarageCarProperty>();
		// Prefabs load from the Garage Cars paths registered in RegisterScenes, in carSequence
		// order.
		Obj("GamePrefabs").Add<GamePrefabs>().prefabs = GameVariables.carSequence.Select(c => (GameObject)Resources.Load("Garage Cars/N" + c)).ToArray();

		GameObject cam = Obj("MainCamera", null, "MainCamera").At(0f, 10f, -40f);
		cam.Add<Camera>();
		cam.Add<CameraAnimate>();
		cam.Add<RaycastScript>();

		StuffHolder stuff = Obj("StuffHolder").Add<StuffHolder>();
		stuff.mainMenuObjects = Obj("MainMenuObjects");
		stuff.carPosition = Obj("CarPosition", stuff.mainMenuObjects.transform).At(0f, 0f, -10f).transform;
		stuff.houses = Obj("Houses");
		stuff.houseAnimation = stuff.houses.Add<Animation>();
		MouseBtnClick garageHouse = Obj("House_Garage", stuff.houses.transform).At(30f, 0f, 0f).Add<MouseBtnClick>();
		garageHouse.houseType = 6;
		MouseBtnClick levelHouse = Obj("BTN_Levels", stuff.houses.transform).At(-30f, 0f, 0f).Add<MouseBtnClick>();
		levelHouse.houseType = 5;
		MouseBtnClick playHouse = Obj("House_Play", stuff.houses.transform).At(0f, 0f, 10f).Add<MouseBtnClick>();
		playHouse.houseType = 3;
		MouseBtnClick storeHouse = Obj("House_Store", stuff.houses.transform).At(60f, 0f, 0f).Add<MouseBtnClick>();
		storeHouse.houseType = 2;
		foreach (MouseBtnClick h in new[] { garageHouse, levelHouse, playHouse, storeHouse })
		{
			h.gameObject.Add<BoxCollider>();
			// Each house gets its own click event, so listeners are not shared; of the four, only
			// play and store get listeners below.
			h.clickEvent = new Button.ButtonClickedEvent();
		}

		UIStuffHandler row = Obj("AreaHouses").Add<UIStuffHandler>();
		row.moveAreaHouse = new MoveAreaHouse[3];
		// The area houses stand 65 apart on x, at 0, 65 and 130, all on z = 30.
		for (int i = 0; i < 3; i++) row.moveAreaHouse[i] = Obj("AreaHouse" + (i + 1), row.transform).At(65f * i, 0f, 30f).Add<MoveAreaHouse>();
		row.rightBtn = Btn("AreaRight", row.transform);
		// The left button starts hidden and the right one shown.
		row.leftBtn = Btn("AreaLeft", row.transform, false);

		AudioButtonSettings audioButtons = Obj("AudioButtonSettings").Add<AudioButtonSettings>();
		// The sound and music labels are GUIText on plain objects outside the canvas.
		audioButtons.soundLabel = Obj("SoundLabel", audioButtons.transform).Add<GUIText>();
		audioButtons.musicLabel = Obj("MusicLabel", audioButtons.transform).Add<GUIText>();

		MenuScreenScript menu = Ui("MainMenuScreen", canvas.transform).Add<MenuScreenScript>();
		screens.mainMenuScreen = menu.gameObject;
		menu.moneyText = Label("Money", menu.transform);
		menu.starsText = Label("Stars", menu.transform);
		playHouse.clickEvent.AddListener(menu.BtnPlayGame);
		storeHouse.clickEvent.AddListener(menu.BtnStoreScreen);

		screens.settingsScreen = BuildSettingsScreen(canvas.transform);
		screens.levelSelectScreen = BuildLevelSelectScreen(canvas.transform);
		screens.garageScreen = BuildGarageScreen(canvas.transform);
		screens.storeScreen = BuildStoreScreen(canvas.transform);
		// mainMenu true, so this leaderboard gets no LBGameOverScreen.
		screens.leaderboardScreen = BuildLeaderboardScreen(canvas.transform, true);
		// As in Gameplay, the loading screen is built active.
		screens.loadingScreen = Frame("LoadingScreen", canvas.transform, true).gameObject;
		screens.quitGameScreen = Ui("QuitScreen", canvas.transform, false);
		screens.quitGameScreen.Add<GameQuitScreen>();
		// The quit panel scales over 0.3 s with no delay, and its curve has no keys.
		UITweenScale quitTween = Ui("Panel", screens.quitGameScreen.transform).Add<UITweenScale>();
		quitTween.curve = new AnimationCurve();
		quitTween.startDelay = 0f;
		quitTween.duration = 0.3f;
		quitTween.onFinished = new UnityEngine.Events.UnityEvent();
		screens.reviewGameScreen = Ui("ReviewScreen", canvas.transform, false);
		screens.reviewGameScreen.Add<RateGameHotfoot>();
	}

	static GameObject BuildSettingsScreen(Transform canvas)
	{
		SettingsScreen s = Ui("SettingsScreen", canvas, false).Add<SettingsScreen>();
		s.musicBtn = (RectTransform)Ui("MusicKnob", s.transform).transform;
		s.soundBtn = (RectTransform)Ui("SoundKnob", s.transform).transform;
		s.qualityBtn = (RectTransform)Ui("QualityKnob", s.transform).transform;
		s.rivetAnimate = Ui("Rivet", s.transform);
		return s.gameObject;
	}

	static GameObject BuildLevelSelectScreen(Transform canvas)
	{
		LevelSelectionScript l = Ui("LevelSelectScreen", canvas, false).Add<LevelSelectionScript>();
		l.rightBtn = Btn("RightBtn", l.transform);
		l.leftBtn = Btn("LeftBtn", l.transform);
		l.areaBoardHolder = Ui("AreaBoards", l.transform).transform;
		for (int area = 1; area <= 3; area++)
		{
			// Area boards are named 1..3 and sit 850 apart on x: area 1 at 0, area 2 at 850 and
			// area 3 at 1700.
			AreaSelectionScreen a = Ui(area.ToString(), l.areaBoardHolder).At(850f * (area - 1), 0f, 0f).Add<AreaSelectionScreen>();
			a.areaText = Label("AreaText", a.transform);
			for (int m = 1; m <= 15; m++)
			{
				GameObject b = Btn(m.ToString(), a.transform).gameObject;
				LevelButtonsScript lb = b.Add<LevelButtonsScript>();
				lb.lockSprite = Ui("Lock", b.transform);
				lb.starsFilled = Ui("Stars", b.transform).Add<LevelUIStarController>();
				// Each button's three star objects start hidden.
				lb.starsFilled.filledStars = Enumerable.Range(1, 3).Select(i => Ui("Star" + i, lb.starsFilled.transform, false)).ToArray();
				// Only button 15 of each area goes on to get an Animation and an
				// EndlessMissionButton. Its type is the enum value area - 1, so area 1 gives value
				// 0.
				if (m < 15) continue;
				b.Add<Animation>();
				EndlessMissionButton e = b.Add<EndlessMissionButton>();
				e.lockSprite = Ui("EndlessLock", b.transform);
				e.btnProperty = (EndlessMissionButton.MissionButtonType)(area - 1);
			}
		}
		return l.gameObject;
	}

	static GameObject BuildGarageScreen(Transform canvas)
	{
		GarageScreenScript g = Ui("GarageScreen", canvas, false).Add<GarageScreenScript>();
		Transform t = g.transform;
		g.leftButton = Btn("LeftButton", t).gameObject;
		g.rightButton = Btn("RightButton", t).gameObject;
		// Health uses the range 0..100, while speed keeps Bar's default 0..1.
		g.healthSlider = Bar("HealthSlider", t, 0f, 100f);
		g.speedSlider = Bar("SpeedSlider", t);
		g.healthSliderMaxValue = (RectTransform)Ui("HealthMax", t).transform;
		g.speedSliderMaxValue = (RectTransform)Ui("SpeedMax", t).transform;
		g.healthButtonUpgrade = Btn("HealthUpgrade", t).gameObject;
		g.speedButtonUpgrade = Btn("SpeedUpgrade", t).gameObject;
		g.cashLabel = Label("Cash", t);
		g.starLabel = Label("Stars", t);
		g.btnAddStars = Btn("AddStars", t);
		g.lockButton = Btn("LockButton", t).gameObject;
		// Both frames are children of the lock button, so they stay hidden while it is inactive.
		g.starFrame = Frame("StarFrame", g.lockButton.transform);
		g.cashFrame = Frame("CashFrame", g.lockButton.transform);
		g.lockedPanelFrame = Frame("LockedPanel", t);
		g.promptPurchaseFrame = Frame("PromptPurchase", t);
		g.promptUpgradeFrame = Frame("PromptUpgrade", t);
		g.promptStoreFrame = Frame("PromptStore", t);
		g.promptUnlockCarFrame = Frame("PromptUnlockCar", t);
		g.getStarsFrame = Frame("GetStars", t);
		g.noVideoAdsPopUp = Frame("NoVideoAds", t);
		g.tyreMtl = new Material { name = "Tyre" };
		// The garage screen gets its own clone of paints.
		g.carColor = (Color[])paints.Clone();

		ButtonLockHandlerPaint paint = Ui("Paints", t).Add<ButtonLockHandlerPaint>();
		paint.lockSprite = new GameObject[5];
		paint.paintImages = new Image[5];
		for (int i = 0; i < 5; i++)
		{
			// Slot i holds image i and lock i, so both arrays index the same paint.
			paint.paintImages[i] = Ui(i.ToString(), paint.transform).Add<Image>();
			paint.lockSprite[i] = Ui("Lock", paint.paintImages[i].transform);
		}
		ButtonLockHandlerAlloys alloys = Ui("Wheels", t).Add<ButtonLockHandlerAlloys>();
		alloys.lockSprite = new GameObject[7];
		alloys.frameTransform = (RectTransform)Ui("WheelFrame", alloys.transform).transform;
		// Seven wheel buttons under WheelFrame each get a Lock child. Only the locks are kept:
		// lockSprite[i] is the lock of button i.
		for (int i = 0; i < 7; i++) alloys.lockSprite[i] = Ui("Lock", Btn(i.ToString(), alloys.frameTransform).transform);
		alloys.leftButton = Btn("WheelsUp", alloys.transform).gameObject;
		alloys.rightButton = Btn("WheelsDown", alloys.transform).gameObject;
		return g.gameObject;
	}

	static GameObject BuildStoreScreen(Transform canvas)
	{
		StoreScreenScript s = Ui("StoreScreen", canvas, false).Add<StoreScreenScript>();
		s.moneyLabel = Label("Money", s.transform);
		s.leftButton = Btn("LeftButton", s.transform).gameObject;
		s.rightButton = Btn("RightButton", s.transform).gameObject;
		s.noVideoAdsPopUp = Frame("NoVideoAds", s.transform);
		s.frameTransform = (RectTransform)Ui("Frames", s.transform).transform;
		s.starPackFrame = Ui("StarPack", s.frameTransform);
		s.gameObject.Add<StoreButtonProperty>();
		return s.gameObject;
	}

	/// <summary>The leaderboard screen of the menu or of the game over.</summary>
	static GameObject BuildLeaderboardScreen(Transform canvas, bool mainMenu)
	{
		LeaderboardScreen l = Ui("LeaderboardScreen", canvas, false).Add<LeaderboardScreen>();
		l.MAIN_MENU_SCREEN = mainMenu;
		l.socialEntries = Entries("SocialList", l.transform);
		l.globalEntries = Entries("GlobalList", l.transform);
		l.socialBtnIndicator = Ui("SocialIndicator", l.transform);
		l.globalBtnIndicator = Ui("GlobalIndicator", l.transform);
		l.rankText = Label("Rank", l.transform);
		l.levelTimeText = Label("Time", l.transform);
		l.cashEarnedText = Label("Cash", l.transform);
		l.dropsMadeText = Label("Drops", l.transform);
		// The edit screen starts hidden, with name and email inputs.
		l.editScreen = Ui("EditScreen", l.transform, false).Add<LBEditScreen>();
		l.editScreen.nameInput = Ui("Name", l.editScreen.transform).Add<InputField>();
		l.editScreen.emailInput = Ui("Email", l.editScreen.transform).Add<InputField>();
		if (!mainMenu)
		{
			LBGameOverScreen gameOver = l.gameObject.Add<LBGameOverScreen>();
			// The game-over part holds the same entry arrays as the screen, not copies.
			gameOver.socialEntries = l.socialEntries;
			gameOver.globalEntries = l.globalEntries;
		}
		return l.gameObject;
	}

	static LBEntryStub[] Entries(string name, Transform parent)
	{
		// Each list starts inactive and holds Entry1..Entry5, each with rank, name and score
		// labels.
		GameObject list = Ui(name, parent, false);
		return Enumerable.Range(1, 5).Select(i =>
		{
			LBEntryStub e = Ui("Entry" + i, list.transform).Add<LBEntryStub>();
			e.playerRank = Label("Rank", e.transform);
			e.playerName = Label("Name", e.transform);
			e.playerScore = Label("Score", e.transform);
			return e;
		}).ToArray();
	}

	static void BuildGarage()
	{
		GarageManager g = Obj("GarageManager").Add<GarageManager>();
		// The car pod sits one unit up, under the manager.
		g.carPod = Obj("CarPod", g.transform).At(0f, 1f, 0f).transform;
		// Models load in carSequence order from the paths registered in RegisterScenes.
		g.carModels = GameVariables.carSequence.Select(c => (GameObject)Resources.Load("Garage Cars/N" + c)).ToArray();
	}
}
