/*
 * Tests for the race scene, driven through the Play harness commands "run", "touch", "key",
 * "click" and "gui", with the state read back from components. Race loads the Main scene and
 * shortens the intro. It runs an optional setup before any frame, then plays 3.5 seconds and
 * requires the race to have started. FromGarage takes the longer path from the garage's play
 * button through the loading screen. Kmh and Yaw turn the car's physics state into the km/h and
 * degree values that the assertions compare.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DrivingTests
{
	/// <summary>The race scene with a short intro, played until the countdown is over.</summary>
	internal static GameObject Race(Action before = null)
	{
		Play.Start("Main");
		// A 0.1 second intro lets the 3.5 second run cover the intro and the 3-2-1 countdown. The
		// countdown test below collects all three digits within 3.4 seconds and sees START after
		// 0.5 more.
		Play.Find<CutScene>().Seconds = 0.1f;
		// Runs after the scene is loaded but before any frame, so bonuses, settings and controls
		// are in place when the race starts.
		before?.Invoke();
		Play.Do("run 3.5");
		Assert.Equal(GameState.Started, Play.Find<RacesHandler>().GameState);
		return Play.Named("Sedan(Clone)");
	}

	/// <summary>From the garage's play button through the loading screen to the race, with a short intro.</summary>
	internal static void FromGarage()
	{
		Play.Do("click PlayButton");
		// Steps single frames until the scene switch finishes; this loops forever if the loading
		// screen never leads to Main.
		while (Engine.ActiveScene != "Main")
			Engine.Frame();
		Play.Find<CutScene>().Seconds = 0.1f;
	}

	/// <summary>
	/// Metres per second times 3.6 gives km/h, so 20 m/s reads as 72.
	/// </summary>
	internal static float Kmh(GameObject car) => car.GetComponent<Rigidbody>().velocity.magnitude * 3.6f;

	/// <summary>Degrees the car heads right of the road.</summary>
	static float Yaw(GameObject car) => -Helper.GetAngleToRoad(car.transform);

	/// <summary>
	/// First throws if the car has no child transform with that name.
	/// </summary>
	static Transform Part(GameObject car, string name) => car.GetComponentsInChildren<Transform>().First(t => t.name == name);

	[Fact]
	public void PlayStartsTheRaceWithTheCarInItsColourAfterIntroAndCountdown()
	{
		var log = new System.IO.StringWriter();
		Console.SetOut(log);
		Play.Start();
		// The colour must be in the bought list and set as current for the race car to be painted
		// in it.
		Play.Player.BoughtCars["Sedan"].Add("red");
		Play.Player.CarColors["Sedan"] = "red";
		FromGarage();
		var car = Play.Named("Sedan(Clone)");
		var race = Play.Find<RacesHandler>();
		Assert.Equal(new Vector3(1.5f, 0, 7), car.transform.position);
		var paint = car.GetComponent<CarInfo>().MainMeshRenderers[0].sharedMaterial.color;
		// The expected race paint is the garage RED (220, 30, 30) scaled by 0.7, giving r about
		// 0.604 and g about 0.082.
		Assert.Equal(220 / 255f * 0.7f, paint.r, 3);
		Assert.Equal(30 / 255f * 0.7f, paint.g, 3);
		Assert.False(car.GetComponent<CarControllerMove>().enabled);
		Assert.Equal(GameState.CutScene, race.GameState);

		var numbers = new List<string>();
		// The callback runs during the 3.4 seconds and records every countdown sprite on screen.
		// Distinct keeps the first-seen order, so the digits must appear as 3, 2, 1.
		Engine.Run(3.4f, () => numbers.AddRange(Engine.SceneObjects.Where(g => g.name == "Number(Clone)").Select(g => g.GetComponent<Image>().sprite.name)));
		Assert.Equal(new[] { "3", "2", "1" }, numbers.Distinct());
		Play.Do("run 0.5");
		Assert.Contains("StartLabel(Clone) \"START\"", Play.Do("show"));
		Assert.Equal(GameState.Started, race.GameState);
		Assert.True(car.GetComponent<CarControllerMove>().enabled && car.GetComponent<CarSteeringController>().enabled);
		Assert.False(car.GetComponent<CarSwipeController>().enabled);
		Assert.DoesNotContain("error:", log.ToString());
		Assert.True(Kmh(car) > 5);
		Assert.True(race.GetTimeLeft().TotalSeconds < 60);
	}

	[Fact]
	public void CarReachesTheTableTopSpeedRaisedByTheSpeedBonus()
	{
		var car = Race(() =>
		{
			// The bonus is added before the race starts. With a table top speed of 60, the range
			// below expects about 72 km/h, a fifth more.
			Play.Find<BonusesAds>().AddBounus(AdsType.DoubleSpeedBeforeRace);
			Play.Settings.Settings["cars"]["speed"]["Sedan"] = 60f;
		});
		Play.Do("run 2.5");
		Assert.InRange(Kmh(car), 71.5f, 73);
		// A second reading 0.4 seconds later checks that the speed holds at the top speed instead
		// of still climbing.
		Play.Do("run 0.4");
		Assert.InRange(Kmh(car), 71.5f, 73);
		Assert.All(car.GetComponentsInChildren<WheelCollider>(), w => Assert.True(w.motorTorque <= 1500));
	}

	[Fact]
	public void TouchDraggedFromTheHelmTurnsHelmCarWheelsAndBody()
	{
		var car = Race();
		var steering = car.GetComponent<CarSteeringController>();
		var helm = Play.Named("Helm").transform;
		// This touch begins at x 500 and is expected to leave the helm at 0 and the car straight;
		// the drag from x 250 that follows is the one that steers.
		Play.Do("touch 500 250 -20 0 0.3");
		Assert.Equal(0, steering.AngleHelm);
		Assert.Equal(0, Yaw(car), 1);

		var wheel = Part(car, "WheelRL").localRotation;
		Play.Do("touch 250 250 8 0 0.3");
		Assert.True(Part(car, "Body").localEulerAngles.z != 0);
		// Expects atan(0.3 / 0.8), about 20.56 degrees, for a value of 0.3.
		Assert.Equal(Mathf.Atan(0.3f / 0.8f) * Mathf.Rad2Deg, car.GetComponent<CarAxisInitializer>().GetAngleBody(0.3f), 2);
		Assert.True(Mathf.Abs(Part(car, "WheelFL").localEulerAngles.y - Part(car, "WheelRL").localEulerAngles.y) > 10);
		Play.Do("run 0.1");
		Assert.InRange(steering.AngleHelm, 5, 30);
		// The helm turns clockwise on screen, so an AngleHelm of 20 shows as a z rotation of 340.
		Assert.Equal(360 - steering.AngleHelm, helm.rotation.eulerAngles.z, 1);
		Assert.NotEqual(wheel, Part(car, "WheelRL").localRotation);
		var x = car.transform.position.x;
		Play.Do("run 0.5");
		Assert.True(Yaw(car) > 3);
		Assert.True(car.transform.position.x > x);
		// With the car stopped, the centrifugal force for a turn of 5 is expected to be exactly
		// zero.
		car.GetComponent<Rigidbody>().velocity = Vector3.zero;
		Assert.Equal(0, car.GetComponent<CarDeclinationPhysics>().GetCentrifugalForce(5));
	}

	[Fact]
	public void RoadIsLaidAheadAndRemovedBehindWithCityShownNearTheCamera()
	{
		var car = Race(() =>
		{
			// Start speed 160 and no traffic, so the car covers more than 150 m in 3.5 seconds
			// without being blocked.
			Play.Named("Sedan(Clone)").GetComponent<WheelsPhysics>().StartSpeed = 160;
			Play.Find<TrafficCreator>().enabled = false;
			foreach (var trafficCar in UnityEngine.Object.FindObjectsOfType<TrafficCar>())
				trafficCar.Kill();
		});
		Play.Do("run 3.5");
		var z = car.transform.position.z;
		Assert.True(z > 150);
		var tiles = Engine.SceneObjects.Select(g => g.GetComponent<RoadTile>()).Where(t => t != null).ToList();
		// Tiles must reach more than 250 m ahead of the car, and none may be left more than 75 m
		// behind it.
		Assert.True(tiles.Max(t => t.transform.position.z) > z + 250);
		Assert.All(tiles, t => Assert.True(t.transform.position.z > z - 75));
		// On every tile the first two walls are active and the third is not.
		Assert.All(tiles, t => Assert.Equal(new[] { true, true, false }, t.Walls.Select(w => w.gameObject.activeSelf)));
		Assert.Null(Play.Named("CitySegment"));
		Assert.NotNull(Play.Named("Road1"));
		var camera = Camera.main.transform.position;
		var city = tiles.SelectMany(t => t.OclOjbects).ToList();
		// Visibility range is 400 m from the camera for Big objects and 150 m for all others; each
		// renderer must be enabled exactly when it is in range.
		bool Near(OcclisionVisible o) => Vector3.Distance(camera, o.transform.position) <= (o.ObjectType == ObjectType.Big ? 400 : 150);
		Assert.All(city, o => Assert.Equal(Near(o), o.GetComponent<Renderer>().enabled));
		// These two checks make sure both cases actually occur, so the range rule above cannot
		// pass on an empty or uniform set.
		Assert.Contains(city, o => o.ObjectType == ObjectType.Small && !Near(o));
		Assert.Contains(city, o => o.ObjectType == ObjectType.Big && Near(o));
	}

	[Fact]
	public void HudShowsSpeedNeedleTimeDistanceLevelAndScore()
	{
		var car = Race();
		Play.Do("run 1");
		var show = Play.Do("show");
		// Reads the number between the first `Speed "` and the next quote; the HUD may lag the
		// physics by up to 4 km/h.
		var speed = int.Parse(show.Split("Speed \"")[1].Split('"')[0]);
		Assert.InRange(speed, Kmh(car) - 4, Kmh(car) + 4);
		Assert.True(speed > 10);
		Assert.InRange(Play.Named("Needle").transform.rotation.eulerAngles.z, 30, 89);
		Assert.Contains("TimeLeft \"0:58\"", show);
		// Distance left is 500 minus the metres driven from the start z of 7, rounded up; z 27.3
		// gives 479.7, shown as 480.
		Assert.Contains($"DistanceLeft \"{Mathf.Ceil(500 - (car.transform.position.z - 7))}\"", show);
		Assert.Contains("Level \"level: 1\"", show);
		Assert.Contains($"Score \"{Play.Find<ComboService>().ComboRewardRace}\"", show);
		Assert.Contains("SwipeHint\n", show);
	}

	[Fact]
	public void EscapePausesTheRaceWhereTheControlsChangeAndResumeRunsIt()
	{
		var car = Race();
		// Holding Escape for 0.1 seconds opens the settings panel and nearly stops time.
		Play.Do("key Escape 0.1");
		Assert.True(Play.Named("SettingsPanel").activeSelf);
		Assert.True(Time.timeScale < 0.001f);
		var z = car.transform.position.z;
		Play.Do("click SwipeButton");
		Play.Do("run 0.3");
		// While paused the car stays within a centimetre, yet the change of controls below takes
		// effect at once.
		Assert.Equal(z, car.transform.position.z, 2);
		Assert.Equal(ControllerType.Swipe, Play.Player.ControllerType);
		Assert.True(car.GetComponent<CarSwipeController>().enabled);
		Assert.False(car.GetComponent<CarSteeringController>().enabled);
		Assert.Contains("SwipeHint image swipe", Play.Do("show"));
		Play.Do("click ResumeButton");
		Assert.False(Play.Named("SettingsPanel").activeSelf);
		Assert.Equal(1, Time.timeScale);
		Play.Do("click SettingsButton");
		Assert.True(Play.Named("SettingsPanel").activeSelf);
		Assert.True(Time.timeScale < 0.001f);
	}

	[Fact]
	public void TuningButtonsChangeTheCarAndOverlaysDrawFpsAndCarSpeed()
	{
		var car = Race();
		// One click on each Up button; the expected values and labels that follow are the results
		// of a single step each.
		foreach (var row in new[] { "Restore", "Sensivity", "LimitAngle", "MassCar", "SpringerK", "LimitSpring", "AngleAutopilot", "DelayAutopilot" })
			Play.Do($"click {row}Up");
		var steering = car.GetComponent<CarSteeringController>();
		Assert.Equal((8f, 550f, 105f, 6f, 1.5f), (steering.SpeedRestore, steering.Sensivity, steering.LimitAngle, steering.AngleAutopilot, steering.DelayAutopilot));
		Assert.Equal(1300, car.GetComponent<Rigidbody>().mass);
		Assert.Equal(160, car.GetComponent<CarDeclinationPhysics>().GasSpringerK);
		var show = Play.Do("show");
		foreach (var text in new[] { "RestoreText \"8\"", "SensivityText \"550\"", "LimitAngleText \"105\"", "MassCarText \"1300\"", "SpringerKText \"160\"", "LimitSpringText \"0.7", "AngleAutopilotText \"6\"", "DelayAutopilotText \"1.5\"" })
			Assert.Contains(text, show);

		// Before the IMGUI Reset button is pressed, the shown text contains " min 0) "; afterwards
		// the gui line no longer does.
		Assert.Contains(" min 0) ", show);
		Play.Do("gui Reset");
		var gui = Play.Do("show").Split('\n').First(l => l.StartsWith("gui:"));
		Assert.DoesNotContain(" min 0) ", gui);
		Assert.Contains("[Reset]", gui);
		// Reads the overlay's car speed, which follows the label "v (км/ч): " and ends at the next
		// space.
		Assert.True(float.Parse(gui.Split("v (км/ч): ")[1].Split(' ')[0]) > 5);
	}

	[Fact]
	public void SwipeTurnsByScreenHalfAndKeysWhichOverrideTheTouch()
	{
		var car = Race(() =>
		{
			Play.Player.ControllerType = ControllerType.Swipe;
			Play.Settings.Settings["cars"]["speed"]["Sedan"] = 30f;
		});
		float Turn(string input, KeyCode held = KeyCode.None)
		{
			// Each turn starts from x 1.5 heading straight, so the results do not depend on the
			// turn before.
			car.transform.position = new Vector3(1.5f, 0, car.transform.position.z);
			car.transform.rotation = Quaternion.identity;
			// With no key given this holds KeyCode.None, which nothing reads, so only the touch
			// acts.
			Input.SetKey(held, true);
			Play.Do(input);
			Input.SetKey(held, false);
			Play.Do("run 0.3");
			return Yaw(car);
		}
		// A touch at x 960 turns neither way, a touch at x 1500 turns right and one at x 300 turns
		// left; holding A during a right-half touch must turn left, so keys override the touch.
		Assert.InRange(Turn("touch 960 500 0 0 0.1"), -0.5, 0.5);
		Assert.True(Turn("touch 1500 500 0 0 0.1") > 5);
		Assert.True(Turn("touch 300 500 0 0 0.1") < -5);
		Assert.True(Turn("touch 1500 500 0 0 0.1", KeyCode.A) < -5);
		Assert.True(Turn("key D 0.1") > 5);
	}

	[Fact]
	public void AutopilotStraightensOnlyNearTheRoadAndAWallStopsTurningTowardIt()
	{
		var car = Race(() =>
		{
			Play.Player.ControllerType = ControllerType.Swipe;
			Play.Settings.Settings["cars"]["speed"]["Sedan"] = 30f;
		});
		// A 4 degree error is straightened within 1.5 seconds, but a 20 degree one stays, because
		// autopilot acts only near the road direction.
		car.transform.Rotate(0, 4, 0);
		Play.Do("run 1.5");
		Assert.Equal(0, Yaw(car), 0);
		car.transform.Rotate(0, 20, 0);
		Play.Do("run 0.5");
		Assert.Equal(20, Yaw(car), 0);

		car.transform.rotation = Quaternion.identity;
		// At x 5.4 the car is against the right wall, so D must not turn it right, while A still
		// turns it left; at x 1 D turns right as usual.
		car.transform.position = new Vector3(5.4f, 0, car.transform.position.z);
		Play.Do("key D 0.2");
		Assert.InRange(Yaw(car), -0.5, 0.5);
		Play.Do("key A 0.4");
		Assert.True(Yaw(car) < -2);
		Play.Do("run 0.5");
		car.transform.rotation = Quaternion.identity;
		car.transform.position = new Vector3(1, 0, car.transform.position.z);
		Play.Do("key D 0.1");
		Assert.True(Yaw(car) > 2);
	}

	[Fact]
	public void ShowPrintsTheCountdownDigitAndHowHelmNeedleAndCarAreTurned()
	{
		Play.Start("Main");
		Play.Find<CutScene>().Seconds = 0.1f;
		// 1.4 seconds in, the countdown shows its second digit; show prints it as "image 2" on the
		// Number clone's line.
		Play.Do("run 1.4");
		Assert.Contains("Number(Clone) image 2\n", Play.Do("show"));
		Play.Do("run 2.1");
		Play.Do("touch 250 250 8 0 0.3");
		var show = Play.Do("show");
		// The helm line prints a negative z, while the needle and the car's y are printed as plain
		// digits.
		Assert.Matches(@"\n  Helm rotation z -\d+ #HelmImage", show);
		Assert.Matches(@"\n  Needle rotation z \d+ image needle", show);
		Assert.Matches(@"\nSedan\(Clone\) @\(.+\) rotation y \d+ speed", show);
	}
}
