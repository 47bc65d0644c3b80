/*
 * Builds the game's four scenes and all its prefabs in code. Register saves the ad configuration
 * URL, makes one shared font, creates the prefabs through Host.Prefab, and hands Host one builder
 * per scene name. The builders read the prefab fields and the font, so Register runs first. Each
 * builder adds a camera and the scene's components, filling their public fields with placeholder
 * textures, materials and clips from the small helpers. The menu builder also creates the objects
 * that persist across scenes, checked by name so that a rebuilt menu does not add them twice.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Elreno.Adrotator;

/// <summary>
/// The host's part of the game's scenes and prefabs: each scene the scripts load by name is built
/// here from the game's own components with their fields set, as the editor's scene and prefab
/// files would set them. Art, fonts and sounds are blank placeholders.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Set by Register and read only when the ad rotator is first built, so a later Register does
	/// not change a rotator that already exists.
	/// </summary>
	static string AdConfigURL = string.Empty;
	/// <summary>
	/// One Font is shared by every GUI component and text mesh built here.
	/// </summary>
	static Font font;
	/// <summary>
	/// Prefab references for the scene builders and for prefabs that point at other prefabs; they
	/// stay null until RegisterPrefabs assigns them.
	/// </summary>
	static GameObject RateUsPrefab, RemoveAdsPrefab;
	static GameObject FruitPrefab, BombPrefab, GlassPrefab, BrickPrefab, IceCubePrefab, AngryStonePrefab, AngryWallPrefab, PumpkinPrefab, GhostPrefab, BlackGhostPrefab;
	static GameObject HeaderPrefab, ObjectivesPrefab, HintsPrefab, NoLivesPrefab, PausePrefab, MissionFailedPrefab, LevelCompletePrefab, ScoreTextPrefab;

	/// <summary>
	/// Registers the prefabs and the scenes "Menu", "Chapters", "LevelMap" and "LevelGame".
	/// adConfig is the ad configuration URL; empty keeps the game's default configuration.
	/// </summary>
	public static void Register(string adConfig = "")
	{
		AdConfigURL = adConfig ?? string.Empty;
		font = new Font();
		RegisterPrefabs();
		Host.RegisterScene("Menu", BuildMenu);
		Host.RegisterScene("Chapters", BuildChapters);
		Host.RegisterScene("LevelMap", BuildLevelMap);
		Host.RegisterScene("LevelGame", BuildLevelGame);
	}

	// ---- helpers

	static Texture2D Tex(string name, int width = 256, int height = 256)
	{
		// Only the name and size are set; the default size is 256x256.
		return new Texture2D(width, height) { name = name };
	}

	/// <summary>
	/// Names are numbered from 1, so Texs("MenuFruit", 6) gives MenuFruit1 to MenuFruit6, each
	/// 256x256.
	/// </summary>
	static Texture[] Texs(string name, int count)
	{
		Texture[] textures = new Texture[count];
		for (int i = 0; i < count; i++) {
			textures[i] = Tex(name + (i + 1));
		}
		return textures;
	}

	static Material Mat(string name)
	{
		return new Material() { name = name };
	}

	/// <summary>
	/// Mats("Fruit", 6) gives materials Fruit1 to Fruit6, in that order.
	/// </summary>
	static Material[] Mats(string name, int count)
	{
		Material[] materials = new Material[count];
		for (int i = 0; i < count; i++) {
			materials[i] = Mat(name + (i + 1));
		}
		return materials;
	}

	/// <summary>
	/// Each call makes a new clip, even for a name used before, so each "click" below is a separate
	/// object.
	/// </summary>
	static AudioClip Clip(string name)
	{
		return new AudioClip(name);
	}

	/// <summary>
	/// A null parent leaves the object at the root; an inactive object is deactivated after it is
	/// parented.
	/// </summary>
	static GameObject Child(GameObject parent, string name, bool active = true)
	{
		GameObject obj = new GameObject(name);
		if (parent != null) {
			obj.transform.SetParent(parent.transform);
		}
		if (!active) {
			obj.SetActive(false);
		}
		return obj;
	}

	// A uGUI image.
	static GameObject Img(GameObject parent, string name, bool active = true)
	{
		GameObject obj = Child(parent, name, active);
		obj.AddComponent<RectTransform>();
		obj.AddComponent<Image>();
		return obj;
	}

	// A uGUI button with its image, onClick wired to action.
	static Button Btn(GameObject parent, string name, UnityAction action, bool active = true)
	{
		GameObject obj = Img(parent, name, active);
		Button button = obj.AddComponent<Button>();
		button.onClick.AddListener(action);
		return button;
	}

	/// <summary>
	/// Every scene builder starts with this. The camera is orthographic with half-height 6 at z
	/// -10, and it carries the MainCamera tag, which Unity's main-camera lookup goes by.
	/// </summary>
	static void AddCamera()
	{
		GameObject obj = Child(null, "Main Camera");
		obj.tag = "MainCamera";
		Camera camera = obj.AddComponent<Camera>();
		camera.orthographic = true;
		camera.orthographicSize = 6;
		obj.transform.position = new Vector3(0, 0, -10);
	}

	/// <summary>
	/// Only the clip and looping are set here.
	/// </summary>
	static AudioSource Music(GameObject obj, string clip)
	{
		AudioSource source = obj.AddComponent<AudioSource>();
		source.clip = Clip(clip);
		source.loop = true;
		return source;
	}

	// The ad rotator's network components are internal to the game's assembly; the scene names
	// them by type, as the editor's scene file does.
	static Component AddByName(GameObject obj, string typeName)
	{
		// With throwOnError true, a misspelled type name throws here instead of adding nothing.
		return obj.AddComponent(typeof(MyAdRotator).Assembly.GetType(typeName, true));
	}

	static void SetField(Component component, string field, object value)
	{
		// GetField finds public instance fields only; for any other name it returns null and the
		// SetValue call throws.
		component.GetType().GetField(field).SetValue(component, value);
	}

	// ---- prefabs

	// A sprite-sheet effect a board piece instantiates, hides and plays on a hit.
	static GameObject Effect(string name)
	{
		// Each call registers its own prefab, with a material named after the effect and a
		// UVAnimation to play it.
		return Host.Prefab(null, name, obj => {
			obj.AddComponent<MeshRenderer>().material = Mat(name);
			obj.AddComponent<UVAnimation>();
		});
	}

	/// <summary>
	/// setup runs after the MeshRenderer and its same-named material are in place, so it adds the
	/// piece's own components to an object that already renders.
	/// </summary>
	static GameObject Piece(string name, Action<GameObject> setup)
	{
		return Host.Prefab(null, name, obj => {
			obj.AddComponent<MeshRenderer>().material = Mat(name);
			setup(obj);
		});
	}

	static void RegisterPrefabs()
	{
		// The first three prefabs get a path and their returned objects are not kept; the rest
		// pass a null path and are kept in fields or captured by other prefabs.
		Host.Prefab("Prefabs/Shop", "Shop", obj => {
			obj.tag = "shop";
			Shop shop = obj.AddComponent<Shop>();
			shop.GrayBackground = Tex("GrayBackground");
			shop.CollectButton = Tex("CollectButton", 256, 96);
			shop.ClockIcon = Tex("ClockIcon", 64, 64);
			shop.LoadingTexture = Tex("ShopLoading", 512, 96);
			shop.BuyAds = Tex("BuyAds", 256, 96);
			shop.NoAdsActive = Tex("NoAdsActive", 256, 96);
			shop.RemoveAdsText = Tex("RemoveAdsText", 512, 48);
			shop.TimeToNextRubyText = Tex("TimeToNextRubyText", 512, 48);
			shop.font = font;
		});
		Host.Prefab("Prefabs/Achivements", "Achivements", obj => {
			GuiAchivements gui = obj.AddComponent<GuiAchivements>();
			gui.GrayBackground = Tex("GrayBackground");
			gui.font = font;
		});
		Host.Prefab("Prefabs/Leaderboard", "Leaderboard", obj => {
			Leaderboard gui = obj.AddComponent<Leaderboard>();
			gui.GrayBackground = Tex("GrayBackground");
			gui.font = font;
		});
		// Kept in fields because the menu and LevelComplete both take them.
		RateUsPrefab = Host.Prefab(null, "RateUs", obj => {
			RateUs rate = obj.AddComponent<RateUs>();
			rate.GrayBackground = Tex("GrayBackground");
			rate.ClickSound = Clip("click");
		});
		RemoveAdsPrefab = Host.Prefab(null, "RemoveAds", obj => {
			RemoveAds remove = obj.AddComponent<RemoveAds>();
			remove.GrayBackground = Tex("GrayBackground");
			remove.ClickSound = Clip("click");
		});

		// Overlays of the level.
		ObjectivesPrefab = Host.Prefab(null, "Objectives", obj => {
			GuiObjectives gui = obj.AddComponent<GuiObjectives>();
			gui.Ruby = Tex("Ruby", 64, 64);
			gui.font = font;
		});
		HintsPrefab = Host.Prefab(null, "Hints", obj => obj.AddComponent<GuiHints>().background = Tex("HintBackground"));
		NoLivesPrefab = Host.Prefab(null, "NoLives", obj => {
			GuiNoLives gui = obj.AddComponent<GuiNoLives>();
			gui.Background = Tex("NoLives", 540, 960);
			gui.ClickSound = Clip("click");
		});
		// Pause gets its component with no fields set.
		PausePrefab = Host.Prefab(null, "Pause", obj => obj.AddComponent<GuiPause>());
		MissionFailedPrefab = Host.Prefab(null, "MissionFailed", obj => {
			GuiMissionFailed gui = obj.AddComponent<GuiMissionFailed>();
			gui.GrayBackground = Tex("GrayBackground");
			gui.TimeUpTexture = Tex("TimeUp", 512, 640);
			gui.OutOfMovesTexture = Tex("OutOfMoves", 512, 640);
			gui.MissionFailedTexture = Tex("MissionFailed", 512, 640);
			gui.SkipButtonsTexture = Tex("SkipButtons", 512, 128);
			gui.RetryButtonsTexture = Tex("RetryButtons", 512, 128);
			gui.SkipLevelConfirm = Tex("SkipLevelConfirm", 512, 384);
		});
		LevelCompletePrefab = Host.Prefab(null, "LevelComplete", obj => {
			GuiLevelComplete gui = obj.AddComponent<GuiLevelComplete>();
			gui.Background = Tex("GrayBackground");
			gui.RateUsPrefab = RateUsPrefab;
			gui.RemoveAdsPrefab = RemoveAdsPrefab;
			gui.Continue = Tex("Continue", 256, 96);
			gui.Clock = Tex("Clock", 64, 64);
			gui.Moves = Tex("Moves", 64, 64);
			gui.Star = Tex("Star", 128, 128);
			gui.StarGray = Tex("StarGray", 128, 128);
			gui.font = font;
		});

		// The header and its text and icon pieces.
		// The prefabs' texts read "0", as the header counts from there.
		GameObject scoreText = Host.Prefab(null, "HeaderText", obj => {
			obj.AddComponent<MeshRenderer>().material = Mat("HeaderFont");
			TextMesh text = obj.AddComponent<TextMesh>();
			text.font = font;
			text.text = "0";
		});
		GameObject rubyText = Host.Prefab(null, "RubyText", obj => {
			obj.AddComponent<MeshRenderer>().material = Mat("HeaderFont");
			TextMesh text = obj.AddComponent<TextMesh>();
			text.font = font;
			text.text = "0";
		});
		// MovesIcon is stretched to 1.2 on x; the clock icon's setup adds nothing beyond Piece's
		// renderer.
		GameObject moves = Piece("MovesIcon", obj => obj.transform.localScale = new Vector3(1.2f, 1, 1));
		GameObject clock = Piece("ClockIcon", obj => { });
		// The header holds the two text prefabs and the two icon prefabs made just above.
		HeaderPrefab = Piece("Header", obj => {
			GamePlayHeader header = obj.AddComponent<GamePlayHeader>();
			header.ScoreTextPrefab = scoreText;
			header.RubyTextPrefab = rubyText;
			header.MovesPrefab = moves;
			header.ClockPrefab = clock;
		});

		// The score and message popup.
		ScoreTextPrefab = Piece("ScoreText", obj => {
			ScoreText popup = obj.AddComponent<ScoreText>();
			popup.MessagesMaterial = Mat("Messages");
			popup.ScoresMaterial = Mat("Scores");
		});

		// Board pieces with their effects.
		FruitPrefab = Piece("Fruit", obj => {
			obj.AddComponent<Fruit>();
			obj.AddComponent<FruitTagMaterial>().materials = Mats("Fruit", 6);
		});
		BombPrefab = Piece("Bomb", obj => {
			obj.AddComponent<Fruit>();
			obj.AddComponent<Bomb>().materials = Mats("Bomb", 6);
		});
		// Three materials, one per glass kind, and three effect prefabs, one each for chain break,
		// hard-glass hit and destruction.
		GlassPrefab = Piece("Glass", obj => {
			Glass glass = obj.AddComponent<Glass>();
			glass.ChainedGlassMaterial = Mat("ChainedGlass");
			glass.HardGlassMaterial = Mat("HardGlass");
			glass.SoftGlassMaterial = Mat("SoftGlass");
			glass.ChainBreakEffectPrefab = Effect("ChainBreakEffect");
			glass.HardGlassHitEffectPrefab = Effect("HardGlassHitEffect");
			glass.GlassDestroyEffectPrefab = Effect("GlassDestroyEffect");
		});
		// BrickHelper is added before Brick; the brick gets three hit effects and a destroy
		// effect, each its own prefab.
		BrickPrefab = Piece("Brick", obj => {
			obj.AddComponent<BrickHelper>();
			Brick brick = obj.AddComponent<Brick>();
			brick.BrokenMat = Mat("BrokenBrick");
			brick.WallMat = Mat("Wall");
			brick.ChainedWalMat = Mat("ChainedWall");
			brick.FirstHitEffect = Effect("BrickHitEffect1");
			brick.SecondHitEffect = Effect("BrickHitEffect2");
			brick.ThirdHitEffect = Effect("BrickHitEffect3");
			brick.DestroyEffect = Effect("BrickDestroyEffect");
		});
		IceCubePrefab = Piece("IceCube", obj => {
			IceCube ice = obj.AddComponent<IceCube>();
			ice.DestroyEffectPrefab = Effect("IceDestroyEffect");
			ice.AngryIceDestroyEffect = Effect("AngryIceDestroyEffect");
			ice.AngryIceMaterial = Mat("AngryIce");
		});
		AngryStonePrefab = Piece("AngryStone", obj => {
			AngryStone stone = obj.AddComponent<AngryStone>();
			stone.DestroyEffect = Effect("StoneDestroyEffect");
			stone.DustEffect = Effect("StoneDustEffect");
		});
		AngryWallPrefab = Piece("AngryWall", obj => {
			AngryWall wall = obj.AddComponent<AngryWall>();
			wall.DestroyEffect = Effect("WallDestroyEffect");
			wall.DustEffect = Effect("WallDustEffect");
		});
		PumpkinPrefab = Piece("Pumpkin", obj => {
			Pumpkin pumpkin = obj.AddComponent<Pumpkin>();
			pumpkin.DustEffect = Effect("PumpkinDustEffect");
			pumpkin.ExplosionEffect = Effect("PumpkinExplosionEffect");
		});
		GhostPrefab = Piece("Ghost", obj => {
			Ghost ghost = obj.AddComponent<Ghost>();
			ghost.DestroyEffect = Effect("GhostDestroyEffect");
			ghost.GhostHitSound = Clip("ghost-hit");
			ghost.GhostKillSound = Clip("ghost-kill");
		});
		// Besides its own sounds and four side and move materials, BlackGhost holds the pumpkin
		// and plain ghost prefabs.
		BlackGhostPrefab = Piece("BlackGhost", obj => {
			BlackGhost ghost = obj.AddComponent<BlackGhost>();
			ghost.DestroyEffect = Effect("BlackGhostDestroyEffect");
			ghost.GhostHitSound = Clip("ghost-hit");
			ghost.GhostKillSound = Clip("ghost-kill");
			ghost.MoveSound = Clip("ghost-move");
			ghost.ItemDropSound = Clip("item-drop");
			ghost.LeftSide = Mat("BlackGhostLeft");
			ghost.RightSide = Mat("BlackGhostRight");
			ghost.MoveLeftMaterial = Mat("BlackGhostMoveLeft");
			ghost.MoveRightMaterial = Mat("BlackGhostMoveRight");
			ghost.PumpkinPrefab = PumpkinPrefab;
			ghost.GhostPrefab = GhostPrefab;
		});
	}

	// ---- scenes

	static void BuildMenu()
	{
		AddCamera();
		BuildKeptObjects();

		// The canvas and the menu object are separate roots; only the buttons and the settings
		// window go under the canvas.
		GameObject canvas = Child(null, "Canvas");
		GameObject menuObject = Child(null, "Menu");
		Music(menuObject, "menu-music");
		MenuGui menu = menuObject.AddComponent<MenuGui>();
		menu.Fruits = Texs("MenuFruit", 6);
		menu.RateUsPrefab = RateUsPrefab;

		// NewGame is built first but placed last in UIButtons; it starts inactive, pulses through
		// UIPulse, and its Image becomes NewGameIcon.
		Button newGame = Btn(canvas, "NewGame", menu.OnNewGameButtonClick, false);
		newGame.gameObject.AddComponent<UIPulse>();
		menu.NewGameIcon = newGame.GetComponent<Image>();
		// The four lines below read this array by index: 2 is Rate, 3 Like, 4 Connect, 5
		// HighScores. Inserting a button before Rate would shift all four lookups.
		menu.UIButtons = new Button[] {
			Btn(canvas, "Play", menu.OnPlayClick),
			Btn(canvas, "Settings", menu.OnSettingsClick),
			Btn(canvas, "Rate", menu.OnRateClick),
			Btn(canvas, "Like", menu.OnLikeClick, false),
			Btn(canvas, "Connect", menu.ConnectFacebook),
			Btn(canvas, "HighScores", menu.OnHighScoresClick, false),
			Btn(canvas, "Leaderboards", menu.OnLeaderboardsClick),
			Btn(canvas, "Achievements", menu.OnAchievementsClick),
			Btn(canvas, "Invite", menu.OnInviteClick),
			Btn(canvas, "Twitter", menu.OnTwitterClick),
			Btn(canvas, "GooglePlus", menu.OnGooglePlusClick),
			newGame
		};
		menu.RateButton = menu.UIButtons[2].gameObject;
		menu.LikeButton = menu.UIButtons[3].gameObject;
		menu.ConnectButton = menu.UIButtons[4].gameObject;
		menu.HighScoresButton = menu.UIButtons[5].gameObject;

		// The settings window: uGUI buttons wired to SettingsUI, hidden until Settings opens it.
		GameObject window = Img(canvas, "SettingsWindow", false);
		menu.SettingsWindow = window;
		SettingsUI settings = window.AddComponent<SettingsUI>();
		// Five bars each for sound and music, named SoundBar1 to SoundBar5 and MusicBar1 to
		// MusicBar5, all active inside the hidden window.
		settings.SoundVolumes = new GameObject[5];
		settings.MusicVolumes = new GameObject[5];
		for (int i = 0; i < 5; i++) {
			settings.SoundVolumes[i] = Img(window, "SoundBar" + (i + 1));
		}
		for (int i = 0; i < 5; i++) {
			settings.MusicVolumes[i] = Img(window, "MusicBar" + (i + 1));
		}
		Btn(window, "SoundDown", settings.ReduceSound);
		Btn(window, "SoundUp", settings.AddSound);
		Btn(window, "MusicDown", settings.ReduceMusic);
		Btn(window, "MusicUp", settings.AddMusic);
		// Connect starts active and Logout inactive; both are handed to the menu, not to
		// SettingsUI.
		menu.SettingsConnect = Btn(window, "SettingsConnect", settings.OnConnectClick).gameObject;
		menu.SettingsLogout = Btn(window, "SettingsLogout", settings.OnLogoutClick, false).gameObject;
		Btn(window, "SaveGame", settings.OnSaveGameClick);
		Btn(window, "LoadGame", settings.OnLoadGameClick);
		Btn(window, "CloseSettings", settings.CloseSettings);

		// Confirm window: logout?, load?, please wait, saved, loaded, failed.
		GameObject confirm = Img(window, "ConfirmWindow", false);
		settings.ConfirmWindow = confirm;
		// ConfirmMessages follows this order, so index 0 is ConfirmLogout and 5 is Failed; every
		// message starts inactive.
		string[] messages = { "ConfirmLogout", "ConfirmLoad", "PleaseWait", "GameSaved", "GameLoaded", "Failed" };
		settings.ConfirmMessages = new GameObject[messages.Length];
		for (int i = 0; i < messages.Length; i++) {
			settings.ConfirmMessages[i] = Img(confirm, messages[i], false);
		}
		// Yes and No start active and Close inactive, all inside the hidden confirm window.
		settings.ConfirmYesButton = Btn(confirm, "ConfirmYes", settings.AcceptConfirm).gameObject;
		settings.ConfirmNoButton = Btn(confirm, "ConfirmNo", settings.RejectConfirm).gameObject;
		settings.ConfirmcloseButton = Btn(confirm, "ConfirmClose", settings.CloseConfirm, false).gameObject;
	}

	/// <summary>
	/// What the game keeps across scenes. Each guards its own single instance, but the menu scene
	/// is built again on every return, so they are built only while they are not there yet.
	/// </summary>
	static void BuildKeptObjects()
	{
		// Each check goes by object name, so every name given to Child here must match the name
		// its check looks for.
		if (Host.Find("Achievements") == null) {
			Achievements achievements = Child(null, "Achievements").AddComponent<Achievements>();
			achievements.DescriptionFont = font;
			achievements.TitleFont = font;
			achievements.NotificationTexture = Tex("AchievementNotification", 512, 128);
			// The Game Center screens are used on iPhone; elsewhere the game's own screen.
			achievements.EnableGameCircle = Application.platform == RuntimePlatform.IPhonePlayer;
		}
		if (Host.Find("SocialConnect") == null) {
			Child(null, "SocialConnect").AddComponent<SocialConnect>();
		}
		if (Host.Find("Store") == null) {
			Child(null, "Store").AddComponent<Store>();
		}
		if (Host.Find("SoundManager") == null) {
			SoundManager sound = Child(null, "SoundManager").AddComponent<SoundManager>();
			sound.ClickSound = Clip("click");
			sound.SwishSound = Clip("swish");
			sound.LevelUnlockSound = Clip("level-unlock");
			sound.PurchaseSound = Clip("purchase");
			sound.ScoreSound = Clip("score");
			sound.StarSound = Clip("star");
			sound.SignDropSound = Clip("sign-drop");
			sound.BoardDropSound = Clip("board-drop");
			sound.AchivementSound = Clip("achievement");
			sound.HumanTimeUpSound = Clip("voice-time-up");
			sound.HumanOutOfMovesSound = Clip("voice-out-of-moves");
			sound.HumanMissionFailedSound = Clip("voice-mission-failed");
			sound.TimeUpMusic = Clip("time-up-music");
			sound.OutOfMovesMusic = Clip("out-of-moves-music");
		}
		if (Host.Find("SessionManager") == null) {
			Child(null, "SessionManager").AddComponent<SessionManager>();
		}
		// MyAdRotator names its object so on Awake.
		if (Host.Find("ElrenoAdRotator") == null) {
			// The rotator's three new-game texts are set empty.
			GameObject ads = Child(null, "ElrenoAdRotator");
			MyAdRotator rotator = ads.AddComponent<MyAdRotator>();
			rotator.NewGameURL = string.Empty;
			rotator.NewGameTitle = string.Empty;
			rotator.NewGameCode = string.Empty;
			// The config is found by type name, and its ConfigURL gets the URL saved by Register,
			// which may be empty.
			Component config = AddByName(ads, "Elreno.Adrotator.AdRotatorConfig");
			SetField(config, "ConfigURL", AdConfigURL);
			AddByName(ads, "Elreno.Adrotator.Admob");
			AddByName(ads, "Elreno.Adrotator.AmazonAds");
			AddByName(ads, "Elreno.Adrotator.FacebookAds");
			AddByName(ads, "Elreno.Adrotator.UnityAds");
			// A child, so it is kept with the rotator.
			GameObject chartboost = Child(ads, "ChartboostObject");
			AddByName(chartboost, "Elreno.Adrotator.ChartboostAds");
			// The child gets its Chartboost component before the config's ChartboostObject field
			// is pointed at it.
			SetField(config, "ChartboostObject", chartboost);
		}
	}

	static void BuildChapters()
	{
		AddCamera();
		ChaptersGui chapters = Child(null, "Chapters").AddComponent<ChaptersGui>();
		chapters.Background = Tex("ChaptersBackground", 540, 960);
		// ChaptersGui indexes this array once for each of its three chapter names, so the array
		// needs at least three entries, in chapter order.
		chapters.ChapterTextures = new Texture[] { Tex("GreenForestChapter", 512, 256), Tex("GhostTownChapter", 512, 256), Tex("BlueOceanChapter", 512, 256) };
		chapters.Back = Tex("Back", 128, 128);
		chapters.font = font;
	}

	static void BuildLevelMap()
	{
		AddCamera();
		GameObject mapObject = Child(null, "LevelMap");
		Music(mapObject, "map-music");
		LevelMapGui map = mapObject.AddComponent<LevelMapGui>();
		map.GreenForestBackground = Tex("GreenForestBackground", 540, 960);
		map.GhostTownBackground = Tex("GhostTownBackground", 540, 960);
		map.BlueOceanBackground = Tex("BlueOceanBackground", 540, 960);
		// One header per chapter, in the same order as the chapter textures.
		map.HeaderTextures = new Texture[] { Tex("GreenForestHeader", 540, 160), Tex("GhostTownHeader", 540, 160), Tex("BlueOceanHeader", 540, 160) };
		map.GrayBackground = Tex("GrayBackground");
		map.Next = Tex("Next", 256, 96);
		map.Previous = Tex("Previous", 256, 96);
		map.Locked = Tex("Locked", 128, 128);
		map.Level0Star = Tex("Level0Star", 128, 128);
		map.Level1Star = Tex("Level1Star", 128, 128);
		map.Level2Star = Tex("Level2Star", 128, 128);
		map.Level3Star = Tex("Level3Star", 128, 128);
		map.font = font;
		// LevelMap is the only scene here that gets the Loading object.
		AddLoading();
	}

	static void AddLoading()
	{
		Loading loading = Child(null, "Loading").AddComponent<Loading>();
		loading.Background = Tex("LoadingBackground", 540, 960);
		loading.font = font;
	}

	/// <summary>
	/// This builder creates just three objects: the camera, PoolManager and GameManager. The board
	/// pieces, header, overlays and score popup come only from the prefab fields filled by
	/// RegisterPrefabs.
	/// </summary>
	static void BuildLevelGame()
	{
		AddCamera();
		Child(null, "PoolManager").AddComponent<PoolManager>();
		GameManager manager = Child(null, "GameManager").AddComponent<GameManager>();
		manager.FruitPrefab = FruitPrefab;
		manager.BombPrefab = BombPrefab;
		manager.GlassPrefab = GlassPrefab;
		manager.BrickPrefab = BrickPrefab;
		manager.IceCubePrefab = IceCubePrefab;
		manager.AngryStonePrefab = AngryStonePrefab;
		manager.AngryWallPrefab = AngryWallPrefab;
		manager.PumpkinPrefab = PumpkinPrefab;
		manager.GhostPrefab = GhostPrefab;
		manager.BlackGhostPrefab = BlackGhostPrefab;
		manager.HeaderPrefab = HeaderPrefab;
		manager.ObjectivesPrefab = ObjectivesPrefab;
		manager.HintsPrefab = HintsPrefab;
		manager.NoLivesPrefab = NoLivesPrefab;
		manager.PausePrefab = PausePrefab;
		manager.MissionFailedPrefab = MissionFailedPrefab;
		manager.LevelCompletePrefab = LevelCompletePrefab;
		manager.ScoreTextPrefab = ScoreTextPrefab;
		manager.PauseButton = Tex("PauseButton", 128, 128);
		manager.WallHealSound = Clip("wall-heal");
		manager.BombExplodeSound = Clip("bomb-explode");
	}
}
