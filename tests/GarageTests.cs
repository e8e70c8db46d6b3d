/*
 * Tests for the garage scene, driven through the Play harness. Show runs "show" on each access.
 * Shown reads an Image's enabled flag, Hidden reads an Animator's "isHidden" bool, and CarColour
 * reads the first MeshRenderer colour of the car on display. The tests cover saving and reloading,
 * buying cars and colours with coins, panel animators, controls, texts, music and the camera drag.
 * They also cover the IMGUI cheat menu, the settings editor and the two ways into the race.
 */
using System.Linq;
using BansheeGz.BGSpline.Components;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GarageTests
{
	/// <summary>
	/// Each access runs a new "show", so tests keep the text in a local when several checks must
	/// see the same frame.
	/// </summary>
	static string Show => Play.Do("show");

	static bool Shown(string name) => Play.Named(name).GetComponent<Image>().enabled;

	/// <summary>
	/// An Animator whose "isHidden" was never set reads as false, which counts as not hidden.
	/// </summary>
	static bool Hidden(string name) => Play.Named(name).GetComponent<Animator>().GetBool("isHidden");

	static Color CarColour => Play.Find<CarSelector>().VisibleInstanceCar.GetComponentInChildren<MeshRenderer>().sharedMaterial.color;

	[Fact]
	public void ANewPlayerHasTheFirstCarSteeringAndNoCoinsAndARestartKeepsWhatWasSaved()
	{
		Play.Start();
		Assert.Contains("player: coins 0, car Sedan, race index 0, controls Steering", Show);
		Assert.Contains("bought: Sedan [white]", Show);
		var tasks = Show.Split('\n').Where(l => l.StartsWith("task: ")).ToList();
		// With 1000 coins the Coupe costs 500. "quit" ends the session and Host.Start reloads from
		// the saved prefs, so coins 500, the Coupe and Swipe must all survive. The task lines must
		// also match the ones shown before the purchase.
		Play.Player.SetCoins(1000);
		Play.Do("click Coupe");
		Play.Do("click BuyCarButton");
		Play.Do("click SwipeButton");
		Play.Do("quit");
		Host.Start();
		var show = Show;
		Assert.Contains("player: coins 500, car Coupe, race index 0, controls Swipe", show);
		Assert.Contains("bought: Sedan [white], Coupe [white]", show);
		Assert.Equal(tasks, show.Split('\n').Where(l => l.StartsWith("task: ")));
	}

	[Fact]
	public void ClickingACarShowsItItsValuesAndIconAndTheBuyButtonOnlyForACarNotOwned()
	{
		Play.Start();
		Play.Do("click Muscle");
		var show = Show;
		Assert.Contains("CarName \"Muscle\"", show);
		Assert.Contains("Speed \"220\"", show);
		Assert.Contains("Power \"0.8\"", show);
		Assert.Contains("Cost \"1500\"", show);
		Assert.Contains("Class \"A\"", show);
		Assert.Contains("Icon image MuscleIcon", show);
		Assert.Contains("Muscle(Clone) @", show);
		Assert.True(Play.Named("BuyCarButton").GetComponent<Button>().enabled);
		Assert.False(Shown("BuyCarInactive"));
		Play.Do("click Sedan");
		Assert.Contains("Sedan(Clone) @", Show);
		Assert.False(Play.Named("BuyCarButton").GetComponent<Button>().enabled);
		Assert.True(Shown("BuyCarInactive"));
	}

	[Fact]
	public void BuyingACarWithoutEnoughCoinsOpensTheSuggestionAndWithEnoughMakesItOwnedAndCurrent()
	{
		Play.Start();
		Play.Do("click Coupe");
		Play.Do("click BuyCarButton");
		// With 0 coins the buy opens the suggestion, and the current car stays Sedan.
		Assert.Contains("NOT ENOUGH COINS", Show);
		Assert.Contains("player: coins 0, car Sedan", Show);
		Play.Do("click CoinsSuggestClose");
		// 600 coins minus the Coupe's 500 leaves 100, and the bought car becomes current.
		Play.Player.SetCoins(600);
		Play.Do("click BuyCarButton");
		Play.Do("run 0.1");
		var show = Show;
		Assert.Contains("player: coins 100, car Coupe", show);
		Assert.Contains("Coupe [white]", show);
		Assert.DoesNotContain("NOT ENOUGH COINS", show);
		Assert.True(Shown("BuyCarInactive"));
		// The purchase is written at once to the "PlayerData" pref, which holds the car's quoted
		// name.
		Assert.Contains("\"Coupe\"", PlayerPrefs.GetString("PlayerData"));
	}

	[Fact]
	public void AColourIsPreviewedBoughtAppliedWhenClickedAgainAndCloseRestoresTheSavedColour()
	{
		Play.Start();
		Play.Do("click ColoursButton");
		Play.Do("click RED");
		Assert.Contains("ColorName \"RED\"", Show);
		Assert.Contains("ColorPrice \"100\"", Show);
		Assert.False(Hidden("ColourInfo"));
		// Clicking a colour previews it on the car before anything is paid.
		Assert.Equal(new Color(220 / 255f, 30 / 255f, 30 / 255f, 1), CarColour);
		Play.Do("click BuyColorButton");
		Assert.Contains("NOT ENOUGH COINS", Show);
		Assert.Contains("bought: Sedan [white]; colours: Sedan=white", Show);
		Play.Do("click CoinsSuggestClose");
		Play.Player.SetCoins(150);
		// 150 minus the colour's 100 leaves 50, plus the rewards of any colour-buying tasks that
		// the purchase completes.
		var taskReward = Play.Player.TasksData.Tasks.OfType<BuyAnyColor>().Sum(t => t.Reward);
		Play.Do("click BuyColorButton");
		Play.Do("run 0.1");
		Assert.Equal(50 + taskReward, Play.Player.Coins);
		Assert.Contains("bought: Sedan [white red]; colours: Sedan=red", Show);
		// Clicking an owned colour applies it at once, and WHITE also hides the colour info panel.
		Play.Do("click WHITE");
		Assert.Contains("colours: Sedan=white", Show);
		Assert.True(Hidden("ColourInfo"));
		Play.Do("click RED");
		Assert.Contains("colours: Sedan=red", Show);
		// BLUE is only previewed; Close puts back the saved red both on the car and in the player
		// data.
		Play.Do("click BLUE");
		Play.Do("click CloseButton");
		Assert.Equal(new Color(220 / 255f, 30 / 255f, 30 / 255f, 1), CarColour);
		Assert.Contains("colours: Sedan=red", Show);
	}

	[Fact]
	public void PanelButtonsSetTheAnimatorsAndTheComingSoonWindowToggles()
	{
		Play.Start();
		Play.Do("click CarsButton");
		Assert.False(Hidden("CarsList"));
		Assert.False(Hidden("CarInfo"));
		Assert.False(Hidden("EscPanel"));
		// Opening the car list hides the garage panel and shows the car list, the car info and the
		// Esc panel.
		Assert.True(Hidden("GaragePanel"));
		Play.Do("click CloseButton");
		Play.Do("click ColoursButton");
		Assert.False(Hidden("ColoursList"));
		Assert.True(Hidden("ColourInfo"));
		Assert.True(Hidden("CarsList"));
		Play.Do("click CloseButton");
		Assert.True(Hidden("ColoursList") && Hidden("CarInfo") && Hidden("EscPanel"));
		Assert.False(Hidden("GaragePanel"));
		Play.Do("click ComingSoonButton");
		Assert.Contains("COMING SOON", Show);
		// The same button closes the window it opened.
		Play.Do("click ComingSoonButton");
		Assert.DoesNotContain("COMING SOON", Show);
	}

	[Fact]
	public void ControlButtonsSetThePlayersControlAndHighlightTheChosenOne()
	{
		Play.Start();
		Assert.True(Play.Named("SteeringButton").transform.GetChild(0).GetComponent<Image>().enabled);
		Play.Do("click SwipeButton");
		Play.Do("run 0.1");
		Assert.Equal(ControllerType.Swipe, Play.Player.ControllerType);
		Assert.True(Play.Named("SwipeButton").transform.GetChild(0).GetComponent<Image>().enabled);
		Assert.False(Play.Named("SteeringButton").transform.GetChild(0).GetComponent<Image>().enabled);
	}

	[Fact]
	public void LocalisedTextsShowEnglishAndTheCoinsLabelFollowsTheCoins()
	{
		Play.Start();
		Assert.Contains("Title \"GARAGE\"", Show);
		Assert.Contains("Label \"PLAY\"", Show);
		Assert.Contains("Coins \"0\"", Show);
		Play.Player.IncrementCoins(250);
		Play.Do("run 0.1");
		Assert.Contains("Coins \"250\"", Show);
	}

	[Fact]
	public void TheGarageClipPlaysInTheGarageAndARaceClipInTheRace()
	{
		Play.Start();
		Assert.Contains("#CommonServices playing Garage", Show);
		Play.Do("click PlayButton");
		Play.Do("run 0.6");
		var show = Show;
		Assert.Contains("scene Main", show);
		Assert.Matches("#CommonServices playing (carRace|rockFPS)", show);
	}

	[Fact]
	public void ADragInTheMiddleMovesTheCameraAlongTheSplineLookingAtTheCarButNotAtTheScreenEdge()
	{
		Play.Start();
		var camera = Play.Named("Main Camera").transform;
		var start = camera.position;
		// A drag near the bottom edge (y 100) leaves the camera where it was.
		Play.Do("mouse 960 100 -20 0.3");
		Assert.Equal(start, camera.position);
		// The same drag at y 540 moves the cursor along the spline, shifts the camera by more than
		// 1 m and keeps it facing the world origin within 1 degree.
		Play.Do("mouse 960 540 -20 0.3");
		Play.Do("run 0.1");
		Assert.NotEqual(0, Play.Find<BGCcCursor>().DistanceRatio);
		Assert.True(Vector3.Distance(start, camera.position) > 1);
		Assert.True(Vector3.Angle(camera.forward, -camera.position) < 1);
	}

	[Fact]
	public void TheCheatMenuTogglesAndAddsClearsAndResetsTheProgress()
	{
		Play.Start();
		// Cheats are hidden until "gui Cheats" shows them, so this press changes nothing.
		Play.Do("gui add coins");
		Assert.Equal(0, Play.Player.Coins);
		Play.Do("gui Cheats");
		Play.Do("gui add coins");
		Assert.Equal(1000, Play.Player.Coins);
		// "add coins" adds the amount in the text field, so after 1000 and then 5000 the total is
		// 6000.
		Play.Do("guitext 1000 5000");
		Play.Do("gui add coins");
		Assert.Equal(6000, Play.Player.Coins);
		// Typing a non-number is expected to leave the field showing 5000.
		Play.Do("guitext 5000 lots");
		Assert.Contains("{5000}", Show);
		Play.Do("click Coupe");
		Play.Do("click BuyCarButton");
		Play.Do("click ColoursButton");
		Play.Do("click RED");
		Play.Do("click BuyColorButton");
		// "set first color is bought" must leave each bought car with white only and white as its
		// colour, dropping the red just bought for the Coupe.
		Play.Player.RaceIndex = 2;
		Play.Do("gui set first color is bought");
		Assert.Contains("bought: Sedan [white], Coupe [white]; colours: Sedan=white, Coupe=white", Show);
		Play.Do("gui remove bought cars");
		Play.Do("gui celar level progress");
		// "finished tasks" must pay every task's reward and empty the list, so the expected total
		// is taken from the rewards before the press.
		var coins = Play.Player.Coins + Play.Player.TasksData.Tasks.Sum(t => t.Reward);
		Play.Do("gui finished tasks");
		Assert.Equal(coins, Play.Player.Coins);
		Assert.Empty(Play.Player.TasksData.Tasks);
		Play.Do("gui Clear coins");
		// After the resets, coins are 0, the race index of 2 is back to 0, and only the Sedan is
		// left and current.
		Assert.Contains("player: coins 0, car Sedan, race index 0", Show);
		Assert.Contains("bought: Sedan [white];", Show);
		Play.Do("gui Cheats");
		Assert.DoesNotContain("[add coins]", Show);
	}

	[Fact]
	public void TheSettingsEditorOpensATableAndAnEditedValueIsWhatTheGameReads()
	{
		var log = new System.IO.StringWriter();
		System.Console.SetOut(log);
		Play.Start();
		Assert.DoesNotContain("{160}", Show);
		Play.Do("gui cars");
		// "gui cars" lays out the table with one field per car for each value.
		Assert.Contains("speed Sedan {160} Coupe {190}", Show);
		// The 160 field is the Sedan's speed, so 170 is written to the settings the garage reads.
		// The "oops" entry must leave Power at 0.9 and log no error.
		Play.Do("guitext 160 170");
		Play.Do("guitext 0.1 oops");
		// Switching cars away and back makes the info panel read the settings again.
		Play.Do("click Coupe");
		Play.Do("click Sedan");
		Assert.Contains("Speed \"170\"", Show);
		Assert.Contains("Power \"0.9\"", Show);
		Assert.Equal(170f, Play.Settings.Settings["cars"]["speed"]["Sedan"]);
		// A second "gui cars" closes the table, so no fields are drawn.
		Play.Do("gui cars");
		Assert.DoesNotContain("{170}", Show);
		Assert.DoesNotContain("error:", log.ToString());
	}

	[Fact]
	public void TheExitButtonEndsTheGame()
	{
		Play.Start();
		Play.Do("click ExitButton");
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void PlayGoesThroughTheMovingLoadingScreenToTheRace()
	{
		Play.Start();
		Play.Do("click PlayButton");
		var show = Show;
		Assert.Contains("scene LoadingScreen", show);
		var slider = Play.Find<Slider>().value;
		// Right after the click the loading slider sits between 0.1 and 0.9. The text shows it as
		// a percentage with no decimals, so 0.456 reads "46".
		Assert.InRange(slider, 0.1f, 0.9f);
		Assert.Contains($"LoadingText \"{slider * 100:0}\"", show);
		Play.Do("run 0.5");
		Assert.Contains("scene Main", Show);
	}

	[Fact]
	public void TheQuickRaceButtonShowsTheLoadingCircleWhileItLoadsTheRace()
	{
		Play.Start();
		Assert.False(Shown("LoadingCircle"));
		Play.Do("click QuickRaceButton");
		Assert.True(Shown("LoadingCircle") && Shown("LoadingBackground"));
		Play.Do("run 0.5");
		Assert.Contains("scene Main", Show);
	}

	[Fact]
	public void AColourForACarNotBoughtChargesNothingAndOpensTheSuggestion()
	{
		Play.Start();
		Play.Player.SetCoins(1000);
		Play.Do("click Coupe");
		Play.Do("click RED");
		// The Coupe is not owned, so the colour purchase charges nothing and opens the suggestion
		// even with 1000 coins.
		Play.Do("click BuyColorButton");
		Assert.Equal(1000, Play.Player.Coins);
		Assert.Contains("NOT ENOUGH COINS", Show);
		Assert.Contains("bought: Sedan [white];", Show);
	}

	[Fact]
	public void BuyOnlyBuysTheCarShownLast()
	{
		Play.Start();
		Play.Player.SetCoins(1000);
		Play.Do("click Coupe");
		Play.Do("click Muscle");
		// The Coupe at 500 would be affordable, but the buy applies to the Muscle shown last,
		// which costs 1500.
		Play.Do("click BuyCarButton");
		Assert.Contains("NOT ENOUGH COINS", Show);
		Assert.Contains("player: coins 1000, car Sedan", Show);
		Assert.Contains("bought: Sedan [white];", Show);
	}

	[Fact]
	public void ClickingAnOwnedCarMakesItCurrentAndSavesIt()
	{
		Play.Start();
		Play.Player.SetCoins(500);
		Play.Do("click Coupe");
		Play.Do("click BuyCarButton");
		// Clicking the owned Sedan makes it current and saves it, so the pref's JSON carries
		// "CurrentCar":"Sedan".
		Play.Do("click Sedan");
		Assert.Contains("car Sedan,", Show);
		Assert.Contains("\"CurrentCar\":\"Sedan\"", PlayerPrefs.GetString("PlayerData"));
	}
}
