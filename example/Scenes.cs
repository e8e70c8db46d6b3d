// The host's scenes and assets, built in code: what the editor's scene and prefab files would hold.
// Art is blank: boxes for meshes, named sprites and silent clips.
using System.Collections.Generic;
using System.Linq;
using BansheeGz.BGSpline.Components;
using UnityEngine;
using UnityEngine.UI;
using static Build;

static class Scenes
{
	static readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();
	static GameObject carItem, colorItem, nearLabel, bonusXLabel, oppositeLabel, noInternetLabel, taskDoneLabel, numberLabel, startLabel;
	static List<GameObject> trafficCars, tiles;
	static Material wallMaterial, roadMaterial;

	public static void Register()
	{
		Engine.Assets(BuildAssets);
		Engine.Scenes["Garage"] = Garage;
		Engine.Scenes["LoadingScreen"] = LoadingScreen;
		Engine.Scenes["Main"] = Race;
		Engine.Scenes["Tools"] = Tools;
	}

	static Sprite Sprite(string name) => sprites.TryGetValue(name, out var s) ? s : sprites[name] = Asset<Sprite>(name);

	static void BuildAssets()
	{
		foreach (var clip in new[] { "carRace", "rockFPS", "Garage" })
			Resources.Register(clip, Asset<AudioClip>(clip));
		Resources.Register("spires", new GameObject("spires"));
		foreach (var car in CSVReader.Read(SettingsHolder.Cars).First().Keys.Skip(1))
			Resources.Register(car, PlayerCar(car));
		trafficCars = new List<GameObject> { TrafficCar("Truck", new Vector3(2, 1.6f, 4.6f)), TrafficCar("Van", new Vector3(1.8f, 1.4f, 4)) };
		roadMaterial = Mat("Road", new Color(0.3f, 0.3f, 0.3f));
		wallMaterial = Mat("Wall", new Color(0.8f, 0.8f, 0.8f));
		tiles = new List<GameObject> { Tile("Tile1", Mat("Building", new Color(0.6f, 0.5f, 0.4f))), Tile("Tile2", Mat("Glass", new Color(0.5f, 0.7f, 0.9f))) };
		carItem = ListItem("CarItem");
		colorItem = ListItem("ColorItem");
		nearLabel = Flying("NearLabel", "NEAR!");
		bonusXLabel = Flying("BonusXLabel", "");
		oppositeLabel = Flying("OppositeLabel", "AGAINST TRAFFIC!");
		noInternetLabel = Flying("NoInternetLabel", "NO INTERNET");
		taskDoneLabel = Flying("TaskDoneLabel", "");
		taskDoneLabel.Add<TaskCompleatedUi>(t => t.textTitle = taskDoneLabel.GetComponent<Text>());
		numberLabel = Ui("Number", null, 960, 600).Add<Image>().gameObject;
		numberLabel.Add<AnimateUi>(a => a.SecondsScale = 0.3f);
		startLabel = Flying("StartLabel", "START");
	}

	static GameObject PlayerCar(string name)
	{
		var car = Obj(name);
		car.Add<Rigidbody>(r => { r.mass = 1200; r.isKinematic = true; });
		car.Add<BoxCollider>(c => { c.center = new Vector3(0, 0.8f, 0); c.size = new Vector3(1.8f, 1.2f, 4.2f); });
		var body = Shape("Body", car.transform, new Vector3(0, 0.8f, 0), new Vector3(1.8f, 1, 4.2f), Mat("Paint" + name, Color.white));
		var wheels = Wheels(car);
		car.Add<CarInfo>(c => { c.Name = name; c.UiSprite = Sprite(name + "Icon"); c.MainMeshRenderers = new List<MeshRenderer> { body }; });
		car.Add<CarAxisInitializer>(a => { a.WheelFL = wheels[0]; a.WheelFR = wheels[1]; a.WheelRL = wheels[2]; a.WheelRR = wheels[3]; });
		car.Add<CarDeclinationPhysics>(d => d.CarBody = body.gameObject);
		car.Add<CarSwipeController>();
		car.Add<CarSteeringController>();
		car.Add<CarControllerMove>();
		Drive(car, wheels);
		car.Add<CarCollideHandler>();
		car.Add<CarVisualRotateWheelsControllers>();
		car.Add<CarDebug>();
		car.Add<CarLod>();
		foreach (var script in car.GetComponents<MonoBehaviour>())
			script.enabled = false;
		return car;
	}

	static MeshFilter[] Wheels(GameObject car)
	{
		var wheel = Mat("Tyre", new Color(0.1f, 0.1f, 0.1f));
		return new[] { (-0.8f, 1.3f, "FL"), (0.8f, 1.3f, "FR"), (-0.8f, -1.3f, "RL"), (0.8f, -1.3f, "RR") }.Select(w =>
		{
			var r = Shape("Wheel" + w.Item3, car.transform, new Vector3(w.Item1, 0.35f, w.Item2), new Vector3(0.3f, 0.7f, 0.7f), wheel);
			r.gameObject.Add<WheelCollider>();
			return r.GetComponent<MeshFilter>();
		}).ToArray();
	}

	static void Drive(GameObject car, MeshFilter[] wheels)
	{
		var physics = car.Add<WheelsPhysics>(w => { w.M_WheelColliders = wheels.Select(x => x.GetComponent<WheelCollider>()).ToArray(); w.m_SlipLimit = 0.3f; });
		Set(physics, "m_SpeedType", SpeedType.KPH);
		Set(physics, "m_SteerHelper", 1f);
		Set(physics, "m_FullTorqueOverAllWheels", 6000f);
	}

	static GameObject TrafficCar(string name, Vector3 size)
	{
		var car = Obj(name);
		car.Add<Rigidbody>(r => r.mass = 1500);
		Shape("Body", car.transform, new Vector3(0, size.y / 2 + 0.2f, 0), size, Mat("Paint" + name, new Color(0.2f, 0.6f, 0.2f)));
		Obj("Side", car.transform).Add<BoxCollider>(c => { c.gameObject.layer = LayerMask.NameToLayer("SideCollider"); c.center = new Vector3(0, size.y / 2 + 0.2f, 0); c.size = size - new Vector3(0, 0, 0.4f); });
		Obj("Head", car.transform, new Vector3(0, 0, size.z / 2)).Add<BoxCollider>(c => { c.gameObject.layer = LayerMask.NameToLayer("HeadCollider"); c.center = new Vector3(0, size.y / 2 + 0.2f, -0.1f); c.size = new Vector3(size.x, size.y, 0.2f); });
		var light = Obj("LineLight", car.transform, new Vector3(0, 0.8f, size.z / 2));
		Drive(car, Wheels(car));
		car.Add<TrafficCar>(t => t.LineLight = light);
		car.Add<CarLod>();
		return car;
	}

	static GameObject Tile(string name, Material building)
	{
		var tile = Obj(name);
		var road = Shape("Road", tile.transform, Vector3.zero, new Vector3(50, 0.1f, 50), roadMaterial);
		road.gameObject.layer = LayerMask.NameToLayer("Road");
		var walls = new[] { ("WallLeft", -6.25f, 0.5f), ("WallRight", 6.25f, 0.5f), ("Barrier", -16f, 4f) }.Select(w =>
		{
			var wall = Shape(w.Item1, tile.transform, new Vector3(w.Item2, 0.5f, 0), new Vector3(w.Item3, 1, 50), wallMaterial);
			wall.tag = "Wall";
			wall.gameObject.Add<BoxCollider>(c => c.size = new Vector3(w.Item3, 1, 50));
			return (Renderer)wall;
		}).ToList();
		var city = new[] { ("Building", -22f, ObjectType.Big, 20f), ("Kiosk", 12f, ObjectType.Small, 2f) }.Select(b =>
			Shape(b.Item1, tile.transform, new Vector3(b.Item2, b.Item4 / 2, 0), new Vector3(8, b.Item4, 8), building).gameObject.Add<OcclisionVisible>(o => o.ObjectType = b.Item3)).ToList();
		tile.Add<RoadTile>(t => { t.RoadMesh = road.GetComponent<MeshFilter>(); t.Walls = walls; t.OclOjbects = city; });
		return tile;
	}

	static GameObject ListItem(string name)
	{
		var item = Ui(name, null, 0, 0);
		var image = item.Add<Image>();
		var button = item.Add<Button>();
		var label = Label("Label", item.transform, 0, 0);
		item.Add<UIItem>(u => { u.Image = image; u.Button = button; u.Text = label; });
		return item;
	}

	static GameObject Flying(string name, string text)
	{
		var label = Label(name, null, 960, 540, text).gameObject;
		label.Add<AnimateUi>(a => a.SecondsDelayMove = 1);
		return label;
	}

	static GameObject CommonServices()
	{
		var services = Obj("CommonServices");
		services.tag = "CommonServices";
		services.Add<GameEventSystem>();
		services.Add<SettingsHolder>();
		services.Add<CommonDataLoader>();
		services.Add<BonusesAds>();
		services.Add<UnityAds>(a => a.GameId = "example");
		services.Add<MusicService>();
		return services;
	}

	static CommonDataLoader Loader => GameObject.FindGameObjectWithTag("CommonServices").GetComponent<CommonDataLoader>();

	static GameObject Camera(Vector3 position)
	{
		var camera = Obj("Main Camera", null, position);
		camera.tag = "MainCamera";
		camera.Add<Camera>();
		return camera;
	}

	static void ControlButtons(Transform parent, float y)
	{
		foreach (var (name, type, x) in new[] { ("SteeringButton", ControllerType.Steering, 300f), ("SwipeButton", ControllerType.Swipe, 550f) })
		{
			var button = Btn(name, parent, x, y).gameObject;
			var selected = Picture("Selected", button.transform, x, y);
			Label("Label", button.transform, x, y, name == "SteeringButton" ? "STEERING" : "SWIPE");
			button.Add<ControllTypeButtonUi>(c => { c.SelectedImage = selected; c.ControllerType = type; });
		}
	}

	static TasksUiPanel Tasks(Transform parent)
	{
		var container = Ui("TasksContainer", parent, 960, 700);
		var items = Enumerable.Range(1, 3).Select(i => Label("Task" + i, container.transform, 960, 760 - 60 * i).gameObject.Add<TaskItemUi>(t => t.textTitle = t.GetComponent<Text>())).ToList();
		container.Inactive();
		return Ui("TasksPanel", parent, 960, 700).Add<TasksUiPanel>(t => { t.Container = container; t.taskItems = items; });
	}

	static void Generator<T>(Transform parent, string name, GameObject prefab) where T : GeneratorUi
	{
		var generator = Ui(name, parent, 960, 540).Add<T>();
		Set(generator, "Prefab", prefab);
	}

	static void Garage()
	{
		CommonServices();
		Obj("GarageServices").Add<TasksService>().tag = "GarageServices";
		var camera = Camera(new Vector3(7, 2, 0));
		var cursor = camera.Add<BGCcCursor>(c => c.Points = Enumerable.Range(0, 8).Select(i => Quaternion.Euler(0, i * 45, 0) * new Vector3(0, 2, -7)).ToList());
		camera.Add<CameraGarage>(c => c.Cursor = cursor);
		var canvas = Ui("Canvas", null, 960, 540, 1920, 1080).transform;
		Label("Coins", canvas, 1700, 1040).gameObject.Add<CoinsUi>();
		Localised("Title", canvas, 960, 1040, "garage");
		var play = Btn("PlayButton", canvas, 1700, 100, () => Loader.StartRace());
		Localised("Label", play.transform, 1700, 100, "play");
		Btn("ExitButton", canvas, 100, 1040).gameObject.Add<ExitButtonUi>();
		var loadingBackground = Picture("LoadingBackground", canvas, 960, 540, null, false);
		Picture("LoadingCircle", canvas, 960, 540, Sprite("circle"), false).gameObject.Add<LoadingCircle>(l => l.Background = loadingBackground);
		Picture("QuickRaceButton", canvas, 1700, 180).gameObject.Add<LoadLevelUi>(l => l.Level = LevelType.Race);

		var selectorObject = Obj("CarSelector", canvas);
		var selector = selectorObject.Add<CarSelector>();
		Btn("CarsButton", canvas, 100, 500, selector.OpenCarPanel);
		Btn("ColoursButton", canvas, 100, 440, selector.OpenColourPanel);
		Btn("CloseButton", canvas, 100, 380, selector.ClosePanel);
		Btn("ComingSoonButton", canvas, 100, 320, selector.ActivComingSoonWindow);
		var comingSoon = Label("ComingSoon", canvas, 960, 540, "COMING SOON").gameObject.Inactive();
		var carInfo = Ui("CarInfo", canvas, 1500, 600);
		var texts = new[] { "CarName", "Speed", "Power", "Rank", "Class", "Bonus", "Cost" }.Select((n, i) => Label(n, carInfo.transform, 1500, 800 - 50 * i)).ToArray();
		var buyCar = Btn("BuyCarButton", carInfo.transform, 1500, 400);
		Label("Label", buyCar.transform, 1500, 400, "BUY");
		buyCar.gameObject.Add<ButtonBase>();
		var buyCarInactive = Picture("BuyCarInactive", carInfo.transform, 1500, 400, null, false);
		var infoPanel = carInfo.Add<CarInfoPanel>(p =>
		{
			p.CarNameText = texts[0]; p.SpeedText = texts[1]; p.PowerText = texts[2]; p.RankText = texts[3]; p.ClassText = texts[4]; p.BonusText = texts[5]; p.CostText = texts[6];
			p.ButtonBuyObject = buyCar.gameObject; p.ButtonInactiveImage = buyCarInactive;
		});
		var colourInfo = Ui("ColourInfo", canvas, 1500, 250);
		var buyColour = Btn("BuyColorButton", colourInfo.transform, 1500, 200);
		buyColour.gameObject.Add<BuyColorButton>();
		Label("Label", buyColour.transform, 1500, 200, "BUY COLOUR");
		var top = Ui("CarInfoTop", canvas, 960, 950);
		var topIcon = Picture("Icon", top.transform, 860, 950);
		var topName = Label("Name", top.transform, 1060, 950);
		top.Add<CarInfoTop>(t => { t.Icon = topIcon; t.Name = topName; });
		selector.ColorInfoImage = Picture("ColorInfoImage", colourInfo.transform, 1500, 300);
		selector.LabelColorName = Label("ColorName", colourInfo.transform, 1500, 350);
		selector.LabelBuyColorPrice = Label("ColorPrice", colourInfo.transform, 1500, 250);
		selector.UiCarsRoot = (RectTransform)Ui("CarsList", canvas, 960, 150, 1200, 100).transform;
		selector.UiColorRoot = (RectTransform)Ui("ColoursList", canvas, 960, 250, 1200, 100).transform;
		selector.UiCarItemPrefab = carItem;
		selector.UiColorItemPrefab = colorItem;
		selector.RotatorRoot = Obj("RotatorRoot").transform;
		selector.ColourInfoAnimator = colourInfo.Add<Animator>();
		selector.ButtonBuyColor = buyColour;
		selector.carInfoPanel = infoPanel;
		selector.CarInfoAnimator = carInfo.Add<Animator>();
		selector.ButtonBuyCar = buyCar;
		selector.ColourPanelAnimator = selector.UiColorRoot.gameObject.Add<Animator>();
		selector.PanelEscButton = Ui("EscPanel", canvas, 100, 380).Add<Animator>();
		selector.GaragePanel = Ui("GaragePanel", canvas, 960, 540).Add<Animator>();
		selector.CarPanel = selector.UiCarsRoot.gameObject.Add<Animator>();
		selector.ComingSoonWindow = comingSoon;

		var suggest = Ui("CoinsSuggest", canvas, 960, 540);
		Label("Label", suggest.transform, 960, 560, "NOT ENOUGH COINS");
		Btn("CoinsSuggestClose", suggest.transform, 960, 480, () => suggest.SetActive(false));
		suggest.Inactive();
		Ui("CoinsSuggestUi", canvas, 0, 0).Add<CoinsSuggestUi>(c => c.Panel = suggest);
		Btn("BankButton", canvas, 1700, 960).gameObject.Add<BankCoinsButtonUi>();
		Label("BankCoins", canvas, 1700, 900).gameObject.Add<CoinsBankUi>();

		var bonuses = Ui("BonusesPanel", canvas, 960, 540);
		foreach (var (name, type, x) in new[] { ("DoubleCoinsBonus", AdsType.DoubleCoinsBeforeRace, 700f), ("DurabilityBonus", AdsType.DoubleDurabilityBeforeRace, 960f), ("SpeedBonus", AdsType.DoubleSpeedBeforeRace, 1220f) })
		{
			var bonus = Btn(name, bonuses.transform, x, 540).gameObject;
			var getBonus = bonus.Add<GetBonus>(g => g.AdsType = type);
			var images = new[] { "Selected", "Inactive", "Toggl" }.Select(n => Picture(n, bonus.transform, x, 540, null, false)).ToArray();
			bonus.Add<LightBonusButonUi>(l => { l.GetBonus = getBonus; l.SelectedImage = images[0]; l.InactiveImage = images[1]; l.TogglImage = images[2]; });
		}
		Btn("BonusesClose", bonuses.transform, 960, 440, () => bonuses.SetActive(false));
		bonuses.Inactive();
		Btn("BonusesButton", canvas, 100, 800, () => bonuses.SetActive(true));

		ControlButtons(canvas, 950);
		var tasks = Tasks(canvas);
		Btn("TasksButton", canvas, 100, 700, () => tasks.Container.SetActive(true));
		Btn("TasksClose", canvas, 100, 640, () => tasks.Container.SetActive(false));
		Generator<NoInternetGenerator>(canvas, "NoInternet", noInternetLabel);
		Generator<GeneratorTaskUi>(canvas, "TaskDoneLabels", taskDoneLabel);
		Obj("CheatMenu").Add<CheateMenu>();
	}

	static void LoadingScreen()
	{
		var canvas = Ui("Canvas", null, 960, 540, 1920, 1080).transform;
		var slider = Ui("LoadingSlider", canvas, 960, 500).Add<Slider>();
		var text = Label("LoadingText", canvas, 960, 560);
		Label("Title", canvas, 960, 640, "LOADING");
		Obj("LoadingScreen").Add<LoadingScreen>(l => { l.LoadingSlider = slider; l.LoadingText = text; });
	}

	static void Race()
	{
		CommonServices();
		var services = Obj("RaceServices");
		services.tag = "RaceServices";
		services.Add<RacesHandler>();
		services.Add<ComboService>();
		services.Add<RoadManager>(r => { r.RoadWidth = 12; r.SpawnDistance = 300; r.Tiles = tiles.ToList(); });
		services.Add<TasksService>();
		services.Add<RaceLoaderService>();
		services.Add<TrafficCreator>(t => t.CarPrefabs = trafficCars.ToList());
		services.Add<CutScene>();
		Camera(new Vector3(0, 6, -8)).Add<CameraController>(c => c.CameraRotation = new Vector3(20, 0, 0));
		var segment = Obj("CitySegment");
		var bornPoint = Obj("BornPoint", segment.transform);
		segment.Add<EndlessRoad>(e => e.BornPoint = bornPoint.transform);

		var hud = Ui("Hud", null, 960, 540, 1920, 1080);
		var canvas = hud.transform;
		Label("Speed", canvas, 1700, 150).gameObject.Add<SpeedTextUi>();
		Picture("Needle", canvas, 1700, 250, Sprite("needle")).gameObject.Add<ArrowSpeedUi>();
		Label("TimeLeft", canvas, 960, 1040).gameObject.Add<TimeLeftUi>();
		Label("DistanceLeft", canvas, 960, 990).gameObject.Add<LeftDistanceUi>();
		Label("Level", canvas, 200, 1040).gameObject.Add<LevelUi>();
		Label("Score", canvas, 1700, 1040).gameObject.Add<UiScoreText>();
		var helm = Ui("Helm", canvas, 250, 250, 300, 300);
		helm.tag = "HelmImage";
		helm.Add<Image>(i => i.sprite = Sprite("helm"));
		helm.Add<HelmRotatorUi>();
		Picture("SwipeHint", canvas, 960, 200, Sprite("swipe")).gameObject.Add<VisibleImageByControllTypeUi>();
		Ui("Health", canvas, 200, 990).Add<Slider>(s => s.value = 1).gameObject.Add<HealthSliderUi>();
		Picture("BrokenGlass", canvas, 960, 540, Sprite("glass"), false).gameObject.Add<BrokenGlassUi>();
		Label("AgainstTraffic", canvas, 960, 900, "AGAINST TRAFFIC").gameObject.Add<ComboOppositText>();
		Generator<OppositSiteGenerator>(canvas, "OppositeLabels", oppositeLabel);
		Generator<NearGeneratorUi>(canvas, "NearLabels", nearLabel);
		Generator<BonusXGeneratorUi>(canvas, "BonusXLabels", bonusXLabel);
		Generator<NoInternetGenerator>(canvas, "NoInternet", noInternetLabel);
		Generator<GeneratorTaskUi>(canvas, "TaskDoneLabels", taskDoneLabel);
		Ui("Countdown", canvas, 960, 600).Add<StartRaceAnimationUi>(s => { s.PrefabNumbers = numberLabel; s.PrefabStart = startLabel; s.Numbers = new[] { "3", "2", "1" }.Select(Sprite).ToList(); });

		var settings = Ui("SettingsPanel", canvas, 960, 540);
		settings.Add<TimeScaleByActiveUi>();
		ControlButtons(settings.transform, 600);
		var settingsButton = Btn("SettingsButton", canvas, 1850, 1040);
		var show = settingsButton.gameObject.Add<ShowSettingsUi>(s => s.SettingsPanel = settings);
		settingsButton.onClick.AddListener(show.ShowHide);
		Btn("ResumeButton", settings.transform, 960, 450, show.ShowHide);
		settings.Inactive();
		hud.Add<SettingsPanelUi>(s => s.Panel = settings);

		var tuning = Ui("Tuning", canvas, 1750, 600).Add<CarSettingUp>();
		var rows = new (string, UnityEngine.Events.UnityAction)[] {
			("Restore", () => tuning.AddSpeedRestore(1)), ("Sensivity", () => tuning.AddSensivity(50)), ("LimitAngle", () => tuning.AddLimitAngle(5)),
			("MassCar", () => tuning.AddMassCar(100)), ("SpringerK", () => tuning.AddGasSpringerK(10)), ("LimitSpring", () => tuning.AddLimitPercentSqueezSpring(0.1f)),
			("AngleAutopilot", () => tuning.AddAngleAutopilot(1)), ("DelayAutopilot", () => tuning.AddDelayAutopilot(0.5f)) };
		var values = rows.Select((r, i) =>
		{
			Btn(r.Item1 + "Up", tuning.transform, 1850, 800 - 40 * i, r.Item2);
			return Label(r.Item1 + "Text", tuning.transform, 1750, 800 - 40 * i);
		}).ToArray();
		foreach (var (field, text) in new[] { "RestoreText", "SensivityText", "LimitAngleText", "MassCarText", "SpringerKText", "LimitSpringText", "AngleAutopilot", "DelayAutopilot" }.Zip(values))
			Set(tuning, field, text);
		Obj("Fps").Add<FPSUi>();
		Tasks(canvas);

		var gameOver = Ui("GameOverMenu", canvas, 960, 540);
		var rewards = Ui("RewardPanel", gameOver.transform, 960, 640);
		var rewardsShown = rewards.Add<VisibleChildrensUi>();
		var rewardTexts = new[] { "RaceReward", "NearCarReward", "BackwardReward", "TotalReward" }.Select((n, i) => Label(n, rewards.transform, 960, 700 - 40 * i).gameObject).ToArray();
		rewardTexts[0].Add<RaceRewardUi>();
		rewardTexts[1].Add<RaceNearCarReawardUi>();
		rewardTexts[2].Add<RaceBackwardRewardUi>();
		rewardTexts[3].Add<RaceTotalRewardUi>();
		var doubleButton = Btn("DoubleCoinsButton", gameOver.transform, 960, 480).gameObject;
		Label("Label", doubleButton.transform, 960, 480, "x2 COINS");
		var doubleImages = new[] { "Inactive", "Money", "Toggl" }.Select(n => Picture(n, doubleButton.transform, 960, 480, null, n == "Money")).ToArray();
		doubleButton.Add<GetBonus>(g => g.AdsType = AdsType.DoubleCoinsAfterRace);
		var visualDouble = doubleButton.Add<VisualEffectDoubleUi>(v => { v.Inactive = doubleImages[0]; v.Money = doubleImages[1]; v.Toggl = doubleImages[2]; });
		var winOnly = Ui("WinOnly", gameOver.transform, 0, 0);
		winOnly.Add<VisibleObjectUi>(v => v.Objects = new List<MonoBehaviour> { rewardsShown, visualDouble });
		winOnly.Add<VisibleByPlayerStateUi>(v => v.IsVisibleState = PlayerState.Win);
		Localised("Title", gameOver.transform, 960, 800, "gameover");
		Btn("NextButton", gameOver.transform, 860, 380, () => Loader.StartRace());
		Btn("GarageButton", gameOver.transform, 1060, 380, () => Loader.StartGarage());
		gameOver.Inactive();
		hud.Add<VisibleGameoverUI>(v => v.GameoverMenu = gameOver);

		var repair = Ui("RepairPanel", canvas, 960, 540);
		var repairAds = hud.Add<RepairAdsUi>(r => { r.PanelObject = repair; r.EndRacePanel = gameOver; });
		Btn("RepairButton", repair.transform, 960, 540, repairAds.ShowAds);
		Label("Label", repair.transform, 960, 600, "CONTINUE? WATCH AN AD");
		repair.Inactive();
	}

	/// <summary>Not a scene of the game: a small scene for its makers' tools and test scripts.</summary>
	static void Tools()
	{
		CommonServices();
		var camera = Camera(new Vector3(0, 10, -20));
		camera.Add<CameraController>();
		var rotate = camera.Add<Rotate>();
		var canvas = Ui("Canvas", null, 960, 540, 1920, 1080).transform;
		Btn("RotateCamera", canvas, 100, 1000, rotate.RotateMy);

		var city = Obj("City");
		var brick = Mat("Brick", Color.red);
		Shape("building_01", city.transform, new Vector3(-10, 5, 0), new Vector3(8, 10, 8), brick);
		Shape("building_02", city.transform, new Vector3(10, 5, 0), new Vector3(8, 10, 8), brick);
		Shape("tower_01", city.transform, new Vector3(0, 15, 30), new Vector3(6, 30, 6), Mat("Glass", Color.blue));
		Shape("street_light_01", city.transform, new Vector3(5, 3, 10), new Vector3(0.4f, 6, 0.4f), wallMaterial).gameObject.Add<MeshCollider>();
		Shape("wall_01", Obj("Walls", city.transform).transform, new Vector3(0, 1, -10), new Vector3(20, 2, 1), wallMaterial);
		Shape("road", city.transform, Vector3.zero, new Vector3(10, 0.1f, 60), roadMaterial).gameObject.layer = LayerMask.NameToLayer("Road");
		var init = city.Add<InitializeCityObjects>();
		Btn("InitforIoc", canvas, 100, 900, () => init.InitforIoc = true);
		Btn("DisableIoc", canvas, 100, 850, () => init.DisableIoc = true);
		Btn("InitForStaticBathing", canvas, 100, 800, () => init.InitForStaticBathing = true);

		LightmapSettings.lightmaps = new[] { new LightmapData(), new LightmapData() };
		var lit = Obj("Lightmapped", null, new Vector3(0, 0, -40));
		Shape("lit_a", lit.transform, Vector3.zero, Vector3.one, brick).lightmapIndex = 0;
		Shape("lit_b", lit.transform, Vector3.right * 2, Vector3.one, brick).lightmapIndex = 1;
		var lightMap = lit.Add<LightMapData>();
		Btn("FillLightmapData", canvas, 100, 700, () => { lightMap.FillData = true; lit.BroadcastMessage("OnDrawGizmos"); });
		Btn("CopyLightmapped", canvas, 100, 650, () => Object.Instantiate(lit));
		Btn("DisableCastShadow", canvas, 100, 600, () => { lightMap.DisableCastShadow = true; lit.BroadcastMessage("OnDrawGizmos"); });

		var spawner = Obj("CarSpawner", null, new Vector3(30, 0, 0)).Add<CarSpawnerTest>(s => s.CarPrefabs = trafficCars.ToList());
		Btn("Cars3", canvas, 100, 550, () => spawner.CountChanged("3"));
		Btn("Cars0", canvas, 100, 500, () => spawner.CountChanged("0"));
		Btn("CarPrefab1", canvas, 100, 450, () => spawner.IndexChanged("1"));
		var roads = Obj("RoadSpawner", null, new Vector3(-60, 0, 0)).Add<RoadManagerTest>(r => r.Tiles = tiles.ToList());
		Btn("Tiles3", canvas, 100, 350, () => roads.Text_Changed("3"));
		Btn("Tiles1", canvas, 100, 300, () => roads.Text_Changed("1"));
		Btn("TilePrefab1", canvas, 100, 250, () => roads.IndexChanged("1"));
		var changer = Obj("ShaderChanger").Add<ShaderChanger>(s =>
		{
			s.Materials = new[] { "Road", "Wall", "Building", "Glass" }.Select(n => Mat(n, Color.white, "Mobile/Bumped Diffuse")).ToList();
			s.Cars = new List<Material> { Mat("LodA", Color.red), Mat("LodB", Color.blue) };
		});
		Btn("ChangeShadersOnCity", canvas, 400, 1000, changer.ChangeShadersOnCity);
		Btn("CarMaterial1", canvas, 400, 950, () => changer.ChangeMaterialIndex("1"));
		Btn("ChangeMaterialCar", canvas, 400, 900, changer.ChangeMaterialCar);

		Obj("Mover", null, new Vector3(0, 0, -60)).Add<Test>();
		var test2 = Shape("Marker", null, new Vector3(20, 0, -60), Vector3.one, brick).gameObject;
		test2.Add<OcclisionVisible>();
		test2.Add<OcclisionVisible>();
		var remover = test2.Add<Test2>();
		Btn("RemoveOneOcclision", canvas, 400, 800, () => remover.InitforIoc = true);
		var testUi = Obj("TestUi").Add<TestUi>();
		Btn("Rase", canvas, 400, 700, testUi.Rase);
		Btn("RaseEnable", canvas, 400, 650, testUi.RaseEnable);
		Label("TestEventText", canvas, 400, 600).gameObject.Add<TestEventText>();
	}
}
