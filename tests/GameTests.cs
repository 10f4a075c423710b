/*
 * Exercises the game end to end through its static engine, scene by scene. Start wipes or keeps a
 * preferences file in the temp folder, sets back the static fields each test can change, registers
 * the example scenes and loads scene 0, which LoadingScene then leaves for the chosen scene. Open
 * seeds that file with English and a stage before starting. Do feeds text commands to Example in
 * order. Find, TextOf and Source read the live objects that the assertions check. Tests that call
 * Start or Open twice in a row rely on the second run reading the file the first one saved.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// The engine's and the game's state is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests {
	/// <summary>
	/// Every test shares this path, so only the file left by the current test's earlier run is seen
	/// when keep is true.
	/// </summary>
	static readonly string prefs = Path.Combine(Path.GetTempPath(), "marble-test-prefs.txt");

	/// <summary>
	/// A new run of the game from scene 0, on the example's scenes. keep leaves the saved preferences,
	/// as a restart does.
	/// </summary>
	static void Start (bool keep = false, int scene = 5) {
		// File.Delete does not throw when the file is absent, so a first run needs no check.
		if(!keep) File.Delete(prefs);
		// The path is set before the engine loads anything, so scene 0 reads its preferences from
		// this file.
		PlayerPrefs.path = prefs;
		Engine.Reset();
		// These statics are assigned by hand because their values carry over from the previous
		// test. The Thai default is replaced by language=0 whenever Open writes the file.
		StageData.currentStage = StageData.selectedCharacter = 0;
		LoadingScene.firstPlay = false;
		// LoadingScene moves on to this index. With the default 5 a plain Start lands on the
		// HomeScene scene.
		LoadingScene.loadSceneIndex = scene;
		GameMode.dontDestroy = GameProgress.dontDestroy = null;
		LanguageManager.mode = LanguageManager.Mode.Thai;
		PlayerManager.reset = false;
		Example.Register();
		Engine.Load(0);
		// A zero-length frame runs the new scene's first update without letting any time pass.
		Engine.Frame(0);
	}

	/// <summary>
	/// Starts in English with this progress saved, straight into the scene, and lets 2.5 s pass.
	/// </summary>
	static void Open (int stage, int scene, string saved = "") {
		// One key=value per line. The extra saved lines follow stage, for example
		// "star0=3\nstar1=1".
		File.WriteAllText(prefs, "language=0\ncurrentStage=" + stage + "\n" + saved);
		Start(true, scene);
		// Tests give a newly loaded scene 2.5 s before asserting. The restart in
		// PanelsSaveStarsOnlyUpwardAndGoOn waits the same amount.
		Do("wait 2.5");
	}

	static void Do (params string[] commands) {
		foreach(string c in commands) Example.Command(c);
	}

	static T Find<T> () where T : Object {
		// Returns null when no such object exists, and the tutorial tests assert exactly that
		// after the tutorial ends.
		return Object.FindObjectOfType<T>();
	}

	static string TextOf (string name) {
		// First throws if no Text has that name, which fails the test instead of returning null.
		return Object.FindObjectsOfType<Text>().First(t => t.gameObject.name == name).text;
	}

	static AudioSource Source (int group, int track) {
		// Group 0 holds the effect sources and group 1 the music, going by which group each slider
		// changes below.
		return Find<AudioManager>().transform.GetChild(group).GetChild(track).GetComponent<AudioSource>();
	}

	/// <summary>
	/// A marble of the chosen colour, thrown so that it touches grid marble [i][j] from direction d.
	/// </summary>
	static Marble Throw (int type, int i, int j, int d) {
		MarbleParent grid = Find<MarbleParent>();
		// The prefab comes from spawner 1's list, indexed by colour.
		Marble loose = ((GameObject)Object.Instantiate(grid.playerManager.spawn[1].marblePrefab[type], new Vector3(), Quaternion.identity)).GetComponent<Marble>();
		// The velocity is the reverse of dir[d], so the marble travels against direction d when it
		// meets the target.
		loose.rb.velocity = grid.dir[d] * -1;
		// Placing and breaking run inside this call, so tests assert straight after Throw without
		// waiting.
		Example.Contact(loose, grid.marbleData[i][j].gameObject);
		return loose;
	}

	[Fact]
	public void FirstStartWaitsForALanguageThenGoesHome () {
		Start();
		Do("wait 1");
		// No preferences file exists yet, so the language panel stays up instead of moving on.
		Assert.True(Find<LoadingScene>().languagePanel.activeSelf);
		Do("click LanguageManager ToggleEnglish", "click LoadingScene LoadLevel 5", "wait 0.1");
		Assert.Equal(5, Application.loadedLevel);

		// A restart that keeps the file skips the panel and goes straight to scene 5 in the saved
		// English.
		Start(true);
		Assert.Equal(5, Application.loadedLevel);
		Assert.Equal(LanguageManager.Mode.English, LanguageManager.mode);
	}

	[Fact]
	public void ToggleLanguageSavesAndReloadsInTheOther () {
		Open(0, 5);
		Assert.Equal("Play", TextOf("Play"));
		Do("click LanguageManager ToggleLanguage", "wait 0.1");
		Assert.Equal(5, Application.loadedLevel);
		Assert.Equal("เล่น", TextOf("Play"));
		Assert.Equal(1, PlayerPrefs.GetInt("language"));
	}

	[Fact]
	public void HomeOpensCreditsResetsAndQuitsAfterTheLastStage () {
		Open(12, 5, "star0=3");
		Do("click HomeScene ToggleCredit true");
		Assert.True(Find<HomeScene>().CreditWindow.activeSelf);
		// Resetting from home clears the stars and stage, then loads the world map at index 1.
		Do("click HomeScene ResetAllData", "wait 0.1");
		Assert.Equal(1, Application.loadedLevel);
		Assert.Equal(0, PlayerPrefs.GetInt("star0"));
		Assert.Equal(0, PlayerPrefs.GetInt("currentStage"));
		Do("click Worldmap ToggleHome", "wait 0.1", "click HomeScene PlayGame", "wait 0.1");
		Assert.Equal(1, Application.loadedLevel);

		// At stage 30 home opens the credits by itself, hides the buttons and sets the saved stage
		// back to 0.
		Open(30, 5);
		HomeScene home = Find<HomeScene>();
		Assert.True(home.CreditWindow.activeSelf && !home.ButtonsParent.activeSelf);
		Assert.False(home.CreditWindow.GetComponent<Button>().interactable);
		Assert.Equal(0, PlayerPrefs.GetInt("currentStage"));
		// The wait after 24 s and the one after 25 s pin the quit to between those two times.
		Do("wait 24");
		Assert.False(Engine.quit);
		Do("wait 1");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void WorldMapShowsProgressAndStartsTheChosenStage () {
		Open(12, 1, "star0=3\nstar1=1");
		Worldmap map = Find<Worldmap>();
		GameObject[] star = Find<WorldStar>().star;
		Assert.True(map.stage[1].activeSelf && !map.stage[0].activeSelf);
		Assert.True(star[2].GetComponent<Button>().interactable);
		Assert.False(star[3].GetComponent<Button>().interactable);
		// Child images 1 to 3 of stage 1's star are expected white, black, black, matching
		// star1=1.
		Assert.Equal(new[] { Color.white, Color.black, Color.black }, Enumerable.Range(1, 3).Select(n => star[1].transform.GetChild(n).GetComponent<Image>().color));
		Do("click Worldmap ToggleSetting");
		Assert.True(map.window[0].activeSelf);
		Do("click Worldmap ResetAllData", "wait 0.1");
		Assert.False(Find<WorldStar>().star[2].GetComponent<Button>().interactable);

		Do("click Worldmap ToggleSelectCharacter 4");
		Assert.True(Find<Worldmap>().window[1].activeSelf);
		// The stage picked in ToggleSelectCharacter 4 becomes currentStage once PlayGame loads
		// scene 3.
		Do("click Worldmap ToggleCharacterAt 0", "click Worldmap PlayGame", "wait 0.1");
		Assert.Equal(3, Application.loadedLevel);
		Assert.Equal(4, StageData.currentStage);
		Do("click GameManager BackToWorldMap", "wait 0.1", "click Worldmap ToggleSelectCharacter 0", "wait 0.1");
		Assert.Equal(2, Application.loadedLevel);
		Assert.Equal(2, StageData.selectedCharacter);
	}

	[Fact]
	public void CutsceneShowsEachLineThenGoesOn () {
		Open(0, 2);
		Assert.Equal("Glacier: Stage 1 begins", TextOf("Caption"));
		Assert.Equal("Glacier the Ice dragon", TextOf("Name"));
		Assert.True(Source(1, 2).isPlaying);
		Do("click CutsceneManager ShowText", "wait 1.5");
		Assert.Equal("Messe: Let's go!", TextOf("Caption"));
		Assert.Equal("Messe the Little girl", TextOf("Name"));
		Assert.True(Find<BackgroundManager>().CutsceneList[1].activeSelf);
		Assert.True(Source(1, 3).isPlaying && !Source(1, 2).isPlaying);
		Do("click CutsceneManager ShowText", "wait 0.1");
		Assert.Equal(3, Application.loadedLevel);

		// After the last stage the final line opens the ending, and 7 s later the game returns
		// home.
		Open(30, 2);
		Do("click CutsceneManager ShowText", "wait 1.5", "click CutsceneManager ShowText");
		Assert.True(Find<CutsceneManager>().Ending.activeSelf);
		Do("wait 7");
		Assert.Equal(5, Application.loadedLevel);
	}

	[Fact]
	public void TutorialFreezesTimeUntilItsLastLine () {
		Open(0, 3);
		Assert.Equal("Tap to throw a marble", TextOf("Caption"));
		Assert.False(Find<PlayerManager>().canShoot);
		Do("click TutorialManager ShowText");
		Assert.Equal("Three of a colour break", TextOf("Caption"));
		// The last line ends the tutorial, and shooting is allowed again after 2.1 s.
		Do("click TutorialManager ShowText", "wait 2.1");
		Assert.Null(Find<TutorialManager>());
		Assert.True(Find<PlayerManager>().canShoot);
	}

	[Fact]
	public void PuzzleStageBreaksThreeScoresAndWinsWhenCleared () {
		Open(12, 3);
		GameManager game = Find<GameManager>();
		Assert.Equal("Clear stage within 10 moves", game.noticeText.text);
		Assert.Equal("2-3", game.txtStage.text);
		Assert.Equal("Snow", game.bgImage.sprite.name);
		Assert.Equal(Color.black, game.txtScore.color);
		Assert.Null(Find<TutorialManager>());
		Assert.Equal(3, Object.FindObjectsOfType<Player>().Length);
		Do("aim 1 0", "click PlayerManager Shoot", "hit 0 1", "wait 0.5");
		Assert.True(Find<MarbleParent>().marbleData.All(row => row.All(m => m.isNull)));
		// The test expects 120 from one shot that clears the grid. The stage 18 panel shows the
		// same figure.
		Assert.Equal(30 + 9 * 10, game.score);
		Assert.True(game.star[1].activeSelf);
		Assert.True(game.winPanel.activeSelf);
	}

	[Fact]
	public void BombAndColourItemBreakTheirMarbles () {
		Open(5, 3);
		MarbleParent grid = Find<MarbleParent>();
		Marble item = grid.marbleData[0][5];
		Do("aim 5 0", "click PlayerManager Shoot", "hit 0 5", "wait 0.1");
		Assert.Equal(1, item.type);
		Assert.True(grid.marbleData[0][3].isNull && grid.marbleData[0][4].isNull && grid.marbleData[0][5].isNull);
		Do("aim 2 0", "click PlayerManager Shoot", "hit 0 2", "wait 0.1");
		Assert.True(grid.marbleData[0][1].isNull && grid.marbleData[0][2].isNull);
		Assert.False(grid.marbleData[0][0].isNull);
		// marbleCount is indexed by colour. Here only one colour-1 marble is left.
		Assert.Equal(new[] { 0, 1, 0, 0, 0, 0, 0, 0, 0 }, grid.marbleCount);
	}

	[Fact]
	public void BossTakesHitsAndIsBeatenAtZero () {
		Open(19, 4);
		BossMarble boss = Find<BossMarble>();
		Assert.Equal("Boss 2", boss.gameObject.name);
		Do("click PlayerManager Shoot", "hit boss", "wait 0.1");
		// One hit leaves HP at 10 without a win, and the second hit brings the win panel.
		Assert.Equal(10, boss.HP);
		Assert.False(Find<GameManager>().winPanel.activeSelf);
		Do("click PlayerManager Shoot", "hit boss", "wait 0.1");
		Assert.True(Find<GameManager>().winPanel.activeSelf);
	}

	[Fact]
	public void PanelsSaveStarsOnlyUpwardAndGoOn () {
		Open(18, 3);
		Do("aim 1 0", "click PlayerManager Shoot", "hit 0 1", "wait 0.1");
		Assert.Equal("120", TextOf("PanelScore"));
		Assert.Equal(2, PlayerPrefs.GetInt("star18"));
		Do("click WinPanel Win true", "wait 0.1");
		Assert.Equal(19, StageData.currentStage);
		Assert.Equal(2, Application.loadedLevel);

		// A saved 3 stays at 3 after a win that would earn fewer, so stars are only ever raised.
		Open(12, 3, "star12=3");
		Do("click GameManager RestartGame", "wait 2.5", "aim 1 0", "click PlayerManager Shoot", "hit 0 1", "wait 0.1");
		Assert.Equal(3, PlayerPrefs.GetInt("star12"));
		Do("click WinPanel Win true", "wait 0.1");
		Assert.Equal(13, StageData.currentStage);
		Assert.Equal(3, Application.loadedLevel);

		Do("wait 2.5");
		// Ten shots that leave the play area end in the lose panel and start music track 6.
		for(int n = 0; n < 10; n++) Do("click PlayerManager Shoot", "out", "wait 0.1");
		Assert.True(Find<GameManager>().losePanel.activeSelf);
		Assert.True(Source(1, 6).isPlaying);
		Do("click WinPanel Lose", "wait 0.1");
		Assert.Equal(1, Application.loadedLevel);
		// Losing stores nothing for the stage, so its star count stays 0.
		Assert.Equal(0, GameProgress.star[13]);
	}

	[Fact]
	public void SlidersSetVolumesAndOneTrackPlays () {
		Open(0, 1);
		AudioManager audio = Find<AudioManager>();
		Assert.True(Source(1, 1).isPlaying);
		audio.slider_music.value = 0.8f;
		audio.slider_sfx.value = 0.3f;
		Do("click AudioManager VolumeMusic", "click AudioManager VolumeSFX");
		Assert.Equal(0.4f, Source(1, 0).volume, 3);
		Assert.Equal(0.3f, Source(0, 1).volume, 3);
		Do("click AudioManager PlayMusic 3");
		Assert.True(Source(1, 3).isPlaying && !Source(1, 1).isPlaying);
	}

	[Fact]
	public void ProgressSurvivesARestartUntilWiped () {
		Open(12, 3);
		Do("aim 1 0", "click PlayerManager Shoot", "hit 0 1", "wait 0.1", "click WinPanel Win true", "wait 0.1", "click GameManager BackToWorldMap", "wait 0.1");
		Start(true);
		Assert.Equal(13, StageData.currentStage);
		Assert.Equal(2, GameProgress.star[12]);
		Assert.Equal(LanguageManager.Mode.English, LanguageManager.mode);

		// The component wipes the preferences on the next frame, so the restart finds no progress
		// and no language.
		new GameObject("Wipe").AddComponent<PrayerPrefDelete>();
		Do("wait 0.1");
		Start(true);
		Assert.Equal(0, GameProgress.star[12]);
		Assert.True(Find<LoadingScene>().languagePanel.activeSelf);
	}

	[Fact]
	public void ThreeOfAColourBreakAndWhatHangsFromThemFalls () {
		Open(4, 3);
		MarbleParent grid = Find<MarbleParent>();
		Marble hanging = grid.marbleData[1][0];
		// Colour 1 thrown at [0][1] from direction 5 makes three of that colour with its
		// neighbours. The marble hanging below them is released as physics.
		Throw(1, 0, 1, 5);
		Assert.True(grid.marbleData[0][0].isNull && grid.marbleData[0][1].isNull && grid.marbleData[1][1].isNull);
		Assert.True(grid.marbleData[1][0].isNull);
		Assert.False(hanging.rb.isKinematic);
		// That is 10 for each of the three broken and 20 for the one that falls.
		Assert.Equal(3 * 10 + 20, Find<GameManager>().score);
		Assert.Equal(new[] { 3, 1, 2, 0, 0, 0, 0, 0, 0 }, grid.marbleCount);
	}

	[Fact]
	public void TwoDoNotBreakAndATakenOrOutsideSlotMovesAside () {
		Open(4, 3);
		// Only two of colour 0 touch, so nothing breaks, the marble takes slot [1][1] and the turn
		// sets reset.
		Marble loose = Throw(0, 0, 1, 4);
		MarbleParent grid = Find<MarbleParent>();
		Assert.Same(loose, grid.marbleData[1][1]);
		Assert.False(grid.marbleData[1][2].isNull);
		Assert.Equal(0, Find<GameManager>().score);
		Assert.True(PlayerManager.reset);

		Open(4, 3);
		// From direction 2 the marble's first slot is taken or off the grid, so it is placed at
		// [1][1] instead.
		loose = Throw(0, 0, 2, 2);
		Assert.Same(loose, Find<MarbleParent>().marbleData[1][1]);
	}

	[Fact]
	public void TurnEndsInALossWithNoMarblesAndAnEmptyBossGridDoesNotWin () {
		Open(4, 3);
		// With no marbles left, the turn ends in a loss and reset stays false.
		Find<GameManager>().marbleleft = 0;
		Throw(0, 0, 1, 4);
		Assert.True(Find<GameManager>().losePanel.activeSelf);
		Assert.False(PlayerManager.reset);

		// On a boss stage, emptying the grid's top row does not bring a win.
		Open(9, 4);
		Throw(1, 0, 1, 4);
		Assert.True(Find<MarbleParent>().marbleData[0].All(m => m.isNull));
		Assert.False(Find<GameManager>().winPanel.activeSelf);
		Assert.True(PlayerManager.reset);
	}
}
