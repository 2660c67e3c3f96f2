/*
 * Drives battle-scene components through the engine host and asserts on what they change. Each
 * test builds its objects by hand with Add and Child, advances time with EngineHost.Run, then
 * reads Player, Tower, pop-up and storage state. Battle, SessionEnd and TutorialScene are setup
 * helpers that fill this class's fields, so a test must call its helper before it touches those
 * fields. NewPlayer gives each player a PhotonView owner and a playerId, and NewTower gives each
 * tower an OwnerId. The tests read alliance and order state from friendId, pathList and
 * selectableTower on Player.
 */
using System.Linq;
using Telsafen.Kepler.Client.Alliance;
using Telsafen.Kepler.Client.Storage;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BattleTests : EngineTest
{
	/// <summary>
	/// Counts calls to Hidden; the banner test wires its Animator's "Hide" event to this method to
	/// check that the hide animation ran once per answer.
	/// </summary>
	public class HideRecorder : MonoBehaviour
	{
		public int hides;
		void Hidden() { hides++; }
	}

	/// <summary>
	/// Set by Battle; tests switch isTutorial on it.
	/// </summary>
	CameraController camera;
	/// <summary>
	/// Both prefabs are built in Battle. NewTower gives every tower popUpPrefab and two entries of
	/// modelPrefab.
	/// </summary>
	GameObject popUpPrefab, modelPrefab;

	/// <summary>
	/// Turns on Photon offline mode unless online is requested, and creates a room. It then builds
	/// a tagged main camera, a PopUp prefab with alliance and taunt buttons, and a Model prefab
	/// with Flag and Mesh children. Add sets serialized fields from name/value pairs, so each name
	/// string must match a field on PopUp or TowerModel.
	/// </summary>
	void Battle(bool online = false)
	{
		PhotonNetwork.offlineMode = !online;
		PhotonNetwork.CreateRoom(null);
		camera = new GameObject("Camera", typeof(Camera), typeof(CameraController)) { tag = "MainCamera" }.GetComponent<CameraController>();
		popUpPrefab = EngineHost.Prefab("PopUp");
		GameObject taunt = Child(popUpPrefab, "TauntButton", typeof(Button));
		// The taunt test reads the countdown from this TauntText child.
		Child(taunt, "TauntText", typeof(Text));
		Add<PopUp>(popUpPrefab, "addAllianceButton", Child(popUpPrefab, "AddAllianceButton", typeof(Button)),
			"removeAllianceButton", Child(popUpPrefab, "RemoveAllianceButton", typeof(Button)), "tauntButton", taunt, "tutorialTextObject", new GameObject[0]);
		modelPrefab = EngineHost.Prefab("Model");
		GameObject flag = Child(modelPrefab, "Flag");
		Add<PhotonView>(modelPrefab);
		// flagTower is the Flag child whose local rotation the model test checks.
		Add<TowerModel>(modelPrefab, "meshTower", new[] { Child(modelPrefab, "Mesh").AddComponent<MeshRenderer>() }, "isStartTower", true, "flagTower", flag);
	}

	/// <summary>
	/// ownerId defaults to 1, the local side. Enemy is added before Player, so both the view and
	/// Enemy already exist when Player is added.
	/// </summary>
	static Player NewPlayer(int id, string name, bool ai, int owner = 1)
	{
		var go = new GameObject(name) { tag = "Player" };
		Add<PhotonView>(go, "ownerId", owner);
		if (ai) go.AddComponent<Enemy>();
		return Add<Player>(go, "playerId", id, "playerName", name);
	}

	/// <summary>
	/// Only the X coordinate is set. Tests compare pathList entries against these positions.
	/// </summary>
	Tower NewTower(int owner, int units, float x)
	{
		var go = new GameObject("Tower") { tag = "Tower" };
		go.transform.localPosition = new Vector3(x, 0, 0);
		Add<PhotonView>(go);
		return Add<Tower>(go, "OwnerId", owner, "UnitCount", units, "popUpPrefab", popUpPrefab, "towerModelPrefabs", new[] { modelPrefab, modelPrefab });
	}

	/// <summary>
	/// Clicks the tower, runs 0.05 s and finds the instantiated prefab by its clone name. Null
	/// means no pop-up opened.
	/// </summary>
	PopUp OpenPopUp(Tower tower)
	{
		EngineHost.Click(tower.gameObject);
		EngineHost.Run(0.05f);
		GameObject popUp = GameObject.Find("PopUp(Clone)");
		return popUp == null ? null : popUp.GetComponent<PopUp>();
	}

	/// <summary>
	/// Reads activeSelf of the named child, so the parent's own state doesn't matter.
	/// </summary>
	static bool Shown(PopUp popUp, string button) { return popUp.transform.FindChild(button).gameObject.activeSelf; }

	[Fact]
	public void TowerPopUpMakesAndEndsAlliancesAndTaunts()
	{
		Battle();
		Player me = NewPlayer(1, "Me", false), bot = NewPlayer(2, "Bot", true);
		NewPlayer(3, "Bot2", true);
		Tower mine = NewTower(1, 5, 0), mine2 = NewTower(1, 3, 2), botTower = NewTower(2, 4, 6);
		EngineHost.Run(0.05f);
		// Clicking a tower the local player owns opens nothing.
		Assert.Null(OpenPopUp(mine));

		PopUp popUp = OpenPopUp(botTower);
		// ClickTowerId holds the view ID of the Player that owns the clicked tower, here bot
		// (OwnerId 2).
		Assert.Equal(bot.photonView.viewID, popUp.ClickTowerId);
		Assert.True(Shown(popUp, "AddAllianceButton") && Shown(popUp, "TauntButton") && !Shown(popUp, "RemoveAllianceButton"));
		popUp.AddToAlliance();
		// friendId stores the partner's playerId: me gets 2 and bot gets 1.
		Assert.Equal((2, 1), (me.friendId, bot.friendId));
		// A destroyed Unity object compares as false, so this checks that AddToAlliance closed the
		// pop-up.
		Assert.False(popUp);

		popUp = OpenPopUp(botTower);
		Assert.True(!Shown(popUp, "AddAllianceButton") && !Shown(popUp, "TauntButton") && Shown(popUp, "RemoveAllianceButton"));
		popUp.RemoveToAlliance();
		// A friendId of 0 on both sides means no alliance.
		Assert.Equal((0, 0), (me.friendId, bot.friendId));

		OpenPopUp(botTower).TountTower();
		// A taunt sends every tower owner 1 holds (mine and mine2) toward the clicked tower, whose
		// position becomes the last pathList entry.
		Assert.Equal(new[] { mine.gameObject, mine2.gameObject }, me.selectableTower);
		Assert.Equal(botTower.transform.localPosition, me.pathList.Last());
		popUp = OpenPopUp(botTower);
		Assert.False(popUp.transform.FindChild("TauntButton").GetComponent<Button>().interactable);
		// The pattern accepts 00:50 to 00:59, the remaining cooldown a moment after taunting.
		Assert.Matches("^00:5[0-9]$", popUp.transform.FindChild("TauntButton").FindChild("TauntText").GetComponent<Text>().text);
		popUp.ClosePopUp();
		Assert.False(popUp);
	}

	[Fact]
	public void PopUpAllianceButtonsByPlayersAndTutorial()
	{
		Battle();
		NewPlayer(1, "Me", false);
		NewPlayer(2, "Bot", true);
		Tower botTower = NewTower(2, 4, 6), neutral = NewTower(0, 4, 8);
		EngineHost.Run(0.05f);
		// With only Me and Bot present, no alliance is offered; the first test had a third player.
		Assert.False(Shown(OpenPopUp(botTower), "AddAllianceButton"));
		OpenPopUp(botTower).ClosePopUp();

		PopUp popUp = OpenPopUp(neutral);
		// A neutral tower (owner 0) has no owning Player, so ClickTowerId stays 0 and both
		// alliance buttons are hidden.
		Assert.Equal(0, popUp.ClickTowerId);
		Assert.True(!Shown(popUp, "AddAllianceButton") && !Shown(popUp, "RemoveAllianceButton"));
		popUp.ClosePopUp();

		// With a third player added in tutorial mode, the add and taunt buttons are expected to be
		// non-interactable.
		camera.isTutorial = true;
		NewPlayer(3, "Bot2", true);
		popUp = OpenPopUp(botTower);
		Assert.False(popUp.transform.FindChild("AddAllianceButton").GetComponent<Button>().interactable);
		Assert.False(popUp.transform.FindChild("TauntButton").GetComponent<Button>().interactable);
	}

	[Fact]
	public void AllianceBannerAcceptsOrDeclinesAndCloses()
	{
		Battle(online: true);
		// The room player and owner 2 make Ann a remote human rather than an AI.
		EngineHost.AddRoomPlayer();
		Player me = NewPlayer(1, "Me", false), ann = NewPlayer(2, "Ann", false, owner: 2);
		GameObject bannerPrefab = EngineHost.Prefab("Banner");
		Animator anim = bannerPrefab.AddComponent<Animator>();
		EngineHost.AddAnimationEvent(anim, "Hide", "Hidden");
		bannerPrefab.AddComponent<HideRecorder>();
		Add<AllianceBannerButton>(bannerPrefab, "anim", anim, "firstPlayerName", Child(bannerPrefab, "First", typeof(Text)).GetComponent<Text>(),
			"secondPlayerName", Child(bannerPrefab, "Second", typeof(Text)).GetComponent<Text>());
		// Ui holds the banner prefab that an incoming alliance request instantiates.
		Add<Ui>(new GameObject("Ui"), "allianceBannerPrefab", bannerPrefab);
		EngineHost.Run(0.05f);

		// Decline runs first, so the accept round starts with no alliance in place.
		foreach (bool accept in new[] { false, true })
		{
			me.photonView.RPC("AddToAlliance", PhotonTargets.All, me.photonView.viewID, ann.photonView.viewID);
			EngineHost.Run(0.05f);
			AllianceBannerButton banner = GameObject.Find("Banner(Clone)").GetComponent<AllianceBannerButton>();
			// The call passes me's view ID, then Ann's, and the banner shows Ann first and Me
			// second.
			Assert.Equal(("Ann", "Me"), (banner.FirstPlayerName.text, banner.SecondPlayerName.text));
			if (accept) banner.Accept(); else banner.Decline();
			Assert.Equal(accept ? (2, 1) : (0, 0), (me.friendId, ann.friendId));
			// Each round finds a new banner, so exactly one Hidden call is expected each time.
			Assert.Equal(1, banner.GetComponent<HideRecorder>().hides);
			EngineHost.Run(0.1f);
			// The banner outlives the first 0.1 s after the answer and is gone after 0.2 s.
			Assert.True(banner);
			EngineHost.Run(0.1f);
			Assert.False(banner);
		}
	}

	[Fact]
	public void TowerModelTakesTheOwnersColourAndItsSlot()
	{
		Battle();
		Tower tower = NewTower(2, 0, 0), other = NewTower(3, 0, 4);
		// A 90-degree turn about Y; the flag is expected to counter it.
		tower.transform.rotation = Quaternion.AngleAxis(90, Vector3.up);
		// Builds the model explicitly; it gets renamed and reparented under the tower.
		tower.SwitchTowerModel();
		EngineHost.Run(0.05f);

		GameObject model = tower.towerModel;
		Assert.Equal("towerModel", model.name);
		Assert.Same(tower.transform, model.transform.parent);
		MeshRenderer mesh = model.transform.FindChild("Mesh").GetComponent<MeshRenderer>();
		// The mesh takes GameplayStorage.PlayerColor at the owner's index, here 2.
		Assert.Equal(GameplayStorage.PlayerColor[2], mesh.material.color);
		// The quaternion for -90 degrees about Y has y = sin(-45°) ≈ -0.7071, checked to 3
		// decimals.
		Assert.Equal(-0.7071f, model.transform.FindChild("Flag").localRotation.y, 3);

		model.GetComponent<PhotonView>().RPC("SetParentOnClient", PhotonTargets.All, other.photonView.viewID);
		// The RPC reparents the model at once, but the colour only follows after 0.3 s of run
		// time.
		Assert.Same(other.transform, model.transform.parent);
		EngineHost.Run(0.3f);
		Assert.Equal(GameplayStorage.PlayerColor[3], mesh.material.color);
	}

	SessionOver sessionOver;
	/// <summary>
	/// SessionEnd creates these; the award tests read their active state and text.
	/// </summary>
	GameObject leaderboard, cupBlock, energyBlock;
	Text cupText;

	/// <summary>
	/// Creates three players with tower counts Bot 5, Me myTowers and Bot2 1. Me (playerId 1) is
	/// not first in creation order, so the leaderboard's ranking is tested rather than insertion
	/// order. SessionEnd then builds a Row prefab for the board and calls Show.
	/// </summary>
	void SessionEnd(int myTowers, bool online = true)
	{
		UnityEngine.SceneManagement.SceneManager.LoadScene("BattleOne");
		PhotonNetwork.offlineMode = !online;
		PhotonNetwork.CreateRoom(null);
		NewPlayer(2, "Bot", true).playerTowerCounter = 5;
		NewPlayer(1, "Me", false).playerTowerCounter = myTowers;
		NewPlayer(3, "Bot2", true).playerTowerCounter = 1;
		GameObject row = EngineHost.Prefab("Row");
		Add<PlayerBoard>(row, "towerImage", Child(row, "Tower", typeof(Image)).GetComponent<Image>(),
			"towerCounter", Child(row, "Count", typeof(Text)).GetComponent<Text>(), "playerName", Child(row, "Name", typeof(Text)).GetComponent<Text>());
		leaderboard = new GameObject("Leaderboard");
		cupBlock = new GameObject("Cups");
		energyBlock = new GameObject("Energy");
		cupText = new GameObject("CupText", typeof(Text)).GetComponent<Text>();
		sessionOver = Add<SessionOver>(new GameObject("SessionOver", typeof(Button)), "cupBlock", cupBlock, "cupBlockText", cupText,
			"energyBlock", energyBlock, "boardPlayerPrefab", row, "leaderboardScreen", leaderboard);
		sessionOver.Show();
	}

	[Fact]
	public void SessionOverRanksPlayersAndAwardsTheLocalOne()
	{
		GameplayStorage.FirstGameTrigger = 1;
		UserStorage.UserEnergy = 3;
		SessionEnd(3);

		PlayerBoard[] rows = Enumerable.Range(0, leaderboard.transform.childCount).Select(i => leaderboard.transform.GetChild(i).GetComponent<PlayerBoard>()).ToArray();
		// Rows are sorted by tower count, highest first.
		Assert.Equal(new[] { "Bot", "Me", "Bot2" }, rows.Select(r => r.PlayerName.text));
		Assert.Equal(new[] { "5", "3", "1" }, rows.Select(r => r.TowerCounter.text));
		// Each row image takes the colour of that player's id; Bot is 2.
		Assert.Equal(GameplayStorage.PlayerColor[2], rows[0].TowerImage.color);
		// Trophies count up from last place: of three players, first gets 3, second gets 2 and
		// last gets 1.
		Assert.Equal("   + 2 trophy", cupText.text);
		Assert.True(cupBlock.activeSelf);
		Assert.False(energyBlock.activeSelf);
		Assert.Equal(2, GameplayStorage.WinCounter);
		Assert.Equal("SESSION_OVER,GAMES_LOSE", Logged);
		// A loss after the tutorial takes one energy (3 to 2) and sets the refill time about 20
		// minutes ahead in UTC.
		Assert.Equal(2, UserStorage.UserEnergy);
		Assert.InRange((System.DateTime.Parse(UserStorage.UserEndTimeForAddEnergy) - System.DateTime.UtcNow).TotalMinutes, 19, 20);
		Assert.False(sessionOver.GetComponent<Button>().interactable);
		EngineHost.Run(1.05f);
		// The close button becomes interactable only after about one second.
		Assert.True(sessionOver.GetComponent<Button>().interactable);
	}

	[Fact]
	public void SessionOverAwardRules()
	{
		// First: +3 and the energy block, no energy taken.
		UserStorage.UserEnergy = 1;
		GameplayStorage.FirstGameTrigger = 1;
		SessionEnd(9);
		// First place earns 3 trophies, and energy stays at 1.
		Assert.Equal((3, 1), (GameplayStorage.WinCounter, UserStorage.UserEnergy));
		Assert.True(energyBlock.activeSelf);

		// Before the tutorial is done a loss takes no energy.
		GameplayStorage.FirstGameTrigger = 0;
		GameplayStorage.WinCounter = 0;
		SessionEnd(0);
		// Last place earns 1 trophy and takes no energy.
		Assert.Equal((1, 1), (GameplayStorage.WinCounter, UserStorage.UserEnergy));
		Assert.Equal("   + 1 trophy", cupText.text);

		// Offline neither block shows.
		GameplayStorage.WinCounter = 0;
		SessionEnd(9, online: false);
		Assert.False(cupBlock.activeSelf || energyBlock.activeSelf);
		// WinCounter stays 0 offline, although 9 towers would have won.
		Assert.Equal(0, GameplayStorage.WinCounter);

		// Energy never goes below 0.
		UserStorage.UserEnergy = 0;
		EnergyController.RemoveEnergy();
		Assert.Equal(0, UserStorage.UserEnergy);
	}

	TutorialController tutorial;
	Text tutorialText;
	GameObject closePanel, playerUi;
	Tower[] towers;
	Player me, bot;

	/// <summary>
	/// Loads the tutorial scene with Me at x 0, two neutral towers at 2 and 4, and the bot at 6.
	/// The controller gets twelve step texts T0 to T11, twelve null translations and six zero
	/// camera positions. The local player is instantiated from a prefab only after the controller
	/// has run one step.
	/// </summary>
	void TutorialScene()
	{
		UnityEngine.SceneManagement.SceneManager.LoadScene("TutorialScene");
		Battle();
		bot = NewPlayer(2, "Bot", true);
		towers = new[] { NewTower(1, 5, 0), NewTower(0, 5, 2), NewTower(0, 5, 4), NewTower(2, 5, 6) };
		playerUi = new GameObject("PlayerUI");
		closePanel = new GameObject("ClosePanel");
		Add<Ui>(new GameObject("Ui"), "tutorialClosePanel", closePanel);
		var go = new GameObject("Tutorial");
		Animator anim = go.AddComponent<Animator>();
		EngineHost.AddAnimationEvent(anim, "Switch", "SwitchTextAnim");
		EngineHost.AddAnimationEvent(anim, "Hide", "HideTextAnim");
		tutorialText = new GameObject("Text", typeof(Text)).GetComponent<Text>();
		tutorial = Add<TutorialController>(go, "tutorialPanel", tutorialText, "tutorialPanelBack", new GameObject("Back", typeof(Image)).GetComponent<Image>(),
			"tutorialCameraPosition", new Vector3[6], "tutorialStepText", Enumerable.Range(0, 12).Select(i => "T" + i).ToArray(),
			"tutorialStepTextRus", new string[12], "anim", anim, "head", new GameObject("Head").AddComponent<Animator>(), "tutorialTower", towers.Select(t => t.gameObject).ToArray());
		EngineHost.Run(0.05f);
		GameObject prefab = EngineHost.Prefab("Player");
		prefab.tag = "Player";
		Add<PhotonView>(prefab);
		Add<Player>(prefab, "playerId", 1, "playerName", "Me");
		me = Object.Instantiate(prefab).GetComponent<Player>();
		EngineHost.Run(0.05f);
	}

	/// <summary>
	/// Runs 0.05 s after each change, so the controller sees it before the next change.
	/// </summary>
	void Step(System.Action act)
	{
		act();
		EngineHost.Run(0.05f);
	}

	[Fact]
	public void TutorialLeadsThroughItsStepsAndCompletes()
	{
		TutorialScene();
		Assert.True(camera.isTutorial);
		Assert.False(playerUi.activeSelf);
		Assert.Equal("T0", tutorialText.text);
		// At the start only the player's tower is tagged Tower; the next one is UnTower.
		Assert.Equal(new[] { "Tower", "UnTower" }, towers.Take(2).Select(t => t.tag));

		// Each Step supplies what the current tutorial step waits for: selections, paths,
		// captures, units and a level-up.
		Step(() => me.selectableTower.Add(towers[0].gameObject));
		Step(() => me.pathList.Add(towers[1].transform.localPosition));
		Step(() => me.playerTowerCounter = 2);
		Step(() => towers[1].UnitCount = 10);
		Step(() => towers[1].LevelTower = 1);
		Step(() => me.pathList.Add(towers[0].transform.localPosition));
		Step(() => me.selectableTower.Add(towers[1].gameObject));
		Step(() => { me.pathList.Add(towers[2].transform.localPosition); me.playerTowerCounter = 3; });
		// Capturing the second neutral tower makes the bot's tower a target again.
		Assert.Equal("Tower", towers[3].tag);
		// An object carrying the pop-up clone name is treated as an open pop-up, and destroying it
		// moves the tutorial to the last text.
		var popUp = new GameObject("PopUp(Clone)");
		EngineHost.Run(0.05f);
		Step(() => Object.Destroy(popUp));
		Assert.Equal("T11", tutorialText.text);
		// Range(2, 7) yields steps 2 through 8.
		Assert.Equal(Enumerable.Range(2, 7).Select(i => "TUTORIAL_STEP_" + i), Amplitude.Instance.Events);

		EngineHost.Run(3.1f);
		Assert.False(tutorialText.gameObject.activeSelf);
		Assert.True(playerUi.activeSelf);
		Assert.True(closePanel.activeSelf);
		// After 3.1 s the text hides, the player UI and close panel appear, and every tower is
		// untagged.
		Assert.All(towers, t => Assert.Equal("UnTower", t.tag));

		tutorial.CompleteTutorial(false);
		Assert.Equal(1, GameplayStorage.FirstGameTrigger);
		Assert.False(camera.isTutorial || closePanel.activeSelf);
		// Completing the tutorial registers all four towers, in order, in
		// GameplayStorage.AllTower.
		Assert.Equal(towers.Select(t => t.gameObject), GameplayStorage.AllTower);
		Assert.All(towers, t => Assert.Equal("Tower", t.tag));
		EngineHost.Run(0.05f);
		Assert.All(towers, t => Assert.Equal("towerModel", t.towerModel.name));

		// The AI sends all its towers at the weakest tower it does not hold.
		towers[1].UnitCount = 2;
		EngineHost.Run(5);
		Assert.Same(towers[1].gameObject, bot.towerSelect);
		Assert.Equal(new[] { towers[3].gameObject }, bot.selectableTower);
	}

	[Fact]
	public void SkippingTheTutorialLeavesForTheMenu()
	{
		TutorialScene();
		tutorial.SkipTutorial();
		Assert.Equal(1, GameplayStorage.FirstGameTrigger);
		Assert.Contains("TUTORIAL_SKIP", Amplitude.Instance.Events);
		Assert.DoesNotContain("TUTORIAL_COMPLETE", Amplitude.Instance.Events);
		// Skipping loads the Menu scene and leaves the Photon room.
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.False(PhotonNetwork.inRoom);
	}
}
