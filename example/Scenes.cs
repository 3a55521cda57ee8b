/*
 * Builds the scenes "Intro", "Menu" and "Game" in code: Register stores one builder per name in
 * Host.scenes, and each builder creates GameObjects with Obj, attaches components with Add and
 * fills in their public fields. Game wires up the runner under a moving Player root, the layered
 * background, the intro camera, the spawner and its chunk prefabs, and the UI. Chunk, Chunks and
 * Tutorial build those prefabs; they place hazards with Put and triggers with Zone. Art, Sprites
 * and Label return renderers, sprite arrays and texts so that callers can store them in other
 * components. Several scripts are added disabled.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// The scenes "Intro", "Menu" and "Game", built in code from what the scripts look up, as the host would load them.
// Sprites and clips are blank placeholders; positions are in world units (the UI's in canvas pixels).
public static class Scenes
{
	/// <summary>
	/// The nine kinds that every difficulty chunk receives. Chunks rotates their order per chunk
	/// index, and Put gives "Cage" and the four blocking kinds their own handling.
	/// </summary>
	static readonly string[] kinds = { "MiniPickup", "Rock", "Geyser", "Fox", "Cage", "FireSpirit", "Lava", "FireBall", "Death" };

	/// <summary>
	/// Must run before any "load" of these names; Play's static constructor calls it once for the
	/// whole test run.
	/// </summary>
	public static void Register()
	{
		Host.scenes["Intro"] = Intro;
		Host.scenes["Menu"] = Menu;
		Host.scenes["Game"] = Game;
	}

	static void Intro()
	{
		// Eye tags this camera "MainCamera", so it is the one Camera.main returns, and the Play
		// helpers convert between screen and world through it.
		Eye(Obj("Main Camera", null, 0, 0, -10));
		Introduction intro = Add<Introduction>(Obj("Introduction"));
		intro.waitTime = 2;
		GameObject story = Obj("Story");
		Add<Image>(story);
		Label(Obj("Page", story), "Far away, a village sleeps below the volcano...");
		// The story has a single page: the "Story" image, whose child "Page" carries the first
		// text. StartTests expects Page to be hidden at first and shown after two seconds.
		intro.storySprites = new[] { story };
		intro.studioLogo = Add<Image>(Obj("StudioLogo"));
		intro.textObj = Label(Obj("StoryText"), "");
		GameObject music = Obj("MusicManager");
		AudioSource source = Add<AudioSource>(music);
		MusicDestroy tracks = Add<MusicDestroy>(music);
		// The same clip is both what plays on awake and MusicDestroy's start track. Its second
		// argument matches StartTests, where "start" still plays at 4.8 s and "loop" has taken
		// over by 5 s.
		source.clip = tracks.startTrack = new AudioClip("start", 5);
		tracks.loopingTrack = new AudioClip("loop", 60);
		source.playOnAwake = true;
	}

	static void Menu()
	{
		Eye(Obj("Main Camera", null, 0, 0, -10));
		Add<MainMenu>(Obj("MainMenu"));
		GameObject logo = Obj("Logo");
		// A 20 by 4 sprite that CenterLogo places; StartTests expects it at (0, 1, 0) with scale
		// 0.7.
		Art(logo, "logo", 20, 4);
		Add<CenterLogo>(logo);
	}

	static void Game()
	{
		// Player is the moving root. The main camera, the capsule and the background are its
		// children, so they travel with it while the chunks stay in place.
		GameObject player = Obj("Player");
		Camera_Movement run = Add<Camera_Movement>(player);
		// Starts disabled; RunTests expects it enabled once the intro camera has reached the main
		// camera.
		run.enabled = false;
		run.speed = 2;
		run.distCheckpointGap = 50;
		// Sits 2 below the player in y and 10 back in z, so it follows the run.
		Eye(Obj("Main Camera", player, 0, -2, -10));

		GameObject capsule = Obj("Capsule", player);
		// The runner is found by the "Player" tag and sits on the "Sphere" layer, away from the
		// "Ignore Raycast" layer that Zone gives to triggers.
		capsule.tag = "Player";
		capsule.layer = LayerMask.NameToLayer("Sphere");
		Art(capsule, "runner", 1, 1.4f);
		BoxCollider2D body = Add<BoxCollider2D>(capsule);
		// The full-height box is 1 by 1.4 and shifted half a unit right. RunnerTests expects
		// ducking to change it to 0.7 high at offset y -0.35 and releasing to restore these
		// values.
		body.size = new Vector2(1, 1.4f);
		body.offset = new Vector2(0.5f, 0);
		Add<Rigidbody2D>(capsule);
		Add<Animator>(capsule);
		SoundEffects effects = Add<SoundEffects>(capsule);
		effects.geyser = new AudioClip("geyser", 1);
		effects.collisionClip = new AudioClip("collision", 1);
		effects.menuClick = new AudioClip("click", 1);
		effects.pickup = new AudioClip("pickup", 1);
		effects.vine = new AudioClip("vine", 1);
		effects.lava = new AudioClip("lava", 1);
		effects.jumpLava = new AudioClip("jumpLava", 1);
		effects.killwall = new AudioClip("killwall", 1);
		Add<CollisonManagement>(capsule).speed = 10;
		Character_Movement moves = Add<Character_Movement>(capsule);
		moves.enabled = false;
		// The big jump force is twice the normal one; RunnerTests reads a vertical velocity of 8
		// after a tap and 16 after a swipe up in a geyser.
		moves.jumpForce = 400;
		moves.bigJumpForce = 800;
		moves.touchLength = 50;

		GameObject background = Obj("Background", player);
		// Four volcano sprites, "volcano0" to "volcano3", each 8 by 5. Volcano and NextVolcano
		// start with the first two, and CheckpointsBringTheNextSections expects Volcano to show
		// "volcano1" later.
		Add<BackGroundManager>(background).volcano = Sprites("volcano", 4, 8, 5);
		GameObject volcano = Obj("Volcano", background, 6, 1);
		Art(volcano, "volcano0", 8, 5);
		Art(Obj("NextVolcano", volcano), "volcano1", 8, 5);
		// Each layer has three visible 40-wide sections built from "<layer>1-i", hidden
		// "NextSection" children from "<layer>2-i" and a section3 array from "<layer>3-i". For
		// example, SkyLayer gets Section0 to Section2 at x 0, 40 and 80.
		foreach (string name in new[] { "SkyLayer", "MountainLayer", "HillLayer", "ForegroundLayer" })
		{
			GameObject layer = Obj(name, background);
			BackgroundLayer scroll = Add<BackgroundLayer>(layer);
			scroll.enabled = false;
			scroll.speed = 5;
			scroll.slowSpeed = 0.5f;
			scroll.startSpeed = 1;
			scroll.section3 = Sprites(name + "3-", 3, 40, 10);
			GameObject next = Obj("NextSection", layer);
			// The next sections start with their renderers off, so only the current three are
			// drawn.
			for (int i = 0; i < 3; i++) Art(Obj("Next" + i, next), name + "2-" + i, 40, 10).enabled = false;
			for (int i = 0; i < 3; i++) Art(Obj("Section" + i, layer, i * 40), name + "1-" + i, 40, 10);
		}

		// Not under Player: it starts 8 units up, and RunTests expects it at the main camera's
		// position within about two seconds, after which it is disabled.
		GameObject introCamera = Obj("Intro Camera", null, 0, 8, -10);
		Add<Camera>(introCamera);
		Add<IntroCamera>(introCamera).speed = 5;

		SpawnController spawner = Add<SpawnController>(Obj("Spawner"));
		spawner.fireBallSpeed = 4;
		spawner.friendEscapeSpeed = 5;
		// RunTests expects exactly 8 children under Spawner, the village included.
		spawner.maxSpawned = 8;
		spawner.bgMan = background;
		spawner.dif1PercentCap = new[] { 100, 60, 30, 10 };
		spawner.dif2PercentCap = new[] { 100, 100, 80, 50 };
		// The village is 30 wide, so its exit trigger at x 12 lies inside its right half (the
		// half-width is 15), 5 below centre.
		spawner.village = Chunk("Village", 30);
		Add<AllowMovement>(Zone("VillageExit", spawner.village, 12, -5, "Village", 1, 4)).turnOnMovement = true;
		spawner.tutorialChunks = new[]
		{
			Tutorial("JumpTutorial", "Pickup", "MiniPickup", "Jump", "Rock"),
			Tutorial("DuckTutorial", "Duck", "FireSpirit"),
			Tutorial("GeyserTutorial", "Geyser", "Geyser"),
			Tutorial("SaveFriendTutorial", "FreeFriend", "Cage")
		};
		// tutorialChunks[3] is SaveFriendTutorial, so this trigger closes the last tutorial.
		Add<EndTutorial>(Zone("EndTutorial", spawner.tutorialChunks[3], 14, -5, "Untagged", 1, 4));
		// Difficulties 0, 1 and 2 give chunk IDs 1–4, 11–14 and 21–24.
		spawner.dif1Chunks = Chunks(0);
		spawner.dif2Chunks = Chunks(1);
		spawner.dif3Chunks = Chunks(2);

		GameObject events = Obj("EventSystem");
		Add<EventSystem>(events);
		// Pause and GooglePlayManagement share the EventSystem object, which is why the tests send
		// menu clicks such as "click EventSystem Settings" to it.
		Pause pause = Add<Pause>(events);
		pause.pauseImg = new Sprite("pause", 1, 1);
		pause.playImg = new Sprite("play", 1, 1);
		Add<GooglePlayManagement>(events);

		// Only the root gets a RectTransform, sized to the screen; the UI children below are plain
		// GameObjects.
		GameObject ui = UIObj("UI", null);
		((RectTransform)ui.transform).rect = new Rect(0, 0, Screen.width, Screen.height);
		GameObject ingame = Obj("IngameUI", ui);
		IngameUIManager scores = Add<IngameUIManager>(ingame);
		scores.fadeTime = 1;
		scores.miniScore = 10;
		scores.superScore = 100;
		scores.comboMulti = 5;
		Label(Obj("Points", Obj("ScoreText", ingame)), "0");
		GameObject combo = Obj("ComboPop", Obj("Combo UI", ingame));
		Label(combo, "0");
		Label(Obj("ComboText", combo), "Combo");
		run.distanceText = Label(Obj("DistanceText", ingame), "0m");
		Add<Image>(Obj("PauseButton", ui)).sprite = pause.pauseImg;
		Label(Obj("TaptoStartText", ui), "Tap to start");
		GameObject pauseUI = Obj("PauseUI", ui);
		Add<Image>(Obj("DarkScreen", pauseUI));
		// PauseMenuBG sits at x -640 in canvas pixels and carries the fire wall. The tests see it
		// move 30 to the right on leaving the village and 160 further when paused.
		GameObject fireWall = Obj("FireWall", Obj("PauseMenuBG", Obj("PauseMenu", pauseUI), -640));
		Add<Animator>(fireWall);
		Art(fireWall, "firewall", 2, 10);
		Add<PositionOnScreen>(fireWall).pos = 1;
		GameObject settings = Panel("Settings UI", ui);
		GameObject music = Obj("MusicToggle", settings);
		Add<Toggle>(music);
		Add<MusicManager>(music);
		// SoundEffects keeps a reference to this toggle; TheEffectsToggleSilencesEveryEffect
		// expects that turning it off stops all Capsule sounds.
		effects.soundEffectsToggle = Add<Toggle>(Obj("EffectsToggle", settings));
		Label(Obj("Label", Obj("LogInOutButton", Panel("Leaderboard UI", ui))), "");
		GameObject death = Panel("DeathUI", ui);
		Label(Obj("Score", death), "");
		Label(Obj("Distance", death), "");
		Label(Obj("MaxMultiText", death), "");
		Add<ResetLevel>(Obj("ResetLevel", death));
		Label(Obj("Credits", Panel("CreditsUI", ui)), "Chase a Challenger");
		// The tutorial-end popup image starts hidden.
		Add<Image>(Obj("Image", Obj("EndTutPop", ui))).enabled = false;
		// An empty object; MenuTests expects it to be inactive while the game is paused.
		Obj("Collider", ui);
	}

	// a level chunk: its ID, its "Width" sprite for its length, ground under the runner, the onScreen trigger at its left edge
	static GameObject Chunk(string name, float width, int id = 0)
	{
		// Host.Prefab gives the template that the spawner clones ("Village(Clone)" in RunTests).
		// Ground is a width-wide box at y -7. The onScreen trigger sits at the left edge,
		// -width/2, and is 20 tall; for width 30 it lies at x -15.
		GameObject chunk = Host.Prefab(name);
		Add<ChunkID>(chunk).chunkID = id;
		Art(Obj("Width", chunk), "width", width, 1);
		Add<BoxCollider2D>(Obj("Ground", chunk, 0, -7)).size = new Vector2(width, 1);
		Add<onScreen>(Zone("onScreen", chunk, -width / 2, 0, "Untagged", 1, 20));
		return chunk;
	}

	// four chunks of a difficulty, each with every kind of thing the scripts handle
	static GameObject[] Chunks(int difficulty)
	{
		GameObject[] chunks = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			// Example: difficulty 1 and i = 2 give ID 13 and width 28.
			int id = difficulty * 10 + i + 1;
			float width = 20 + 4 * i;
			chunks[i] = Chunk("Chunk" + id, width, id);
			// All three path variants span the full chunk width at y -6.5. RunTests expects
			// spawned chunks to keep only one of them: PathDetail at first and PathDetailBurnt
			// after the checkpoints.
			foreach (string detail in new[] { "PathDetail", "PathDetailBurnt", "PathDetailBarren" }) Art(Obj(detail, chunks[i], 0, -6.5f), detail, width, 0.5f);
			// Spreads the kinds evenly at -w/2 + (k+1)·w/10. With width 20 that is x -8 to 8 in
			// steps of 2. The (k+i) rotation makes chunk i start with kinds[i]; chunk 1, for
			// example, opens with "Rock".
			for (int k = 0; k < kinds.Length; k++) Put(kinds[(k + i) % kinds.Length], chunks[i], -width / 2 + (k + 1) * width / (kinds.Length + 1));
		}
		return chunks;
	}

	// a tutorial chunk: for each (tutName, kind) pair a zone that teaches it, then its TutorialDone trigger
	static GameObject Tutorial(string key, params string[] zones)
	{
		GameObject chunk = Chunk(key, 30);
		// Zones come in (tutName, kind) pairs, so i steps by 2 and x = -8 + 5i. JumpTutorial gets
		// Pickup at -8 and Jump at 2; the TutorialDone trigger follows at 12.
		for (int i = 0; i < zones.Length; i += 2)
		{
			Add<TutorialsScript>(Zone(zones[i] + "Zone", chunk, -8 + 5 * i, -5, "Tutorial", 4, 4)).tutName = zones[i];
			Put(zones[i + 1], chunk, -8 + 5 * i);
		}
		// "JumpTutorial" becomes "JumpDone". tutName is the full key, the same PlayerPrefs key
		// that Play sets to 1 to mark a tutorial as done.
		Add<TutorialDone>(Zone(key.Replace("Tutorial", "Done"), chunk, 12, -5, "Untagged", 1, 4)).tutName = key;
		return chunk;
	}

	static void Put(string kind, GameObject chunk, float x)
	{
		// A cage is a "TrappedFriend" holder, with MoveFriend disabled, that contains a Friend
		// sprite and a "Cage"-tagged trigger carrying TrappedFriend. RunnerTests expects the
		// friend to run off once freed.
		if (kind == "Cage")
		{
			GameObject friends = Obj("TrappedFriend", chunk, x, -5.8f);
			Add<MoveFriend>(friends).enabled = false;
			GameObject friend = Obj("Friend", friends);
			Art(friend, "friend", 1, 1.4f);
			Add<Animator>(friend);
			GameObject cage = Zone("Cage", friends, 0, 0, "Cage", 1.5f, 2);
			Art(cage, "cage", 1.5f, 2);
			Add<TrappedFriend>(cage);
			return;
		}
		// Rock, Fox, FireSpirit and FireBall share the "Blocking" tag; every other kind is tagged
		// with its own name. FireBall floats higher, at y -4.5 instead of -5.8.
		bool blocking = kind == "Rock" || kind == "Fox" || kind == "FireSpirit" || kind == "FireBall";
		GameObject g = Zone(kind, chunk, x, kind == "FireBall" ? -4.5f : -5.8f, blocking ? "Blocking" : kind, 1, 1.4f);
		Art(g, kind, 1, 1.4f);
		if (kind == "MiniPickup") Add<Animator>(g);
		// The steam child starts inactive; RunnerTests expects it active after a big jump from the
		// geyser.
		if (kind == "Geyser") Art(Obj("Steam", g), "steam", 1, 4).gameObject.SetActive(false);
		if (kind == "FireBall")
		{
			Add<FireBall_Movement>(g);
			Add<RandomisePropertiesFireball>(g);
		}
		if (kind == "Rock")
		{
			RandomPropertiesRocks looks = Add<RandomPropertiesRocks>(g);
			looks.rock = new Sprite("rock", 1, 1);
			looks.stump = new Sprite("stump", 1, 1.4f);
			// Two edge colliders, both off. RunnerTests expects the first one enabled for a rock
			// and the second for a stump, and RandomPropertiesRocks removed afterwards.
			looks.rockCol = Add<EdgeCollider2D>(g);
			looks.stumpCol = Add<EdgeCollider2D>(g);
			looks.rockCol.enabled = looks.stumpCol.enabled = false;
		}
		if (kind == "Fox")
		{
			Add<Animator>(g);
			RandomPropertiesFox looks = Add<RandomPropertiesFox>(g);
			looks.whiteFox = new RuntimeAnimatorController("whiteFox");
			looks.redFox = new RuntimeAnimatorController("redFox");
		}
		if (kind == "FireSpirit")
		{
			Add<Animator>(g);
			RandomPropertiesFireSpirits looks = Add<RandomPropertiesFireSpirits>(g);
			looks.fs1 = new RuntimeAnimatorController("fireSpirit1");
			looks.fs2 = new RuntimeAnimatorController("fireSpirit2");
		}
	}

	// a trigger, on the "Ignore Raycast" layer so that the runner's downward ray sees only the ground
	static GameObject Zone(string name, GameObject parent, float x, float y, string tag, float width, float height)
	{
		// Obj places the trigger, and the box is centred on it with the given width and height.
		GameObject g = Obj(name, parent, x, y);
		g.tag = tag;
		g.layer = LayerMask.NameToLayer("Ignore Raycast");
		Add<BoxCollider2D>(g).size = new Vector2(width, height);
		return g;
	}

	static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
	{
		GameObject g = new GameObject(name);
		// The parent is set before localPosition, so x, y and z are relative to the parent
		// whenever there is one.
		if (parent != null) g.transform.parent = parent.transform;
		g.transform.localPosition = new Vector3(x, y, z);
		return g;
	}

	static GameObject UIObj(string name, GameObject parent)
	{
		GameObject g = new GameObject(name);
		// The RectTransform is added before parenting, so the object joins the UI with a rect
		// transform already in place.
		g.AddComponent<RectTransform>();
		if (parent != null) g.transform.parent = parent.transform;
		return g;
	}

	// a UI panel whose child 0 is the part that slides into view
	static GameObject Panel(string name, GameObject parent) => UIObj("Panel", UIObj(name, parent));

	static void Eye(GameObject g)
	{
		// The tag is what makes Camera.main find this camera.
		g.tag = "MainCamera";
		Add<Camera>(g);
	}

	static T Add<T>(GameObject g) where T : Component => g.AddComponent<T>();

	static SpriteRenderer Art(GameObject g, string sprite, float width, float height)
	{
		SpriteRenderer r = Add<SpriteRenderer>(g);
		// RunTests measures chunk length from the bounds of the "Width" sprite, so the width given
		// here must equal the chunk's length.
		r.sprite = new Sprite(sprite, width, height);
		return r;
	}

	static Sprite[] Sprites(string name, int count, float width, float height)
	{
		Sprite[] sprites = new Sprite[count];
		// Names run from name + "0" upward, for example "volcano0" to "volcano3".
		for (int i = 0; i < count; i++) sprites[i] = new Sprite(name + i, width, height);
		return sprites;
	}

	static Text Label(GameObject g, string text)
	{
		// Returns the Text so that callers can keep it, as in run.distanceText and intro.textObj.
		Text t = Add<Text>(g);
		t.text = text;
		return t;
	}
}
