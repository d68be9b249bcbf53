// The example host's scene: every object, prefab and field the game reads, built in code as Unity
// would load it, with blank placeholder art and sounds named after what they stand for. Buttons are
// wired to the methods they call, as a scene's inspector would wire them.
using System.Collections.Generic;
using Assets.SimpleAndroidNotifications;
using Spine.Unity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Builds, in code, the whole scene that Host.Start loads. Build first calls Engine.Unload and
/// resets UIPopup's popup count, then makes the camera, one root object per manager, and the
/// SoundManager with clips named after its fields. It then makes the board through BuildBoard and
/// the two UI canvases through BuildUI, which calls BuildPopups. Prefab templates go under an
/// inactive "Prefabs" root, so Host's active-only walk never reaches them. Each button gets
/// persistent onClick listeners from flat (target, method, arguments) triples, which Call, Hide and
/// Join put together and Tap reads three entries at a time.
/// </summary>
public static class Scene
{
	/// <summary>
	/// A null parent leaves the object at the root. An object made with active false, and
	/// everything under it, is passed over by Host.Walk(true) until it is activated.
	/// </summary>
	static GameObject Make(string name, Transform parent = null, bool active = true)
	{
		var go = new GameObject(name);
		go.transform.SetParent(parent);
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// Placeholder art holds nothing but a name, and that name is what Host's screen command prints
	/// for images and sprites.
	/// </summary>
	static Sprite Art(string name)
	{
		return new Sprite { name = name };
	}

	static Sprite[] Arts(params string[] names)
	{
		return System.Array.ConvertAll(names, Art);
	}

	/// <summary>
	/// Gives 26 sprites named "a" to "z" in alphabet order, so index 2 is 'a' + 2, which is "c".
	/// </summary>
	static Sprite[] LetterArts()
	{
		var names = new string[26];
		for (int i = 0; i < 26; i++)
		{
			names[i] = ((char)('a' + i)).ToString();
		}
		return Arts(names);
	}

	static Text Label(string name, Transform parent, string text = "")
	{
		Text t = Make(name, parent).AddComponent<Text>();
		t.text = text;
		return t;
	}

	static Image Picture(string name, Transform parent, string art)
	{
		Image image = Make(name, parent).AddComponent<Image>();
		image.sprite = Art(art);
		return image;
	}

	/// <summary>
	/// A button with its label, calling each (target, method, arguments) in turn when tapped.
	/// </summary>
	static Button Tap(string name, Transform parent, string label, params object[] calls)
	{
		GameObject go = Make(name, parent);
		go.AddComponent<Image>().sprite = Art("button");
		Button button = go.AddComponent<Button>();
		// With a null label the button gets no "Text" child, so PrintScreen shows no label after
		// its name. The settings panels use this and put their own labels inside instead.
		if (label != null)
		{
			Label("Text", go.transform, label);
		}
		// Reads calls in whole triples of target, method name and argument array. For example,
		// Join(Call(store, "OnClose"), Hide(store)) has six entries, read at i = 0 and i = 3.
		// Host's call command matches a listener's target type name plus "." plus method name,
		// such as "UIStore.OnClose".
		for (int i = 0; i < calls.Length; i += 3)
		{
			button.onClick.AddPersistentListener((Object)calls[i], (string)calls[i + 1], (object[])calls[i + 2]);
		}
		return button;
	}

	/// <summary>
	/// One shared empty argument array, for listeners whose methods take no arguments.
	/// </summary>
	static readonly object[] None = new object[0];

	/// <summary>
	/// An inactive popup whose animator plays PanelDisappear when told to hide.
	/// </summary>
	static T Popup<T>(string name, Transform parent) where T : Component
	{
		// The popup starts inactive. UIPopup sits on the same object as T, so Hide(popup) can find
		// it through GetComponent<UIPopup>.
		GameObject go = Make(name, parent, false);
		go.AddComponent<Animator>().MapTrigger("Hide", "PanelDisappear", 0.25f);
		go.AddComponent<UIPopup>();
		return go.AddComponent<T>();
	}

	/// <summary>
	/// The triple that runs UIPopup.Hide on a popup's own object. Several close buttons carry it,
	/// so "call UIPopup.Hide" taps only the first one shown in walk order.
	/// </summary>
	static object[] Hide(Component popup)
	{
		return new object[] { popup.GetComponent<UIPopup>(), "Hide", None };
	}

	/// <summary>
	/// Flattens triples and keeps their order, and the listeners run in that order. Join(Call(rate,
	/// "OnClose"), Hide(rate)) runs UIRate.OnClose first and then UIPopup.Hide.
	/// </summary>
	static object[] Join(params object[][] calls)
	{
		var all = new List<object>();
		foreach (object[] call in calls)
		{
			all.AddRange(call);
		}
		return all.ToArray();
	}

	/// <summary>
	/// Because args is params, Call(store, "OnClose") gives an empty argument array.
	/// </summary>
	static object[] Call(Object target, string method, params object[] args)
	{
		return new object[] { target, method, args };
	}

	public static void Build()
	{
		// Host.Start calls Build before Engine.Load. The engine and the popup count are cleared
		// here so a new build starts from neither.
		Engine.Unload();
		UIPopup.ResetPopupCount();

		// With an orthographic size of 9.6, the view spans y from -9.6 to 9.6 around the origin.
		// The z of -10 keeps the z = 0 tiles in front of the camera. Swipe and Bowl.Update convert
		// between screen and world positions through this camera.
		Camera camera = Make("Main Camera").AddComponent<Camera>();
		camera.orthographicSize = 9.6f;
		camera.transform.position = new Vector3(0, 0, -10);
		Make("EventSystem").AddComponent<EventSystem>();
		Make("EventManager").AddComponent<EventManager>();
		Make("GameConfig").AddComponent<GameConfig>();
		Make("PlayerProfile").AddComponent<PlayerProfile>();
		Make("Purchaser").AddComponent<Purchaser>();
		Make("VelsazoLib").AddComponent<VelsazoLib>();
		Make("AdsManager").AddComponent<AdsManager>();
		Make("NotificationExample").AddComponent<NotificationExample>();

		GameObject soundObject = Make("SoundManager");
		SoundManager sound = soundObject.AddComponent<SoundManager>();
		sound.m_PlaySceneBG = Make("Music", soundObject.transform).AddComponent<AudioSource>();
		sound.m_PlaySceneBG.volume = 0.3f;
		sound.m_PlaySceneBGClips = new[] { new AudioClip { name = "PlaySceneBG1" }, new AudioClip { name = "PlaySceneBG2" } };
		// Gives every public AudioClip field of SoundManager its own clip, named after the field
		// without its first two characters; a field called m_Click would get a clip named "Click".
		// The clips array set above is not an AudioClip field, so this loop leaves it alone.
		foreach (var field in typeof(SoundManager).GetFields())
		{
			if (field.FieldType == typeof(AudioClip))
			{
				field.SetValue(sound, new AudioClip { name = field.Name.Substring(2) });
			}
		}

		// Prefab templates are parented here, under a root that starts inactive.
		Transform prefabs = Make("Prefabs", null, false).transform;
		// BuildUI needs the GameManager, so BuildBoard runs first; BuildUI sets m_LevelText on it.
		GameManager game = BuildBoard(prefabs);
		BuildUI(prefabs, game);
	}

	static GameManager BuildBoard(Transform prefabs)
	{
		GameManager game = Make("GameManager").AddComponent<GameManager>();

		// The tile template: a SpriteRenderer plus a Letter that holds the 26 letter sprites.
		// Host's swipe command looks for Letter components in the walk.
		GameObject letter = Make("Letter", prefabs);
		letter.AddComponent<SpriteRenderer>();
		letter.AddComponent<Letter>().m_LetterSprite = LetterArts();
		game.m_LetterPrefab = letter;

		GameObject frame = Make("LetterFrame", prefabs);
		LetterFrame letterFrame = frame.AddComponent<LetterFrame>();
		letterFrame.m_FrameRenderer = Make("Frame", frame.transform).AddComponent<SpriteRenderer>();
		letterFrame.m_LetterRenderer = Make("Letter", frame.transform).AddComponent<SpriteRenderer>();
		letterFrame.m_CoinImage = Make("Coin", frame.transform);
		letterFrame.m_CoinImage.AddComponent<SpriteRenderer>().sprite = Art("coin");
		letterFrame.m_LetterSprite = LetterArts();
		// Two frame sprites, named in the order open, then closed.
		letterFrame.m_FrameSprite = Arts("frame_open", "frame_closed");
		game.m_LetterFramePrefab = frame;

		game.m_UILetterPrefab = Picture("UILetter", prefabs, "ui_letter").gameObject;
		game.m_TargetWordPrefab = Make("TargetWord", prefabs);
		game.m_TargetWordPrefab.AddComponent<TargetWord>();
		game.m_RewardCoin = Make("Reward", prefabs);
		game.m_RewardCoin.AddComponent<SpriteRenderer>().sprite = Art("coin");
		game.m_OpenLetterEffectPrefab = Make("OpenLetterEffect", prefabs);
		game.m_OpenLetterEffectPrefab.AddComponent<SpriteRenderer>().sprite = Art("sparkle");
		game.m_CheeringPrefab = Make("CheeringText", prefabs);
		game.m_CheeringPrefab.AddComponent<Image>();

		GameObject notification = Make("Notification", prefabs);
		UINotificaiton notice = notification.AddComponent<UINotificaiton>();
		notice.m_Rect = (RectTransform)notification.transform;
		// Host.Swipe reads m_TextContent.text from each notice that was not shown before the
		// swipe.
		notice.m_TextContent = Label("TextContent", notification.transform);
		game.m_NotificationPrefab = notification;

		// Background and Bowl start inactive, so neither appears in Host's walk until something
		// turns it on.
		game.m_Background = Make("Background", null, false);
		game.m_Background.AddComponent<SpriteRenderer>().sprite = Art("board_background");
		game.m_TargetBox = Make("TargetBox").AddComponent<TargetBox>();
		// The anchors at y 7.5, 0.5 and -9 all fall inside the camera's range of ±9.6.
		game.m_AnchorTop = Make("AnchorTop").transform;
		game.m_AnchorTop.position = new Vector3(0, 7.5f, 0);
		game.m_AnchorMid = Make("AnchorMid").transform;
		game.m_AnchorMid.position = new Vector3(0, 0.5f, 0);
		game.m_AnchorBottom = Make("AnchorBottom").transform;
		game.m_AnchorBottom.position = new Vector3(0, -9f, 0);

		GameObject bowl = Make("Bowl", null, false);
		bowl.transform.position = new Vector3(0, -5f, 0);
		bowl.AddComponent<SpriteRenderer>().sprite = Art("bowl");
		game.m_Bowl = bowl.AddComponent<Bowl>();
		// Bowl draws the dragged path with this Spline, using AddNode, RemoveLastNode and Clear.
		GameObject spline = Make("Spline", bowl.transform);
		spline.AddComponent<LineRenderer>();
		game.m_Bowl.m_Spline = spline.AddComponent<Spline>();
		return game;
	}

	static void BuildUI(Transform prefabs, GameManager game)
	{
		GameObject ui = Make("UI");
		((RectTransform)ui.transform).sizeDelta = new Vector2(1080, 1920);
		UIManager manager = ui.AddComponent<UIManager>();
		// Screens go on Canvas1. Popups, the ad loader, the mask and the tutorial go on Canvas2.
		// The walk visits children in order, so Canvas1's objects are printed before Canvas2's.
		manager.m_UICanvas1 = Make("Canvas1", ui.transform).AddComponent<CanvasScaler>();
		manager.m_UICanvas2 = Make("Canvas2", ui.transform).AddComponent<CanvasScaler>();
		Transform back = manager.m_UICanvas1.transform;
		Transform front = manager.m_UICanvas2.transform;

		manager.m_MainMenuBackground = Picture("MainMenuBackground", back, "menu_background").gameObject;
		manager.m_AnchorTop = (RectTransform)Make("AnchorTop", back).transform;
		manager.m_AnchorMiddle = (RectTransform)Make("AnchorMiddle", back).transform;
		manager.m_AnchorBottom = (RectTransform)Make("AnchorBottom", back).transform;
		manager.m_CheeringSprite = Arts("cheer_awesome", "cheer_great", "cheer_amazing");

		// Pack list, level list and the bars.
		UIPackageSelect packs = Make("PackageSelect", back, false).AddComponent<UIPackageSelect>();
		// The pack list and level list start inactive and are opened by button listeners.
		manager.m_PackageSelect = packs;
		UILevelSelect levels = Make("LevelSelect", back, false).AddComponent<UILevelSelect>();
		manager.m_LevelSelect = levels;

		manager.m_StarBar = Make("StarBar", back).AddComponent<UIStarBar>();
		manager.m_StarBar.m_TextStar = Label("TextStar", manager.m_StarBar.transform);
		UICoinBar coins = Make("CoinBar", back).AddComponent<UICoinBar>();
		manager.m_CoinBar = coins;
		coins.m_TextCoin = Label("TextCoin", coins.transform);
		Tap("ButtonAddCoin", coins.transform, "+", coins, "OnAddCoin", None);
		// The coin picture is placed at world position (3.5, 9).
		Picture("ImageCoin", coins.transform, "coin").transform.position = new Vector3(3.5f, 9f, 0);

		// Main menu.
		UIMainMenu menu = Make("MainMenu", back).AddComponent<UIMainMenu>();
		manager.m_MainMenu = menu;
		Transform m = menu.transform;
		Tap("ButtonPlay", m, "Play", manager, "OnPlay", None);
		// Two listeners run in order: the menu object turns itself off, then the pack list turns
		// on. Their target is a GameObject, so "call GameObject.SetActive" taps the first shown
		// button that has such a listener.
		Tap("ButtonPacks", m, "Packs", menu.gameObject, "SetActive", new object[] { false }, packs.gameObject, "SetActive", new object[] { true });
		Tap("ButtonSetting", m, "Settings", manager, "ShowSetting", None);
		Tap("ButtonSpin", m, "Daily spin", manager, "ShowDailySpinPopup", None);
		Tap("ButtonQuest", m, "Quests", manager, "ShowQuestPopup", None);
		Tap("ButtonChallenge", m, "Daily challenge", manager, "ShowDailyChallenge", None);
		Tap("ButtonRemoveAds", m, "Remove ads", manager, "BuyRemoveAd", None);

		// Pack rows and level buttons, made by the game from these prefabs.
		GameObject packTop = Make("PackTop", prefabs);
		((RectTransform)packTop.transform).sizeDelta = new Vector2(1000, 150);
		// A pack row template with only a TextName label and no other component.
		Label("TextName", packTop.transform);
		packs.m_PackTopPrefab = packTop;
		GameObject packInfo = Make("PackInfo", prefabs);
		((RectTransform)packInfo.transform).sizeDelta = new Vector2(1000, 300);
		UIPackInfo info = packInfo.AddComponent<UIPackInfo>();
		info.m_TextName = Label("TextName", packInfo.transform);
		info.m_TextDescription = Label("TextDescription", packInfo.transform);
		info.m_TextProgression = Label("TextProgression", packInfo.transform);
		info.m_CupImage = Picture("Cup", packInfo.transform, "cup").gameObject;
		// With its scale at zero, the cup is skipped by Host.Walk(true), which drops any object
		// whose lossyScale.x is 0, together with its children. It can't be seen or tapped until it
		// is scaled up.
		info.m_CupImage.transform.localScale = Vector3.zero;
		info.m_FrameImage = Picture("ImageFrame", packInfo.transform, "pack_frame");
		info.m_Canvas = Make("CanvasGroup", info.m_FrameImage.transform).AddComponent<CanvasGroup>();
		// This button has no persistent listeners, so Host's call command can't reach it; only
		// "tap ButtonPlay" can.
		info.m_Button = Tap("ButtonPlay", info.m_Canvas.transform, "Play");
		info.m_Sprite = Arts("pack_frame_0", "pack_frame_1", "pack_frame_2");
		info.m_ButtonSprite = Arts("button_play", "button_locked");
		packs.m_PackInfoPrefab = packInfo;
		packs.m_Page1Content = Make("Content", packs.transform).transform;
		packs.m_FirstTransform = (RectTransform)Make("First", packs.m_Page1Content).transform;
		Tap("ButtonBack", packs.transform, "Back", packs, "OnBack", None);

		GameObject levelButton = Make("LevelButton", prefabs);
		levelButton.AddComponent<Image>().sprite = Art("level_button");
		// The level button template has a Button but no persistent listeners.
		levelButton.AddComponent<Button>();
		Label("Text", levelButton.transform);
		levels.m_LevelButtonPrefab = levelButton;
		levels.m_Content = Make("Content", levels.transform).transform;
		Tap("ButtonBack", levels.transform, "Back", levels, "OnBack", None);

		// In game.
		UIIngame ingame = Make("Ingame", back, false).AddComponent<UIIngame>();
		manager.m_Ingame = ingame;
		game.m_LevelText = Label("LevelText", ingame.transform);
		ingame.m_ButtonHint = Tap("ButtonHint", ingame.transform, "Hint", ingame, "OnHint", None);
		// TextHint sits inside the hint button, but PrintScreen takes a button's label only from a
		// child named "Text". TextHint is therefore printed as a text line of its own.
		ingame.m_TextHint = Label("TextHint", ingame.m_ButtonHint.transform);
		ingame.m_ButtonShuffle = Tap("ButtonShuffle", ingame.transform, "Shuffle", ingame, "OnShuffle", None);
		Tap("ButtonPause", ingame.transform, "Pause", manager, "OnIngamePause", None);
		Tap("ButtonJar", ingame.transform, "Hidden words", manager, "ShowHiddenWord", None);

		UIPanelResult result = Make("LevelResult", back, false).AddComponent<UIPanelResult>();
		manager.m_LevelResult = result;
		result.m_CheerText = Label("CheerText", result.transform);
		result.m_ScoreText = Label("ScoreText", result.transform);
		result.m_TotalText = Label("TotalText", result.transform, "stars");
		result.m_PercentageText = Label("PercentageText", result.transform);
		result.m_TableAnim = Make("TableAnim", result.transform).AddComponent<SkeletonGraphic>();
		// Taps of ButtonNext run UIPanelResult.OnNext. The TextCoin label and its coin image sit
		// inside it.
		Button next = Tap("ButtonNext", result.transform, "Next", result, "OnNext", None);
		result.m_NextButton = next.gameObject;
		Text nextCoin = Label("TextCoin", next.transform, "Next +20");
		Picture("Image", nextCoin.transform, "coin");
		// This listener passes true as the single argument to OnPackageComplete.
		Tap("ButtonPacks", result.transform, "Packs", manager, "OnPackageComplete", new object[] { true });

		UIBakeOffTimer timer = Make("BakeOffTimer", back, false).AddComponent<UIBakeOffTimer>();
		manager.m_BakeOffTimer = timer;
		timer.m_BarTransform = (RectTransform)Make("Bar", timer.transform).transform;
		timer.m_TextProgress = Label("TextProgress", timer.transform);
		timer.m_TextTimer = Label("TextTimer", timer.transform);

		// Popups are made before AdsLoading, Mask and Tutorial, so they come first among Canvas2's
		// children.
		BuildPopups(front, manager, prefabs);

		GameObject loading = Make("AdsLoading", front, false);
		Label("Text", loading.transform, "Loading ad");
		manager.m_AdsLoading = loading;
		manager.m_LoadingObject = loading;
		manager.m_Mask = Make("Mask", front);
		// The mask is scaled 32 by 32 in x and y.
		manager.m_Mask.transform.localScale = new Vector3(32, 32, 1);

		// The tutorial object is active, but its steps "1" and "2" and both dash lines start
		// inactive.
		UITutorial tutorial = Make("Tutorial", front).AddComponent<UITutorial>();
		Label("Text", Make("1", tutorial.transform, false).transform, "Swipe B then E to make BE");
		Label("Text", Make("2", tutorial.transform, false).transform, "Now swipe B, E, D to make BED");
		tutorial.m_DashLine1 = Picture("DashLine1", tutorial.transform, "dash_line").gameObject;
		tutorial.m_DashLine1.SetActive(false);
		tutorial.m_DashLine2 = Picture("DashLine2", tutorial.transform, "dash_line").gameObject;
		tutorial.m_DashLine2.SetActive(false);
	}

	static void BuildPopups(Transform front, UIManager manager, Transform prefabs)
	{
		// The pause and setting popups share one layout from Settings and differ only in name and
		// title.
		manager.m_PauseMenu = Settings("PauseMenu", front, "PAUSED");
		manager.m_SettingMenu = Settings("SettingMenu", front, "SETTING");

		UIStore store = Popup<UIStore>("Store", front);
		manager.m_Store = store;
		// Pack number i + 1 uses products[i]. For example, i = 0 gives ButtonPack1, which calls
		// OnBuyPack1 and is priced with kProductIDGoldPack1.
		string[] products = { Purchaser.kProductIDGoldPack1, Purchaser.kProductIDGoldPack2, Purchaser.kProductIDGoldPack3, Purchaser.kProductIDGoldPack4, Purchaser.kProductIDGoldPack5 };
		for (int i = 0; i < products.Length; i++)
		{
			Price(Tap("ButtonPack" + (i + 1), store.transform, "Pack " + (i + 1), store, "OnBuyPack" + (i + 1), None), products[i]);
		}
		Price(Tap("ButtonRemoveAds", store.transform, "Remove ads", store, "OnBuyRemoveAds", None), Purchaser.kProductIDRemoveAd);
		Tap("ButtonRestore", store.transform, "Restore", store, "OnRestore", None);
		// Close runs UIStore.OnClose first and then hides the popup.
		Tap("ButtonClose", store.transform, "Close", Join(Call(store, "OnClose"), Hide(store)));

		UISpinner spinner = Popup<UISpinner>("DailySpin", front);
		manager.m_DailySpin = spinner;
		Transform s = spinner.transform;
		spinner.m_SpinnerImage = Picture("Wheel", s, "wheel");
		spinner.m_CenterImage = Picture("Center", s, "wheel_center");
		spinner.m_ButtonSpin = Tap("ButtonSpin", s, "Spin", spinner, "OnSpin", None);
		spinner.m_ButtonSpinAd = Tap("ButtonSpinAd", s, "Spin for an ad", spinner, "OnWatchAdsForSpin", None);
		spinner.m_ButtonStop = Tap("ButtonStop", s, "Stop", spinner, "OnStop", None);
		spinner.m_ButtonClose = Tap("ButtonClose", s, "Close", spinner, "OnClose", None);
		spinner.m_FadeColor = new Color(0.5f, 0.5f, 0.5f, 1f);
		spinner.m_PrizeSprite = Arts("coin", "hint");
		spinner.m_PrizeImage = Picture("PrizeImage", s, "prize");
		spinner.m_PrizeText = Label("PrizeText", s);
		spinner.m_CounterText = Label("CounterText", s, "Next free spin in");
		spinner.m_TimerText = Label("TimerText", s);
		spinner.m_TodayAdLeftText = Label("TodayAdLeftText", s);
		// Each of the four light slots gets two pictures, one off and one on.
		spinner.m_LightImage = new Image[4];
		spinner.m_LightOnImage = new Image[4];
		for (int i = 0; i < 4; i++)
		{
			spinner.m_LightImage[i] = Picture("Light" + i, s, "light_off");
			spinner.m_LightOnImage[i] = Picture("LightOn" + i, s, "light_on");
		}

		UIDailyReward gift = Popup<UIDailyReward>("DailyGift", front);
		manager.m_DailyGift = gift;
		Label("Text", gift.transform, "Your daily gift!");
		// The gift popup's Close only hides it.
		Tap("ButtonClose", gift.transform, "Close", Hide(gift));

		UIRate rate = Popup<UIRate>("Rate", front);
		manager.m_Rate = rate;
		Label("Text", rate.transform, "Do you like the game?");
		Tap("Button5Stars", rate.transform, "5 stars", rate, "OnRate5Stars", None);
		Tap("Button4Stars", rate.transform, "4 stars", rate, "OnRate4Stars", None);
		Tap("ButtonClose", rate.transform, "Close", Join(Call(rate, "OnClose"), Hide(rate)));

		UIHiddenWord jar = Popup<UIHiddenWord>("HiddenWord", front);
		manager.m_HiddenWord = jar;
		Label("Text", jar.transform, "Hidden words found");
		jar.m_TextCount = Label("TextCount", jar.transform);
		Tap("ButtonClose", jar.transform, "Close", Hide(jar));

		UIQuest quests = Popup<UIQuest>("Quests", front);
		manager.m_Quests = quests;
		quests.m_PageTransforms = Make("Page", quests.transform).transform;
		quests.m_TopTransforms = (RectTransform)Make("Top", quests.m_PageTransforms).transform;
		quests.m_BotTransforms = (RectTransform)Make("Bottom", quests.m_PageTransforms).transform;
		quests.m_QuestInfoPrefab = QuestRow(prefabs);
		Tap("ButtonBack", quests.transform, "Back", quests, "OnBack", None);

		UIChallenge challenge = Popup<UIChallenge>("Challenge", front);
		manager.m_Challenge = challenge;
		Label("Text", challenge.transform, "Daily challenge: the bake-off");
		Tap("ButtonBakeOff", challenge.transform, "Go", challenge, "OnBakeOff", None);
		// Unlike the store's Close, this one calls only UIChallenge.OnClose and has no Hide
		// listener.
		Tap("ButtonClose", challenge.transform, "Close", challenge, "OnClose", None);

		UIBakeOff bakeOff = Popup<UIBakeOff>("BakeOff", front);
		manager.m_BakeOff = bakeOff;
		bakeOff.m_BarTransform = (RectTransform)Make("Bar", bakeOff.transform).transform;
		bakeOff.m_CoinImage = new Image[4];
		for (int i = 0; i < 4; i++)
		{
			// All four milestone pictures start with the locked coin sprite.
			bakeOff.m_CoinImage[i] = Picture("Milestone" + i, bakeOff.transform, "coin_locked");
		}
		bakeOff.m_CoinSprites = Arts("coin_collected", "coin_locked");
		bakeOff.m_TextCompleted = Label("TextCompleted", bakeOff.transform, "Completed!");
		bakeOff.m_ButtonPlay = Tap("ButtonPlay", bakeOff.transform, "Play for 15 coins", bakeOff, "OnPlay", None).gameObject;
		bakeOff.m_ButtonPlayAd = Tap("ButtonPlayAd", bakeOff.transform, "Play for an ad", bakeOff, "OnWatchAdsForPlay", None).gameObject;
		Tap("ButtonClose", bakeOff.transform, "Close", bakeOff, "OnClose", None);

		UIStarterPack starter = Popup<UIStarterPack>("StarterPack", front);
		manager.m_StarterPack = starter;
		Label("Text", starter.transform, "Starter pack: 960 coins and 10 hints");
		starter.m_TimerText = Label("TimerText", starter.transform);
		Price(Tap("ButtonBuy", starter.transform, "Buy", starter, "OnBuy", None), Purchaser.kProductIDStarterPack);
		Tap("ButtonClose", starter.transform, "Close", starter, "OnClose", None);

		UIUnlock unlock = Popup<UIUnlock>("Unlock", front);
		// The unlock popup is not put on the manager; the only path to it here is the Premium pack
		// button below.
		unlock.m_TextTitlte = Label("TextTitle", unlock.transform);
		unlock.m_TextPrice = Label("TextPrice", unlock.transform);
		Tap("ButtonUnlock", unlock.transform, "Unlock", unlock, "OnUnlock", None);
		Tap("ButtonClose", unlock.transform, "Close", Join(Call(unlock, "OnClose"), Hide(unlock)));
		// This button sits on the pack list. It activates the unlock popup's object and then calls
		// SetPackID with 2.
		Tap("ButtonPremium", manager.m_PackageSelect.transform, "Premium pack", unlock.gameObject, "SetActive", new object[] { true }, unlock, "SetPackID", new object[] { 2 });
	}

	/// <summary>
	/// The price label is a child named "Price", not "Text". PrintScreen therefore shows it as a
	/// text line of its own once its text is set.
	/// </summary>
	static void Price(Button button, string productId)
	{
		GameObject price = Make("Price", button.transform);
		price.AddComponent<Text>();
		price.AddComponent<UIIAPPricing>().m_ProductID = productId;
	}

	static UIPanelPause Settings(string name, Transform parent, string title)
	{
		UIPanelPause panel = Popup<UIPanelPause>(name, parent);
		Transform p = panel.transform;
		panel.m_TextTitle = Label("TextTitle", p, title);
		// These buttons are made without a label. The panel keeps each button's Image, and a
		// separate TextMusic, TextSound or TextNoti label goes inside it.
		panel.m_ButtonMusic = Tap("ButtonMusic", p, null, panel, "OnMusic", None).GetComponent<Image>();
		panel.m_TextMusic = Label("TextMusic", panel.m_ButtonMusic.transform);
		panel.m_ButtonSound = Tap("ButtonSound", p, null, panel, "OnSound", None).GetComponent<Image>();
		panel.m_TextSound = Label("TextSound", panel.m_ButtonSound.transform);
		panel.m_ButtonNoti = Tap("ButtonNoti", p, null, panel, "OnNoti", None).GetComponent<Image>();
		panel.m_TextNoti = Label("TextNoti", panel.m_ButtonNoti.transform);
		// Each pair names the off sprite first and the on sprite second.
		panel.m_MusicSprite = Arts("music_off", "music_on");
		panel.m_SoundSprite = Arts("sound_off", "sound_on");
		panel.m_NotiSprite = Arts("noti_off", "noti_on");
		Tap("ButtonLevels", p, "Levels", panel, "OnBackToLevel", None);
		Tap("ButtonHome", p, "Home", panel, "OnHome", None);
		Tap("ButtonRate", p, "Rate", panel, "OnRate", None);
		Tap("ButtonShare", p, "Ask friends", panel, "OnAskFriends", None);
		// Close runs UIPanelPause.OnClose first and then hides the panel.
		Tap("ButtonClose", p, "Close", Join(Call(panel, "OnClose"), Hide(panel)));
		return panel;
	}

	static GameObject QuestRow(Transform prefabs)
	{
		GameObject row = Make("QuestInfo", prefabs);
		((RectTransform)row.transform).sizeDelta = new Vector2(900, 155);
		UIQuestInfo quest = row.AddComponent<UIQuestInfo>();
		// The row's frame Image has no sprite yet, so PrintScreen prints no image line for the row
		// until one is set.
		quest.m_ImageFrame = row.AddComponent<Image>();
		quest.m_Sprite = Arts("quest_frame_0", "quest_frame_1");
		quest.m_DescriptionText = Label("TextDescription", row.transform);
		quest.m_ProgressionText = Label("TextProgression", row.transform);
		// The progress bar picture sits inside a "Progress" object, and m_ProgRect is its
		// transform.
		quest.m_ProgRect = (RectTransform)Picture("Bar", Make("Progress", row.transform).transform, "quest_bar").transform;
		GameObject prize = Make("Prize", row.transform);
		quest.m_PrizeText = Label("TextPrize", prize.transform);
		quest.m_CoinTransform = Picture("Coin", prize.transform, "coin").transform;
		quest.m_ButtonCollect = Tap("ButtonCollect", row.transform, "Claim", quest, "OnGetPrize", None);
		quest.m_Complete = Picture("Complete", row.transform, "quest_complete").gameObject;
		Picture("BorderImage", row.transform, "quest_border");
		Make("Mask", row.transform);
		return row;
	}
}
