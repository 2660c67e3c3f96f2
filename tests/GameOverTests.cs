/*
 * Checks the end-of-battle GameOver screen and the menu's rank display against GameplayStorage,
 * DailyBonus, analytics and Social reports. Build loads a scene, sets Photon offline mode and adds
 * an AdsController and some Player-tagged objects. It then creates win and lose Screens and passes
 * them to GameOver as GameOverScreen objects filled by reflection. Each test sets stored counters,
 * calls Build and Show, and reads trophies, panel state and button state. BuildMenu does the same
 * for PlayerLevelController. Looping tests call EngineHost.Reset before each case.
 */
using System;
using System.Linq;
using Telsafen.Kepler.Client.Storage;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class GameOverTests : EngineTest
{
	/// <summary>
	/// Holds one game-over screen's parts, so a test can check each part's activeSelf; owner is the
	/// root and has a Button.
	/// </summary>
	class Screen
	{
		public GameObject owner, tutorial, battle, cups, doubleButton;
		public Text cupText;
	}

	GameOver gameOver;
	Screen win, lose;
	GameObject ratePanel;

	/// <summary>A battle scene (or the tutorial) with the game-over screens, "Appodeal" and the
	/// given number of "Player"-tagged objects left.</summary>
	void Build(int playersLeft, bool online = true, string scene = "BattleOne")
	{
		SceneManager.LoadScene(scene);
		PhotonNetwork.offlineMode = !online;
		new GameObject("Appodeal").AddComponent<AdsController>();
		// The trophy tables below vary with this count of Player-tagged objects.
		for (int i = 0; i < playersLeft; i++) new GameObject("Player" + i).tag = "Player";
		ratePanel = new GameObject("RatePanel");
		// Starts inactive, so a later true reading shows that GameOver opened it.
		ratePanel.SetActive(false);
		var go = new GameObject("GameOver");
		win = NewScreen(go, "WinPanel");
		lose = NewScreen(go, "LosePanel");
		gameOver = Add<GameOver>(go, "winScreen", ToSerialized(win), "loseScreen", ToSerialized(lose), "ratePanel", ratePanel);
	}

	/// <summary>
	/// Every part starts inactive, so any active part was turned on by Show. The cup text sits
	/// under Cups/CupCounterPanel.
	/// </summary>
	static Screen NewScreen(GameObject parent, string name)
	{
		var s = new Screen { owner = Child(parent, name, typeof(Button)) };
		s.tutorial = Child(s.owner, "Tutorial");
		s.battle = Child(s.owner, "Battle");
		s.cups = Child(s.owner, "Cups");
		s.cupText = Child(Child(s.cups, "CupCounterPanel"), "CupText", typeof(Text)).GetComponent<Text>();
		s.doubleButton = Child(s.owner, "Double");
		foreach (GameObject o in new[] { s.owner, s.tutorial, s.battle, s.cups, s.doubleButton }) o.SetActive(false);
		return s;
	}

	/// <summary>
	/// Finds GameOverScreen by name in GameOver's assembly and sets its fields by name. The names
	/// array pairs with panels by index, so the two orders must match.
	/// </summary>
	static object ToSerialized(Screen s)
	{
		object screen = Activator.CreateInstance(typeof(GameOver).Assembly.GetType("GameOverScreen"));
		var panels = new[] { s.owner, s.tutorial, s.battle, s.cups, s.doubleButton };
		var names = new[] { "ownerPanel", "tutorialPanel", "battlePanel", "cupPanel", "dubleAwardsButton" };
		for (int i = 0; i < panels.Length; i++) EngineHost.Set(screen, names[i], panels[i]);
		return screen;
	}

	[Fact]
	public void OnlineWinAddsTrophiesAndTheDailyBonus()
	{
		GameplayStorage.PlayerLevel = 1;
		Build(2);

		gameOver.Show(true);

		Assert.Equal("GAMES_WIN", Logged);
		Assert.True(win.battle.activeSelf);
		// 12 = 2 for a rank-1 win with two players left + a daily bonus of 10.
		Assert.Equal(12, GameplayStorage.WinCounter);
		Assert.Equal("+12", win.cupText.text);
		Assert.True(win.cups.activeSelf);
		Assert.True(win.doubleButton.activeSelf);
		Assert.False(win.owner.GetComponent<Button>().interactable);
		EngineHost.Run(1.1f);
		Assert.True(win.owner.GetComponent<Button>().interactable);
		TimeSpan due = DateTime.Parse(DailyBonus.userTimeCounter) - DateTime.UtcNow;
		// After the bonus is granted, the next one is due about 24 hours later.
		Assert.InRange(due.TotalHours, 23.9, 24);
	}

	[Fact]
	public void TrophiesByPlayersLeftAndRank()
	{
		// isWin, players left, rank, trophies (no daily bonus: it is not due yet)
		var cases = new[] {
			(true, 2, 1, 2), (true, 2, 3, 3), (true, 2, 7, 4),
			(true, 1, 1, 3), (true, 1, 5, 4), (true, 1, 10, 5),
			(false, 2, 4, 1), (false, 1, 4, 2), (false, 3, 4, 0)
		};
		foreach (var (isWin, players, rank, trophies) in cases)
		{
			EngineHost.Reset();
			// Setting the bonus one hour into the future keeps it from being due, so only the
			// table's trophies count.
			DailyBonus.userTimeCounter = DateTime.UtcNow.AddHours(1).ToString();
			GameplayStorage.PlayerLevel = rank;
			Build(players);
			gameOver.Show(isWin);
			Assert.Equal(trophies, GameplayStorage.WinCounter);
			Screen shown = isWin ? win : lose;
			// Zero trophies leave the text empty rather than "+0".
			Assert.Equal(trophies == 0 ? "" : "+" + trophies, shown.cupText.text);
		}
	}

	[Fact]
	public void DailyBonusByRankOnlyWhenDue()
	{
		foreach (var (rank, bonus) in new[] { (2, 10), (4, 10), (6, 12), (8, 12), (9, 15) })
		{
			EngineHost.Reset();
			GameplayStorage.PlayerLevel = rank;
			Build(1);
			gameOver.Show(true);
			// With one player left, a win gives 4 trophies below rank 6 and 5 from rank 6 up. For
			// example, rank 6 gives 5 + 12 = 17.
			int winTrophies = rank < 6 ? 4 : 5;
			Assert.Equal(winTrophies + bonus, GameplayStorage.WinCounter);
		}
		// Already granted today: the next win gets no bonus.
		int before = GameplayStorage.WinCounter;
		Build(1);
		gameOver.Show(true);
		Assert.Equal(before + 5, GameplayStorage.WinCounter);
	}

	[Fact]
	public void RatePanelFirstAt30ThenWhenTheCountMeetsRateWinCounter()
	{
		DailyBonus.userTimeCounter = DateTime.UtcNow.AddHours(1).ToString();
		GameplayStorage.PlayerLevel = 1;
		GameplayStorage.WinCounter = 30;
		Build(2);
		gameOver.Show(true);
		Assert.True(ratePanel.activeSelf);
		Assert.False(win.doubleButton.activeSelf);
		// Reaching 30 opens the rate panel, hides the double button, and moves the next prompt to
		// 50, then to 100.
		Assert.Equal(50, GameplayStorage.RateWinCounter);

		GameplayStorage.WinCounter = 50;
		Build(2);
		gameOver.Show(true);
		Assert.True(ratePanel.activeSelf);
		Assert.Equal(100, GameplayStorage.RateWinCounter);
	}

	[Fact]
	public void OfflineTutorialAndBoughtScreens()
	{
		// Offline: no trophy panel, no double button.
		Build(2, online: false);
		gameOver.Show(true);
		Assert.False(win.cups.activeSelf);
		Assert.False(win.doubleButton.activeSelf);
		Assert.Equal(0, GameplayStorage.WinCounter);

		// The tutorial shows only the panel and its tutorial part.
		EngineHost.Reset();
		Build(2, scene: "TutorialScene");
		gameOver.Show(false);
		Assert.True(lose.owner.activeSelf);
		Assert.True(lose.tutorial.activeSelf);
		Assert.False(lose.battle.activeSelf);
		Assert.Equal("", Logged);

		// Bought: no double button, and doubling adds three times the earned trophies.
		EngineHost.Reset();
		GameplayStorage.IsBought = 1;
		Build(1);
		gameOver.Show(false);
		Assert.False(lose.doubleButton.activeSelf);
		gameOver.AddDubleCups();
		// A loss with one player left earns 2, and doubling adds 3 × 2 = 6, for 8 in total.
		Assert.Equal(2 + 6, GameplayStorage.WinCounter);
	}

	[Fact]
	public void DoubleTrophiesThroughTheRewardedVideoOnTheLoseScreen()
	{
		Build(1);
		EngineHost.Run(0.1f);
		gameOver.Show(false);
		Assert.Equal("+2", lose.cupText.text);
		Assert.True(lose.doubleButton.activeSelf);

		gameOver.DubleCupAds();

		// The rewarded video doubles the 2 earned to 4, updates only the lose screen and hides its
		// button.
		Assert.Equal(4, GameplayStorage.WinCounter);
		Assert.Equal("+4", lose.cupText.text);
		Assert.Equal("", win.cupText.text);
		Assert.False(lose.doubleButton.activeSelf);
	}

	PlayerLevelController level;
	GameObject levelUpPanel, mainPanel, logo;
	GameObject[] rankCases;
	Text rankText, dailyText;
	AudioSource cameraAudio;

	/// <summary>
	/// Builds the menu objects PlayerLevelController needs: a Google API holder, a main camera with
	/// audio, the panels, and ten inactive rank badges.
	/// </summary>
	void BuildMenu()
	{
		new GameObject("GoogleAPI").AddComponent<GPSController>();
		var camera = new GameObject("Main Camera", typeof(Camera), typeof(AudioSource)) { tag = "MainCamera" };
		cameraAudio = camera.GetComponent<AudioSource>();
		levelUpPanel = new GameObject("LevelUp");
		levelUpPanel.SetActive(false);
		mainPanel = new GameObject("Main");
		logo = new GameObject("Logo");
		rankCases = Enumerable.Range(1, 10).Select(i => { var c = new GameObject("Rank" + i); c.SetActive(false); return c; }).ToArray();
		rankText = new GameObject("RankText", typeof(Text)).GetComponent<Text>();
		dailyText = new GameObject("DailyText", typeof(Text)).GetComponent<Text>();
		level = Add<PlayerLevelController>(new GameObject("PlayerLevel"), "playerLevelText", rankText, "dailyCupText", dailyText,
			"playerLevelCase", rankCases, "levelUpPanel", levelUpPanel, "mainScreenPanel", mainPanel, "logoImage", logo,
			"levelSound", new AudioClip());
	}

	[Fact]
	public void RankUpOpensTheLevelUpPanelOnce()
	{
		GameplayStorage.WinCounter = 30;
		GameplayStorage.PlayerLevel = 1;
		BuildMenu();
		EngineHost.Run(0.05f);

		Assert.True(levelUpPanel.activeSelf);
		Assert.False(mainPanel.activeSelf);
		Assert.False(logo.activeSelf);
		// 30 trophies gives rank 3 but rank 1 was stored, so the panel opens; index 2 is rank 3's
		// badge.
		Assert.True(rankCases[2].activeSelf);
		Assert.Equal(3, GameplayStorage.PlayerLevel);
		Assert.Equal("LEVEL_UP_TO_3", Logged);
		Assert.Equal("3", rankText.text);
		Assert.Equal("10 trophys", dailyText.text);
		// Three Social reports are posted, the last keyed for rank 3.
		Assert.Equal(3, Social.reports.Count);
		Assert.Equal("ACHIEVEMENT_RANK_3_PLACEHOLDER", Social.reports.Last().Key);
		Assert.Empty(cameraAudio.oneShots);
		EngineHost.Run(1);
		// The level sound plays only after about one second.
		Assert.Single(cameraAudio.oneShots);

		level.CloseLevelUpPanel();
		Assert.False(levelUpPanel.activeSelf);
		Assert.True(mainPanel.activeSelf);
		Assert.True(logo.activeSelf);
		Assert.False(rankCases[2].activeSelf);

		// The stored rank now matches: the next menu opens no panel.
		EngineHost.Reset();
		// 50 trophies gives rank 4, which matches the stored rank, so no panel opens and nothing
		// is logged.
		GameplayStorage.WinCounter = 50;
		GameplayStorage.PlayerLevel = 4;
		BuildMenu();
		EngineHost.Run(0.05f);
		Assert.False(levelUpPanel.activeSelf);
		Assert.Equal("", Logged);
		Assert.Equal("10 trophys", dailyText.text);
	}

	[Fact]
	public void RankFromTrophies()
	{
		// Each pair is the lowest trophy count for its rank (10 for rank 2, 100 for rank 5) or a
		// value just below a step.
		var ranks = new[] { (0, 1), (9, 1), (10, 2), (25, 3), (99, 4), (100, 5), (250, 6), (500, 7), (1000, 8), (1500, 9) };
		foreach (var (trophies, rank) in ranks)
		{
			GameplayStorage.WinCounter = trophies;
			Assert.Equal(rank, PlayerLevelController.SwitchPlayerLevel());
		}
		Assert.Equal(0, Telsafen.Kepler.Client.Storage.ContentStorage.ZombieSkin);
		GameplayStorage.WinCounter = 2500;
		Assert.Equal(10, PlayerLevelController.SwitchPlayerLevel());
		// Reaching rank 10 also sets ZombieSkin to 1.
		Assert.Equal(1, Telsafen.Kepler.Client.Storage.ContentStorage.ZombieSkin);
	}

	[Fact]
	public void TrophyPanelShowsAndPostsTheCountEachTimeItIsEnabled()
	{
		GameplayStorage.WinCounter = 42;
		new GameObject("GoogleAPI").AddComponent<GPSController>();
		var text = new GameObject("Count", typeof(Text)).GetComponent<Text>();
		var panel = new GameObject("Trophies");
		Add<WinCounter>(panel, "winCounter", text);
		// The count is shown as soon as the component is added to an active object.
		Assert.Equal("42", text.text);

		GameplayStorage.WinCounter = 45;
		panel.SetActive(false);
		panel.SetActive(true);

		Assert.Equal("45", text.text);
		// Each enable posts the current count to the leaderboard, so 42 and then 45 are posted.
		Assert.Equal(new[] { 42.0, 45.0 }, Social.reports.Where(r => r.Key == "LEADERBOARD_ID_PLACEHOLDER").Select(r => r.Value));
	}
}
