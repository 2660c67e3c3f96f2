/*
 * Tests for menu, lobby and UI components. Each test builds GameObjects, sets private fields by
 * name through Add<T>, advances the simulated clock with EngineHost.Run, and then checks stored
 * values and object state. BuildLoadingScene and BuildMenu are the shared setup for the launch and
 * energy tests, and Quad and Red build and read vertices for the gradient test. State is read back
 * from the GameplayStorage and UserStorage statics, and a test that builds a second menu calls
 * EngineHost.Reset first.
 */
using System;
using System.Globalization;
using System.Linq;
using Prototype.NetworkLobby;
using Telsafen.Kepler.Client.Storage;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : EngineTest
{
	static void BuildLoadingScene()
	{
		// Only a load of the scene named "Loading" adds the AmplitudeAnalytics and Loading
		// components; other scene names get an empty scene.
		EngineHost.SceneLoaded = name =>
		{
			if (name == "Loading")
			{
				new GameObject("Amplitude").AddComponent<AmplitudeAnalytics>();
				new GameObject("Loading").AddComponent<Loading>();
			}
		};
		SceneManager.LoadScene(0);
		// Two simulated seconds give Loading time to pick and load the next scene.
		EngineHost.Run(2);
	}

	[Fact]
	public void FirstLaunchLoadsTheTutorialOfflineWithSound()
	{
		BuildLoadingScene();

		Assert.Equal("TutorialScene", Application.loadedLevelName);
		Assert.True(PhotonNetwork.offlineMode);
		Assert.True(PhotonNetwork.inRoom);
		Assert.Equal(1, GameplayStorage.Sound);
	}

	[Fact]
	public void LaterLaunchLoadsTheMenu()
	{
		// A value of 1 marks an earlier launch, so Loading opens Menu at build index 1 instead of
		// the offline tutorial.
		GameplayStorage.FirstGameTrigger = 1;
		BuildLoadingScene();

		Assert.Equal(1, Application.loadedLevel);
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.False(PhotonNetwork.inRoom);
	}

	/// <summary>
	/// Keeps the objects handed to UserController so that tests can inspect what it changed.
	/// </summary>
	class Menu
	{
		public UserController controller;
		public GameObject timerPanel;
		public GameObject energyButton;
		public Text timerText;
		public Image[] icons;
		/// <summary>
		/// Two distinct sprites. The energy test expects an icon below the current energy to show
		/// sprites[1] and the others to show sprites[0].
		/// </summary>
		public Sprite[] sprites = { new Sprite(), new Sprite() };
	}

	static Menu BuildMenu(int energy, TimeSpan refillIn)
	{
		UserStorage.UserEnergy = energy;
		// The end time goes through ToString and DateTime.Parse in the current culture. A negative
		// refillIn puts it in the past, so a refill is due on the first update.
		UserStorage.UserEndTimeForAddEnergy = DateTime.UtcNow.Add(refillIn).ToString();
		var menu = new Menu();
		new GameObject("UserInterface", typeof(CanvasGroup));
		menu.energyButton = new GameObject("EnergyButton");
		Add<LobbyMainMenu>(new GameObject("MainPanelLobby", typeof(CanvasGroup)), "energyPanelButton", menu.energyButton);
		menu.timerPanel = new GameObject("EnergyTimer");
		menu.timerText = new GameObject("TimerText", typeof(Text)).GetComponent<Text>();
		// new Image[3] only supplies three elements to Select; each one is replaced by a new Image
		// object.
		menu.icons = new Image[3].Select(_ => new GameObject("Energy", typeof(Image)).GetComponent<Image>()).ToArray();
		// hideCanvas gets an array of two null entries.
		menu.controller = Add<UserController>(new GameObject("UserController"),
			"hideCanvas", new CanvasGroup[2], "dailyGiftsPanel", new GameObject("Daily"), "energyTimerPanel", menu.timerPanel,
			"energyTimerText", menu.timerText, "energyIconArray", menu.icons, "iconStatusEnergy", menu.sprites);
		return menu;
	}

	[Fact]
	public void EnergyRefillAddsOneAndRestartsTheTimerAfterTheOldEnd()
	{
		Menu menu = BuildMenu(1, TimeSpan.FromSeconds(-30));
		DateTime oldEnd = DateTime.Parse(UserStorage.UserEndTimeForAddEnergy);

		EngineHost.Run(0.1f);

		Assert.Equal(2, UserStorage.UserEnergy);
		// The next end is counted from the old end, not from now. With the old end 30 s ago, about
		// 19:30 remains, which is why the text starts with "19:".
		Assert.Equal(oldEnd.AddMinutes(20), DateTime.Parse(UserStorage.UserEndTimeForAddEnergy));
		Assert.Same(menu.sprites[1], menu.icons[1].sprite);
		Assert.Same(menu.sprites[0], menu.icons[2].sprite);
		Assert.StartsWith("19:", menu.timerText.text);
		Assert.True(menu.timerPanel.activeSelf);
		Assert.True(menu.energyButton.activeSelf);
	}

	[Fact]
	public void EnergyRules()
	{
		// Reaching 3 hides the timer panel and the energy button.
		Menu full = BuildMenu(2, TimeSpan.FromSeconds(-1));
		// Energy 2 with an end 1 s ago refills to 3.
		EngineHost.Run(0.1f);
		Assert.Equal(3, UserStorage.UserEnergy);
		Assert.False(full.timerPanel.activeSelf);
		Assert.False(full.energyButton.activeSelf);

		// The countdown shows h:mm:ss past an hour, m:ss under it.
		EngineHost.Reset();
		// 1 h 30 min 30 s shown after 0.05 s reads "1:30:xx", because the seconds have already
		// ticked.
		Menu longWait = BuildMenu(0, new TimeSpan(1, 30, 30));
		EngineHost.Run(0.05f);
		Assert.Matches(@"^1:30:\d\d$", longWait.timerText.text);
		EngineHost.Reset();
		Menu shortWait = BuildMenu(0, new TimeSpan(0, 5, 30));
		EngineHost.Run(0.05f);
		Assert.Matches(@"^5:\d\d$", shortWait.timerText.text);
		// The end lies in the future, so no refill has happened yet.
		Assert.Equal(0, UserStorage.UserEnergy);
	}

	[Fact]
	public void UnpaidShowsBuyButtonAndOnlyThePurchaseCallbackHidesIt()
	{
		var buy = new GameObject("Buy");
		var ads = new GameObject("Appodeal");
		UnityIAP iap = Add<UnityIAP>(new GameObject("IAP"), "buyButton", buy, "adsObject", ads);
		EngineHost.Run(0.1f);
		Assert.True(buy.activeSelf);
		Assert.True(ads.activeSelf);

		// Calling BuyFullGame directly acts as the purchase callback; only this call hides the
		// buttons and sets IsBought.
		iap.BuyFullGame(1);

		Assert.False(buy.activeSelf);
		Assert.False(ads.activeSelf);
		Assert.Equal(1, GameplayStorage.IsBought);
	}

	[Fact]
	public void LostConnectionPanelGoesBackToTheLobbyAfter30Seconds()
	{
		GameObject panel = null;
		LobbyManager lobby = null;
		EngineHost.SceneLoaded = name =>
		{
			var main = new GameObject("MainPanel");
			main.SetActive(false);
			panel = new GameObject("ConnectingPanel");
			panel.AddComponent<Recconect>();
			lobby = Add<LobbyManager>(new GameObject("LobbyManager"), "mainMenuPanel", main, "currentPanel", panel);
		};
		SceneManager.LoadScene("Menu");

		// At 29.5 s the panel is still up. After 30.5 s in total it is closed and the main panel
		// is shown.
		EngineHost.Run(29.5f);
		Assert.True(panel.activeSelf);
		EngineHost.Run(1);

		Assert.False(panel.activeSelf);
		Assert.True(lobby.mainMenuPanel.activeSelf);
	}

	[Fact]
	public void WinPanelWaitsTwoSecondsAndShowsTheTutorialAward()
	{
		// isTutorial set to true makes DelayActiveButton show awards[1] and log TUTORIAL_COMPLETE.
		Add<LobbyManager>(new GameObject("LobbyManager"), "isTutorial", true);
		var awards = new[] { new GameObject("Normal"), new GameObject("Tutorial") };
		var panel = new GameObject("WinPanel", typeof(Button));
		Add<DelayActiveButton>(panel, "winAwards", awards);

		// The button stays non-interactable at 1.9 s and becomes interactable by 2.1 s.
		EngineHost.Run(1.9f);
		Assert.False(panel.GetComponent<Button>().interactable);
		Assert.False(awards[0].activeSelf);
		Assert.True(awards[1].activeSelf);
		Assert.Equal("TUTORIAL_COMPLETE", Logged);
		EngineHost.Run(0.2f);
		Assert.True(panel.GetComponent<Button>().interactable);
	}

	[Fact]
	public void BackKeyClicksTheButtonAndQuitsOnlyFromAnActivePanel()
	{
		var go = new GameObject("Back", typeof(Button));
		BackButton back = go.AddComponent<BackButton>();
		int clicks = 0;
		go.GetComponent<Button>().onClick.AddListener(() => clicks++);
		EngineHost.PressKey(KeyCode.Escape);
		EngineHost.Run(0.1f);
		Assert.Equal(1, clicks);

		var panel = new GameObject("ExitPanel");
		panel.SetActive(false);
		// QuitGame quits only while the given panel is active.
		back.QuitGame(panel);
		Assert.False(EngineHost.QuitCalled);
		panel.SetActive(true);
		back.QuitGame(panel);
		Assert.True(EngineHost.QuitCalled);
	}

	[Theory]
	[InlineData("ru-RU", "Привет")]
	[InlineData("en-US", "Hello")]
	public void LocalizationPicksTheUiLanguage(string culture, string expected)
	{
		// The UI culture is restored in finally, so later tests do not inherit ru-RU.
		CultureInfo before = CultureInfo.CurrentUICulture;
		CultureInfo.CurrentUICulture = new CultureInfo(culture);
		try
		{
			var go = new GameObject("Label", typeof(Text));
			Add<Localization>(go, "english", "Hello", "russia", "Привет");
			EngineHost.Run(0.05f);
			Assert.Equal(expected, go.GetComponent<Text>().text);
		}
		finally
		{
			CultureInfo.CurrentUICulture = before;
		}
	}

	/// <summary>
	/// Four vertices at 0, 25, 50 and 100 along one axis, with the other coordinate fixed at 7.
	/// </summary>
	static VertexHelper Quad(bool horizontal)
	{
		var helper = new VertexHelper();
		foreach (float p in new[] { 0f, 25f, 50f, 100f })
		{
			helper.AddVert(new UIVertex { position = horizontal ? new Vector3(p, 7, 0) : new Vector3(7, p, 0) });
		}
		return helper;
	}

	static byte Red(VertexHelper helper, int i)
	{
		var v = new UIVertex();
		helper.PopulateUIVertex(ref v, i);
		return v.color.r;
	}

	[Fact]
	public void GradientRunsFromEndColorAtTheBottomToStartColorAtTheTop()
	{
		global::Gradient gradient = new GameObject("Title").AddComponent<global::Gradient>();
		VertexHelper vertical = Quad(false);
		gradient.ModifyMesh(vertical);
		// The 0 to 100 span maps red from 0 to 255. y = 25 gives 63.75, stored as 63; y = 50 gives
		// 127.5, stored as 127.
		Assert.Equal(new byte[] { 0, 63, 127, 255 }, new[] { Red(vertical, 0), Red(vertical, 1), Red(vertical, 2), Red(vertical, 3) });

		// Offset shifts the gradient: with 0.5 the lower half clamps to EndColor.
		gradient.Offset = 0.5f;
		gradient.GradientType = global::Gradient.Type.Horizontal;
		VertexHelper horizontal = Quad(true);
		gradient.ModifyMesh(horizontal);
		// With the offset, x = 0, 25 and 50 all stay at 0, and x = 100 reaches only 127.
		Assert.Equal(new byte[] { 0, 0, 0, 127 }, new[] { Red(horizontal, 0), Red(horizontal, 1), Red(horizontal, 2), Red(horizontal, 3) });
	}

	[Fact]
	public void GridCellsShareTheRectByTheMapsColumnsAndRows()
	{
		// The grid has 6 columns and 4 rows in a 600×400 rect. Width (600 − 6·10) / 6 = 90 and
		// height (400 − 4·20) / 4 = 80, so one spacing is subtracted per cell.
		GameplayStorage.MapSizeX = 6;
		GameplayStorage.MapSizeZ = 4;
		var go = new GameObject("Grid", typeof(RectTransform), typeof(GridLayoutGroup));
		((RectTransform)go.transform).sizeDelta = new Vector2(600, 400);
		Add<DynamicGridLayoutGroup>(go, "spaceX", 10, "spaceY", 20);

		EngineHost.Run(0.05f);

		GridLayoutGroup grid = go.GetComponent<GridLayoutGroup>();
		Assert.Equal(new Vector2(90, 80), grid.cellSize);
		Assert.Equal(new Vector2(10, 20), grid.spacing);
	}

	[Fact]
	public void FpsShowsTheFrameRateOnceASecond()
	{
		var text = new GameObject("Fps", typeof(Text)).GetComponent<Text>();
		Add<Fps>(text.gameObject, "text", text);

		// Steps of 0.02 s make 50 frames per second. Before 1 s the text is empty, and just after
		// it reads "50.0".
		EngineHost.Run(0.9f, 0.02f);
		Assert.Equal("", text.text);
		EngineHost.Run(0.2f, 0.02f);
		Assert.Equal("50.0", text.text);
	}
}
