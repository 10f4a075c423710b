// Plays the engine's part: builds the game's six scenes from its own components, then delivers
// typed commands as the engine would, as clicks, frames, aims and contacts.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Example {
	/// <summary>
	/// Builds the scene table, loads scene 0 and runs one frame so its components get Start before
	/// the first command. After that it reads one command per input line until input ends or
	/// Application.Quit sets Engine.quit.
	/// </summary>
	public static void Main () {
		Register();
		Engine.Load(0);
		Engine.Frame(0);
		string line;
		while(!Engine.quit && (line = Console.ReadLine()) != null) Command(line);
	}

	/// <summary>
	/// The scenes by the indexes the game loads.
	/// </summary>
	public static void Register () {
		// The order of these calls sets each build index: Loading 0, Worldmap 1, Cutscene 2,
		// Puzzle 3, Boss 4, Home 5. Both Application.LoadLevel overloads resolve against this
		// order.
		Scene("Loading", Loading);
		Scene("Worldmap", Map);
		Scene("Cutscene", Cutscene);
		Scene("Puzzle", () => Stage(false));
		Scene("Boss", () => Stage(true));
		Scene("Home", Home);
	}

	static void Scene (string name, Action build) {
		// Engine.Load sets Application.loadedLevel before calling this and wakes objects only
		// after build returns. So the builders below can set fields in any order before any Awake
		// runs.
		Engine.AddScene(name, () => {
			Console.WriteLine("scene " + Application.loadedLevel + " " + name);
			build();
		});
	}

	/// <summary>
	/// One command, then one frame without time passing, so a requested scene loads.
	/// </summary>
	public static void Command (string line) {
		string[] a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if(a.Length == 0) return;
		// Only hit and out use this marble: the first active one whose mp is unset, that is not
		// the empty-slot marble, and that is moving because Player.Shoot cleared isKinematic.
		// MarbleParent sets mp on grid marbles in Awake and PlaceMarble. Prefabs are outside the
		// scene and are never found.
		Marble loose = a[0] == "hit" || a[0] == "out" ? Object.FindObjectsOfType<Marble>().FirstOrDefault(m => m.mp == null && !m.isNull && !m.rb.isKinematic) : null;
		switch(a[0]) {
			case "click": Click(a); break;
			// Runs frames of 0.05 seconds until the time is covered, so "wait 1" is about twenty
			// frames, or fewer if the game quits.
			case "wait": Engine.Run(float.Parse(a[1], CultureInfo.InvariantCulture)); break;
			// Sets the point the next Shoot aims at. The Camera stub maps screen to world
			// unchanged, so these are world coordinates.
			case "aim": Input.mousePosition = new Vector3(float.Parse(a[1], CultureInfo.InvariantCulture), float.Parse(a[2], CultureInfo.InvariantCulture), 0); break;
			case "hit":
				// "hit boss" targets the first active BossMarble. Otherwise "hit i j" takes row i,
				// column j of the grid, so "hit 0 2" is the third slot of the top row. Both
				// numbers must be given and must lie inside the 8 by 6 grid.
				GameObject target = a[1] == "boss" ? Object.FindObjectOfType<BossMarble>()?.gameObject : Object.FindObjectOfType<MarbleParent>()?.marbleData[int.Parse(a[1])][int.Parse(a[2])].gameObject;
				// An empty slot holds the shared null marble, which counts as nothing to hit.
				if(loose == null || target == null || target.GetComponent<Marble>()?.isNull == true) Console.WriteLine("nothing to hit");
				else Contact(loose, target);
				break;
			case "out":
				if(loose == null) Console.WriteLine("nothing thrown");
				else Engine.Trigger(loose.gameObject, Object.FindObjectsOfType<Collider2D>().First(c => c.CompareTag("Bound")).gameObject);
				break;
			case "show":
				Console.WriteLine("scene " + Application.loadedLevel);
				foreach(Text t in Object.FindObjectsOfType<Text>()) Console.WriteLine("  " + t.gameObject.name + ": " + t.text);
				break;
			default: Console.WriteLine("unknown command: " + line); break;
		}
		// No time passes, but components added since the last frame get Start here.
		Engine.Frame(0);
	}

	/// <summary>
	/// A button press: the public method on the active component of that type.
	/// </summary>
	static void Click (string[] a) {
		// Looks the type up by its name in the game's assembly, so the command is "click T M" with
		// exact type and public method names. The first active component of that type receives the
		// call.
		Type type = typeof(GameManager).Assembly.GetType(a[1]);
		Object target = type == null ? null : Object.FindObjectOfType(type);
		MethodInfo method = target == null || a.Length < 3 ? null : type.GetMethod(a[2]);
		if(method == null) {
			Console.WriteLine("no such object: " + string.Join(" ", a.Skip(1)));
			return;
		}
		ParameterInfo[] p = method.GetParameters();
		// A method with a parameter gets the fourth word, converted to that parameter's type with
		// invariant culture, so "click T M 2" calls M(2).
		method.Invoke(target, p.Length == 0 ? null : new[] { Convert.ChangeType(a[3], p[0].ParameterType, CultureInfo.InvariantCulture) });
	}

	/// <summary>
	/// The thrown marble touches the target, arriving from where its flight came.
	/// </summary>
	public static void Contact (Marble loose, GameObject target) {
		// Puts the marble one unit short of the target along its flight. A velocity of (0, 10)
		// normalises to (0, 1), so the marble sits one unit below the target. A marble at rest
		// normalises to zero and lands on the target itself.
		loose.transform.position = target.transform.position - (Vector3)loose.rb.velocity.normalized;
		// The marble gets OnCollisionEnter2D first, then the target.
		Engine.Collide(loose.gameObject, target);
	}

	/// <summary>
	/// A new object starts as a scene root, and SetParent moves it under parent.
	/// </summary>
	static GameObject Go (string name, GameObject parent = null, bool active = true) {
		GameObject go = new GameObject(name);
		if(parent != null) go.transform.SetParent(parent.transform);
		go.SetActive(active);
		return go;
	}

	static T Add<T> (string name, GameObject parent = null, bool active = true) where T : Component, new() {
		return Go(name, parent, active).AddComponent<T>();
	}

	static Text Label (string name, GameObject parent = null, string text = "") {
		Text t = Add<Text>(name, parent);
		t.text = text;
		return t;
	}

	/// <summary>
	/// Sets the k-th of the numbered inspector fields: field, field2, field3, ...
	/// </summary>
	static void Set (object target, string field, int k, object value) {
		// With k 0 the name is used as given, and with k 1 or more the number k plus one is
		// appended. So Set(c, "BGM", 2, ...) writes BGM3.
		target.GetType().GetField(field + (k == 0 ? "" : "" + (k + 1))).SetValue(target, value);
	}

	/// <summary>
	/// A LanguageManager over texts made under parent, given as name, Thai, English, ...
	/// </summary>
	static void Language (GameObject parent, params string[] lines) {
		LanguageManager l = Add<LanguageManager>("LanguageManager");
		// The strings come in triples, and one or two left over at the end are dropped by the
		// integer division. The manager stays a root while each label goes under parent.
		l.textList = new Text[lines.Length / 3];
		l.thai = new string[l.textList.Length];
		l.english = new string[l.textList.Length];
		for(int k = 0; k < l.textList.Length; k++) {
			l.textList[k] = Label(lines[3 * k], parent);
			l.thai[k] = lines[3 * k + 1];
			l.english[k] = lines[3 * k + 2];
		}
	}

	static void Audio (int startMusic, GameObject sliders = null) {
		AudioManager a = Add<AudioManager>("AudioManager");
		a.startMusic = startMusic;
		// SFX gets two sources and Music seven, named from Track 0 upward. Volume sliders are made
		// only when an object to hold them is given.
		for(int k = 0; k < 2; k++) {
			GameObject group = Go(k == 0 ? "SFX" : "Music", a.gameObject);
			for(int n = 0; n < (k == 0 ? 2 : 7); n++) Add<AudioSource>("Track " + n, group);
		}
		if(sliders == null) return;
		a.slider_sfx = Add<Slider>("SFX volume", sliders);
		a.slider_music = Add<Slider>("Music volume", sliders);
	}

	static void Loading () {
		Add<GameMode>("GameMode").mode = GameMode.Mode.Build;
		Add<GameProgress>("GameProgress");
		// The language panel starts inactive and is handed to LoadingScene.
		GameObject panel = Go("LanguagePanel", null, false);
		Add<LoadingScene>("LoadingScene").languagePanel = panel;
		Language(panel, "Choose", "เลือกภาษา", "Choose a language");
	}

	static void Home () {
		HomeScene h = Add<HomeScene>("HomeScene");
		// The credit window starts hidden and carries a Button. The audio sliders go under the
		// settings button.
		h.CreditWindow = Go("CreditWindow", null, false);
		h.CreditWindow.AddComponent<Button>();
		Label("Credits", h.CreditWindow, "Thank you for playing / ขอบคุณที่เล่น");
		h.ButtonsParent = Go("Buttons");
		h.ButtonSetting = Go("ButtonSetting");
		Audio(0, h.ButtonSetting);
		Language(h.ButtonsParent, "Play", "เล่น", "Play", "Credit", "ผู้จัดทำ", "Credits");
	}

	static void Map () {
		Worldmap w = Add<Worldmap>("Worldmap");
		// Window 0 holds the sliders and the settings label, and window 1 holds the three
		// characters.
		w.window = new[] { Go("SettingWindow", null, false), Go("CharacterWindow", null, false) };
		w.stage = new GameObject[3];
		w.character = new GameObject[3];
		Audio(1, w.window[0]);
		WorldStar s = Add<WorldStar>("WorldStar");
		// Makes thirty stages, ten per world. When k is a multiple of ten the world is made first
		// so its stages can sit under it: k 13 becomes Stage 2-4 under World 2. WorldStar's star
		// array is not allocated here, so it must already hold thirty slots.
		for(int k = 0; k < 30; k++) {
			if(k % 10 == 0) w.stage[k / 10] = Go("World " + (k / 10 + 1), null, false);
			if(k < 3) w.character[k] = Go("Character " + (k + 1), w.window[1], false);
			s.star[k] = Go("Stage " + (k / 10 + 1) + "-" + (k % 10 + 1), w.stage[k / 10]);
			s.star[k].AddComponent<Button>();
			for(int n = 0; n < 4; n++) Add<Image>("Star " + n, s.star[k]);
		}
		Language(w.window[0], "Setting", "ตั้งค่า", "Settings");
	}

	static void Cutscene () {
		Audio(2);
		GameObject o = Go("Cutscene");
		CharFaceManager f = o.AddComponent<CharFaceManager>();
		BackgroundManager b = o.AddComponent<BackgroundManager>();
		CutsceneManager c = o.AddComponent<CutsceneManager>();
		f.FaceList = new GameObject[13];
		for(int k = 0; k < 13; k++) f.FaceList[k] = Go("Face " + k, null, false);
		f.txtName = Label("Name");
		b.CutsceneList = new GameObject[3];
		for(int k = 0; k < 3; k++) b.CutsceneList[k] = Go("Background " + k, null, false);
		// CutsceneManager and BackgroundManager share this one transition object.
		c.Transition = b.Transition = Go("Transition", null, false);
		c.Ending = Go("Ending", null, false);
		c.caption = Label("Caption");
		for(int k = 0; k < 8; k++) {
			// The value is shown one-based, so a 0 in haveCutscene reads as stage 1.
			int stage = CutsceneManager.haveCutscene[k] + 1;
			Set(c, "strArray", k, new[] { "กราเซีย: ด่าน " + stage + " เริ่มแล้ว", "เมสซี่: ไปกันเลย!" });
			Set(c, "strArrayEng", k, new[] { "Glacier: Stage " + stage + " begins", "Messe: Let's go!" });
			// Faces 0 and 2+k stay within the thirteen built, reaching face 9 at k 7. Backgrounds
			// k%3 and (k+1)%3 stay within the three.
			Set(c, "CharacterFace", k, new[] { 0, 2 + k });
			Set(c, "Background", k, new[] { k % 3, (k + 1) % 3 });
			Set(c, "BGM", k, new[] { 2, 3 });
		}
	}

	/// <summary>
	/// A puzzle or boss stage. The layout follows the stage: every third one from the first is a pair
	/// of one colour, the next three colours in pairs with one marble hanging under each pair, the
	/// next one colour with a bomb and a colour item.
	/// </summary>
	static void Stage (bool boss) {
		Audio(boss ? 4 : 3);
		GameManager g = Add<GameManager>("GameManager");
		g.mode = boss ? GameManager.Mode.Boss : GameManager.Mode.Puzzle;
		g.noticeMe = Go("Notice");
		g.noticeText = Label("NoticeText", g.noticeMe);
		g.txtStage = Label("Stage");
		g.txtScore = Label("Score");
		g.txtMarbleLeft = Label("MarbleLeft");
		g.MarbleLeft = 10;
		g.goal = new[] { 40, 80 };
		g.star = new[] { Go("Star 1"), Go("Star 2", null, false), Go("Star 3", null, false) };
		g.bgImage = Add<Image>("Background");
		g.bgSprite = new[] { new Sprite { name = "Ice" }, new Sprite { name = "Snow" }, new Sprite { name = "Castle" } };
		g.winPanel = Panel(g, true);
		g.losePanel = Panel(g, false);

		PlayerManager p = Add<PlayerManager>("PlayerManager");
		g.playerManager = p;
		p.gameManager = g;
		p.shootSpeed = 10;
		p.spawnPoint = new Transform[3];
		p.spawn = new Player[3];
		p.playerPrefab = new GameObject[3];
		GameObject[] marbles = new GameObject[4];
		// Four marble prefabs, types 0 to 3, indexed by type as Player.MarbleSpawn expects. Types
		// 7 and 8 lie beyond this array, so a player never draws them.
		for(int k = 0; k < 4; k++) marbles[k] = Engine.Prefab(MarbleObject(k, null).gameObject);
		for(int k = 0; k < 3; k++) {
			p.spawnPoint[k] = Go("Spawn " + k).transform;
			// Spawn points sit at x -2, 0 and 2.
			p.spawnPoint[k].position = new Vector3(2 * k - 2, -6, 0);
			Player player = Add<Player>("Character " + (k + 1));
			player.marblePrefab = marbles;
			p.playerPrefab[k] = Engine.Prefab(player.gameObject);
		}

		MarbleParent mp = Add<MarbleParent>("MarbleParent");
		mp.playerManager = p;
		p.marbleParent = mp;
		mp.rows = 8;
		mp.columns = 6;
		// The null marble is a root, not a child of MarbleParent, so MarbleParent's Awake neither
		// places nor counts it.
		mp.nullMarbleScript = Add<Marble>("NullMarble");
		mp.nullMarbleScript.isNull = true;
		mp.marbleBreak = Engine.Prefab(Go("MarbleBreak"));
		mp.marbleBreak.AddComponent<MarbleBreak>();
		int s = StageData.currentStage;
		// Stage 4 (4 % 3 is 1) gets top-row types 1,1,2,2,0,0, plus row-1 marbles under columns 0,
		// 2 and 4 of types 2, 0 and 1. Odd rows shift half a marble right, so each of these hangs
		// between its pair and differs from its colour. Stage 5 gets type 1 with a bomb (7) at
		// column 2 and an item (8) at column 5. Stage 3 gets two marbles of type 3.
		for(int j = 0; j < (s % 3 == 0 ? 2 : 6); j++) {
			Place(mp, 0, j, s % 3 == 1 ? (j / 2 + s) % 3 : s % 3 == 2 && j == 2 ? 7 : s % 3 == 2 && j == 5 ? 8 : s % 4);
			if(s % 3 == 1 && j % 2 == 0) Place(mp, 1, j, (j / 2 + 1 + s) % 3);
		}

		TutorialManager t = Add<TutorialManager>("TutorialManager");
		t.caption = Label("Caption", t.gameObject);
		for(int k = 0; k < 4; k++) {
			Set(t, "strArray", k, new[] { "แตะเพื่อขว้างลูกแก้ว", "เรียงสีเดียวกันสามลูกเพื่อทำลาย" });
			Set(t, "strArrayEng", k, new[] { "Tap to throw a marble", "Three of a colour break" });
		}
		Add<FontColorManager>("FontColorManager").textList = new[] { g.txtStage, g.txtScore, g.txtMarbleLeft };
		GameObject bound = Go("Bound");
		// The out command finds this collider by its tag.
		bound.tag = "Bound";
		bound.AddComponent<Collider2D>();
		if(!boss) return;
		BossManager bm = Add<BossManager>("BossManager");
		bm.boss = new GameObject[3];
		for(int k = 0; k < 3; k++) {
			bm.boss[k] = Go("Boss " + (k + 1), null, false);
			// Each boss starts inactive, tagged and with a collider, at 20 HP. BossMarble.UpdateHP
			// wins the stage once HP reaches 0 or below.
			bm.boss[k].tag = "BossMarble";
			bm.boss[k].AddComponent<Collider2D>();
			bm.boss[k].AddComponent<BossMarble>().HP = 20;
		}
	}

	static Marble MarbleObject (int type, GameObject parent) {
		Marble m = Add<Marble>("Marble " + type, parent);
		m.type = type;
		m.gameObject.tag = "Marble";
		// Marbles start kinematic, so grid marbles and held copies are never taken as the thrown
		// marble by Command.
		m.gameObject.AddComponent<Rigidbody2D>().isKinematic = true;
		m.gameObject.AddComponent<Collider2D>();
		m.gameObject.AddComponent<Animator>();
		return m;
	}

	static void Place (MarbleParent mp, int i, int j, int type) {
		Marble m = MarbleObject(type, mp.gameObject);
		m.i = i;
		m.j = j;
		// Position applies the row shift: Position(1, 2) is (2.5, -0.866, 0) from MarbleParent's
		// position.
		m.transform.position = mp.Position(i, j);
	}

	static GameObject Panel (GameManager g, bool win) {
		GameObject o = Go(win ? "WinPanel" : "LosePanel", null, false);
		WinPanel w = o.AddComponent<WinPanel>();
		w.gameManager = g;
		// Both panels get three hidden characters. The win panel also gets three hidden stars and
		// a next-stage label.
		w.player = Go("Characters", o).transform;
		for(int k = 0; k < 3; k++) Go("Character " + (k + 1), w.player.gameObject, false);
		if(win) {
			w.star = Go("Stars", o).transform;
			for(int k = 0; k < 3; k++) Go("Star " + (k + 1), w.star.gameObject, false);
			w.txtnextstage = Label("NextStage", o, "Next stage");
		}
		w.txtScore = Label("PanelScore", o);
		w.txtStage = Label("PanelStage", o);
		return o;
	}
}
