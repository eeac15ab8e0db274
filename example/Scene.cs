/*
 * Builds the game's scene in code on the engine stubs and turns typed commands into input. Build
 * wires every component, prefab and page; Run changes the Input stub or sends messages to objects
 * and then steps Engine.RunFrame for the needed frames; PrintScreen reports what active objects
 * show or play.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// The scene that Unity would load, built in code with every field wired as the editor would, and the
/// typed commands that stand in for the player's fingers.
/// </summary>
public static class Scene
{
	static T Add<T>(GameObject obj) where T : Component, new()
	{
		return obj.AddComponent<T>();
	}

	/// <summary>
	/// A null parent gives a root object, whose local position is also its world position.
	/// </summary>
	static GameObject Make(string name, Transform parent, float x = 0, float y = 0, float z = 0)
	{
		GameObject obj = new GameObject(name);
		obj.transform.SetParent(parent);
		obj.transform.localPosition = new Vector3(x, y, z);
		return obj;
	}

	/// <summary>
	/// T must be UISprite or UILabel: a sprite takes spriteOrText as its sprite name, or its object
	/// name when null; anything else is treated as a label, whose text is spriteOrText or empty.
	/// </summary>
	static T Widget<T>(string name, Transform parent, string spriteOrText = null) where T : UIWidget, new()
	{
		T widget = Add<T>(Make(name, parent));
		if (widget is UISprite)
			(widget as UISprite).spriteName = spriteOrText ?? name;
		else
			(widget as UILabel).text = spriteOrText ?? "";
		return widget;
	}

	/// <summary>
	/// Build passes a null key for the yes/no question, since MenuYesNo sets the key on each entry.
	/// </summary>
	static UILocalize Localized(string name, Transform parent, string key)
	{
		UILocalize localize = Add<UILocalize>(Widget<UILabel>(name, parent).gameObject);
		localize.key = key;
		return localize;
	}

	/// <summary>
	/// The page's m_state is what Menu.RegisterPage files it under, and the tween's finish calls
	/// OnFadeComplete; each button becomes a sprite both named after and showing that name.
	/// </summary>
	static T Page<T>(string name, Transform parent, Menu.eMenuStates state, params string[] buttons) where T : MenuBasePage, new()
	{
		GameObject obj = Make(name, parent);
		Add<UIPanel>(obj);
		TweenAlpha tween = Add<TweenAlpha>(obj);
		T page = Add<T>(obj);
		page.m_state = state;
		tween.onFinished = page.OnFadeComplete;
		foreach (string button in buttons)
			Widget<UISprite>(button, obj.transform);
		return page;
	}

	static GameObject Shown<T>(string name, Transform parent, float x, float y, float z) where T : Renderer, new()
	{
		GameObject obj = Make(name, parent, x, y, z);
		Add<T>(obj);
		return obj;
	}

	static GameObject Prefab(GameObject root)
	{
		Engine.MakePrefab(root);
		return root;
	}

	/// <summary>
	/// gloves holds x, y pairs, so its length must be even; each glove sits at that x and y and z
	/// -17, the target's depth. LevelPrefab(2, 0.1f, 2.5f, -3.1f, 4f) gives Glove1 at (0.1, 2.5,
	/// -17) and Glove2 at (-3.1, 4, -17).
	/// </summary>
	static GameObject LevelPrefab(int number, params float[] gloves)
	{
		GameObject obj = new GameObject("Level" + number);
		Level level = Add<Level>(obj);
		level.m_lvlNo = number;
		for (int i = 0; i < gloves.Length; i += 2)
		{
			GameObject glove = Shown<Renderer>("Glove" + (i / 2 + 1), obj.transform, gloves[i], gloves[i + 1], -17);
			Add<Glove>(glove);
			Add<SphereCollider>(glove).radius = 0.6f;
			Add<AudioSource>(glove);
		}
		return Prefab(obj);
	}

	static GameObject EffectPrefab(string name)
	{
		GameObject obj = Shown<Renderer>(name, null, 0, 0, 0);
		Add<ParticleSystem>(obj);
		Add<VFX>(obj);
		return Prefab(obj);
	}

	/// <summary>
	/// Builds the scene on a new, empty stage: cameras, the game, the pitcher, balls, levels, effects, audio,
	/// the stats, the menu and every page.
	/// </summary>
	public static void Build()
	{
		Engine.Reset();
		Screen.width = 1000;
		Screen.height = 800;

		// The main camera starts at CamPos's position and angles; CameraManager stores that start
		// in Start and returns to it in GoBack.
		GameObject camPos = Make("CamPos", null, -1.5f, 2.6f, 3);
		camPos.transform.eulerAngles = new Vector3(4.51799f, -180, 0);
		GameObject mainCamera = Make("Main Camera", null, -1.5f, 2.6f, 3);
		mainCamera.transform.eulerAngles = camPos.transform.eulerAngles;
		Camera.main = Add<Camera>(mainCamera);
		CameraManager cameraManager = Add<CameraManager>(mainCamera);

		GameObject ui = Make("UI Root", null);
		Camera uiCamera = Add<Camera>(Make("UI Camera", ui.transform));
		uiCamera.orthographic = true;

		GameObject pitcherObj = Make("Pitcher", null, -1.5f, 0, 1.5f);
		pitcherObj.transform.eulerAngles = new Vector3(0, 180, 0);
		Add<Renderer>(pitcherObj);
		Animator animator = Add<Animator>(pitcherObj);
		animator.m_state = "IdleFirst";
		animator.m_enterOnValue[0] = "IdleFirst";
		animator.m_enterOnValue[1] = "Grab";
		// GameThrow passes 3 to Game.SetAnimationState on entering, and index 3 here is given the
		// Throw state.
		animator.m_enterOnValue[3] = "Throw";
		animator.m_clips["Grab"] = new KeyValuePair<float, string>(1.2f, "GrabIdle");
		animator.m_clips["Throw"] = new KeyValuePair<float, string>(0.8f, "IdleFirst");
		Add<Pitcher>(pitcherObj);
		GameObject hand = Make("RightHand", pitcherObj.transform, 0.3f, 1.4f, 0);

		GameObject ballPrefab = Shown<Renderer>("Ball", null, 0, 0, 0);
		Add<Ball>(ballPrefab);
		// BallSpawner.BallUnpicked also makes each laid-out ball kinematic with zero velocity.
		Add<Rigidbody>(ballPrefab).isKinematic = true;
		Add<SphereCollider>(ballPrefab).radius = 0.1f;
		Add<TrailRenderer>(ballPrefab).enabled = false;
		Prefab(ballPrefab);

		GameObject spawnerObj = Make("BallSpawner", null);
		BallSpawner spawner = Add<BallSpawner>(spawnerObj);
		spawner.m_ballPrefab = ballPrefab;
		// Five points at x -0.6, y 1, z 1.2 down to 0.4 in steps of 0.2; BallSpawner makes one
		// ball per point, so a set holds five.
		spawner.m_spawnPoints = Enumerable.Range(0, 5).Select(i => Make("Spawn" + (i + 1), spawnerObj.transform, -0.6f, 1, 1.2f - 0.2f * i).transform).ToArray();

		GameObject gameObj = Make("Game", null);
		Game game = Add<Game>(gameObj);
		GameManager gameManager = Add<GameManager>(gameObj);
		Add<TrajectoryHelper>(gameObj);
		gameManager.m_hardLevelStartIndex = 1;
		// Each level goes into its own one-level list, in order 1, 2, 3, with one, two and three
		// gloves; level 1's single glove sits exactly at the target, (-1.5, 3.2, -17).
		foreach (GameObject level in new[] { LevelPrefab(1, -1.5f, 3.2f), LevelPrefab(2, 0.1f, 2.5f, -3.1f, 4f), LevelPrefab(3, 0.6f, 2f, -1.5f, 4.3f, -3.6f, 2f) })
		{
			GameManager.Lvl lvl = new GameManager.Lvl { m_levelPrefab = level };
			gameManager.m_levelLists.Add(new GameManager.LvlList { m_levels = new List<GameManager.Lvl> { lvl } });
		}

		game.m_cameraManager = cameraManager;
		game.m_CamPos = camPos;
		game.m_pitcher = pitcherObj;
		game.m_fakeBall = Shown<Renderer>("FakeBall", hand.transform, 0, 0, 0.1f);
		game.m_fakeBall.SetActive(false);
		game.m_pickPosOffset = new Vector3(0, 0, 0.1f);
		game.m_ballPickLerp = 8;
		// TrajectoryHelper shows the arc only once the state's timer reaches 0.3 seconds.
		game.m_waitBeforeDrawingLine = 0.3f;
		game.m_target = Shown<Renderer>("Target", null, -1.5f, 3.2f, -17).transform;
		GameObject line = Shown<LineRenderer>("Trajectory", null, 0, 0, 0);
		game.m_lineRenderer = line.GetComponent<LineRenderer>();
		// All three transforms are the Trajectory object, which starts inactive until
		// UpdateLineRenderer shows it.
		game.m_lineRendererTransform = game.m_lineRendererChild = game.m_lineRendererExit = line.transform;
		line.SetActive(false);
		game.m_nGUICamera = uiCamera;
		game.m_gloveHitEffect = EffectPrefab("GloveHitEffect");
		game.m_bombHitEffect = EffectPrefab("BombHitEffect");
		game.m_groundDust = Make("GroundDust", null);
		game.m_glassSpark = Add<ParticleSystem>(Make("GlassSpark", null));
		game.m_musicSound = Add<AudioSource>(Make("Music", null));
		game.m_ambientSound = Add<AudioSource>(Make("Ambient", null));
		game.m_ExplosionMusic = Add<AudioSource>(Make("Explosion", null));
		game.m_musicVolumeMenu = 1;
		game.m_musicVolumeGame = 0.4f;

		GameObject hud = Make("TapRect", ui.transform);
		string[] tapNames = { "CornerTopLeft", "CornerTopRight", "CornerBottomLeft", "CornerBottomRight", "HintTap", "HintDrag", "HintRelease", "HintTryAgain", "HintWellDone" };
		game.m_tapRect = tapNames.Select(n => Widget<UISprite>(n, hud.transform)).ToArray();
		// Only the first four sprites, the corners, get a TweenAlpha, so they must stay first in
		// tapNames.
		game.m_tapRectTween = game.m_tapRect.Take(4).Select(s => Add<TweenAlpha>(s.gameObject)).ToArray();
		game.m_doubleHit = Add<TweenAlpha>(Widget<UISprite>("DoubleHit", hud.transform).gameObject);
		game.m_doubleHit.gameObject.SetActive(false);
		game.m_sorryTimeOut = Widget<UISprite>("SorryTimeOut", hud.transform).gameObject;
		game.m_sorryTimeOut.SetActive(false);

		Menu menu = Add<Menu>(Make("Menu", null));
		menu.m_musicSource = game.m_musicSound;
		menu.m_ambientSource = game.m_ambientSound;

		MenuMainMenu mainMenu = Page<MenuMainMenu>("MainMenu", ui.transform, Menu.eMenuStates.MS_MAIN_MENU, "ButtonPlay", "ButtonSettings", "ButtonLeaderboard", "ButtonInvite", "ButtonDisableAds");
		mainMenu.m_inviteLabel = Localized("InviteLabel", mainMenu.transform, "InviteFriends");
		Page<MenuInGame>("InGame", ui.transform, Menu.eMenuStates.MS_INGAME, "ButtonPause");
		Page<MenuPause>("Pause", ui.transform, Menu.eMenuStates.MS_PAUSE, "ButtonResume", "ButtonHome", "ButtonRestart");

		MenuGameOver gameOver = Page<MenuGameOver>("GameOver", ui.transform, Menu.eMenuStates.MS_GAME_OVER, "ButtonPlayAgain", "ButtonHome", "ButtonFacebook", "ButtonTwitter", "ButtonLeaderboardSubmit");
		gameOver.m_medalToScore = new[] { 5, 15, 35 };
		gameOver.m_medals = Enumerable.Range(1, 3).Select(i => Widget<UISprite>("Medal" + i, gameOver.transform).gameObject).ToArray();
		gameOver.m_newImage = Widget<UISprite>("New", gameOver.transform).gameObject;
		gameOver.m_shareLabel = Localized("ShareLabel", gameOver.transform, "Share");
		gameOver.m_twitterShareLabel = Localized("TwitterLabel", gameOver.transform, "Share");
		GameStats stats = Add<GameStats>(Make("GameStats", null));
		stats.m_gameOverscoreLabel = Widget<UILabel>("Score", gameOver.transform);
		stats.m_BestScorelabel = Widget<UILabel>("Best", gameOver.transform);

		MenuSettings settings = Page<MenuSettings>("Settings", ui.transform, Menu.eMenuStates.MS_SETTINGS, "ButtonMusic", "ButtonSfx", "ButtonLanguage", "ButtonAbout", "ButtonMoreGames", "ButtonTalkToUs", "ButtonRestore", "ButtonBack");
		settings.m_musicIcon = Widget<UISprite>("MusicIcon", settings.transform, "Ticked");
		settings.m_sfxIcon = Widget<UISprite>("SfxIcon", settings.transform, "Ticked");

		MenuLeaderboard leaderboard = Page<MenuLeaderboard>("Leaderboard", ui.transform, Menu.eMenuStates.MS_LEADERBOARD, "ButtonSecondary", "ButtonBack");
		leaderboard.m_message = Widget<UILabel>("Message", leaderboard.transform);
		leaderboard.m_primary = Localized("Primary", leaderboard.transform, "Frnd");
		leaderboard.m_secondary = Localized("Secondary", leaderboard.transform, "GLBL");
		GameObject scrollView = Make("ScrollView", leaderboard.transform);
		leaderboard.m_scrollView = Add<UIScrollView>(scrollView);
		leaderboard.m_grid = Add<UIGrid>(Make("Grid", scrollView.transform));
		// The leaderboard row is a root object made into a prefab, outside the page.
		GameObject row = new GameObject("Row");
		MenuLeaderboardEntry entry = Add<MenuLeaderboardEntry>(row);
		entry.m_index = Widget<UILabel>("Rank", row.transform);
		entry.m_name = Widget<UILabel>("Name", row.transform);
		entry.m_score = Widget<UILabel>("Points", row.transform);
		leaderboard.m_entryPrefab = Prefab(row);

		MenuYesNo yesNo = Page<MenuYesNo>("YesNo", ui.transform, Menu.eMenuStates.MS_YES_NO, "ButtonYes", "ButtonNo");
		yesNo.m_question = Localized("Question", yesNo.transform, null);
		MenuAbout about = Page<MenuAbout>("About", ui.transform, Menu.eMenuStates.MS_ABOUT, "ButtonBack");
		Widget<UILabel>("AboutText", about.transform, "Throw the ball into the gloves.");
	}

	static string PathOf(Transform t)
	{
		// Joins names from the root down, as in UI Root/MainMenu/ButtonPlay.
		return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
	}

	/// <summary>
	/// Prints each active object that shows something: label texts, sprites with their colours, renderers
	/// with their positions and the audio that plays.
	/// </summary>
	public static void PrintScreen()
	{
		// Children of inactive objects are skipped; one object can print a line for each kind of
		// component it has.
		foreach (GameObject obj in Engine.Objects.Where(o => o.activeInHierarchy))
		{
			string path = PathOf(obj.transform);
			UILabel label = obj.GetComponent<UILabel>();
			UISprite sprite = obj.GetComponent<UISprite>();
			Renderer renderer = obj.GetComponent<Renderer>();
			AudioSource audio = obj.GetComponent<AudioSource>();
			if (label != null)
				Console.WriteLine(path + ": \"" + label.text + "\"");
			if (sprite != null && sprite.alpha > 0.01f)
				Console.WriteLine(path + ": sprite " + sprite.spriteName + " " + sprite.color);
			if (renderer != null && renderer.enabled)
				Console.WriteLine(path + ": at " + obj.transform.position);
			// Sources disabled by the Music setting never appear.
			if (audio != null && audio.enabled && audio.isPlaying)
				Console.WriteLine(path + ": plays at volume " + audio.volume);
		}
	}

	/// <summary>
	/// Runs one command and at least one frame; false once the game is to stop.
	/// </summary>
	public static bool Run(string command)
	{
		// Empty entries are dropped, so repeated spaces are harmless and a blank line runs no
		// frame.
		string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return true;
		int frames = 1;
		// Invariant culture makes 1.5 read the same everywhere; a missing or malformed number
		// throws.
		Func<int, float> number = i => float.Parse(words[i], CultureInfo.InvariantCulture);
		switch (words[0])
		{
			case "click":
				// GameObject.Find returns only active objects, so buttons on hidden pages can't be
				// clicked.
				GameObject target = GameObject.Find(words[1]);
				if (target == null)
					Console.WriteLine("No active object " + words[1]);
				else
					target.SendMessage(words[2]);
				break;
			case "touch":
			case "move":
				Input.mousePosition = new Vector3(number(1), number(2), 0);
				// Only touch sets the held flag, and |= keeps it through later moves until
				// release, so touch, move, release plays a drag.
				Input.s_buttonHeld |= words[0] == "touch";
				break;
			case "release":
				Input.s_buttonHeld = false;
				break;
			case "key":
				// A name that KeyCode lacks makes Enum.Parse throw; Escape drives the back paths
				// of MenuAbout and MenuYesNo.
				Input.s_keyDown = Enum.Parse<KeyCode>(words[1]);
				break;
			case "background":
				// ToList takes the active set before any handler runs, so changes a handler makes
				// don't alter the walk; objects without OnApplicationPause are skipped.
				foreach (GameObject obj in Engine.Objects.Where(o => o.activeInHierarchy).ToList())
					obj.SendMessage("OnApplicationPause", true, SendMessageOptions.DontRequireReceiver);
				break;
			case "wait":
				// Seconds become frames of Time.fixedStep, rounded, at least one: with a 0.02
				// step, wait 1 runs 50 frames and wait 0.001 still runs one.
				frames = Math.Max(1, (int)Math.Round(number(1) / Time.fixedStep));
				break;
			case "screen":
				PrintScreen();
				break;
			case "quit":
				return false;
			default:
				Console.WriteLine("Unknown command: " + command);
				break;
		}
		for (int i = 0; i < frames; ++i)
			Engine.RunFrame();
		// A quit request, as Yes on YN_QUIT makes through Application.Quit, ends Program's loop.
		return !Application.quitRequested;
	}
}
