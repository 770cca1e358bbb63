// The host's part of the game's scene (no engine scene file here): builds in code the objects the scripts
// look up by field, name, tag or type, with their public fields set as the inspector would have set them,
// and the prefabs the game instantiates. Engine.LoadScene runs it; the example and the tests share it.
using UnityEngine;

/// <summary>
/// Builds the whole scene in one call: first the top-level objects (Game with its Game1 and clock,
/// music, camera, the platform and board scripts), then the UI tree under "UI Root", whose widgets
/// are stored in the public fields of UI_System, UI_Pay, UI_TypeText, GameUI, UI_Calculate and
/// UI_NewDieGuide. After that, Game1 and UI_System are linked to the same panel and clock
/// instances, and the ball, fruit, bomb, effect and board templates are handed to
/// Engine.MakePrefab. Each object is created before any field refers to it. Each call makes fresh
/// objects, so calling it twice leaves two copies in the scene.
/// </summary>
public static class Scene
{
	// the board prefabs' children and their local positions: the ball drops at the near end, the hole
	// (behind "wall", with "wall2" past it) is at the far end, a fruit left (x < -1), middle (-1..0) and right
	private static readonly string[] m_boardParts = { "BallDropPosition1", "FruitPosition1", "FruitPosition2", "FruitPosition3", "Bomb1", "Hole", "wall", "wall2", "Effect1" };
	/// <summary>
	/// These places are paired by index with m_boardParts, both nine long; for example, Hole sits
	/// at z 3.5, between wall at 2.5 and wall2 at 4.5.
	/// </summary>
	private static readonly Vector3[] m_boardPlaces =
	{
		new Vector3(0f, 1.5f, -3f), new Vector3(-2.5f, 0.3f, 0f), new Vector3(-0.5f, 0.3f, 1.5f), new Vector3(2f, 0.3f, 0f),
		new Vector3(2.5f, 0.3f, -1.5f), new Vector3(0f, 0f, 3.5f), new Vector3(0f, 0.5f, 2.5f), new Vector3(0f, 0.5f, 4.5f), new Vector3(0f, 0.1f, 3.5f)
	};
	/// <summary>
	/// Ball i becomes game1.m_ballObjectArray[i], and its name here is the prefab's name.
	/// </summary>
	private static readonly string[] m_ballNames = { "he ma", "ban ma", "lu" };
	/// <summary>
	/// Fruit i names both the fruit prefab (whose kinds is i + 1) and the spriteName of the result
	/// panel's GetFruit i + 1 sprite.
	/// </summary>
	private static readonly string[] m_fruitNames = { "chengzi", "xigua", "caomei" };

	public static void Build()
	{
		GameObject game = Make("Game", null);
		Game1 game1 = game.AddComponent<Game1>();
		GetNowDateTime time = game.AddComponent<GetNowDateTime>();
		GameObject music = Make("BGMusic", null);
		music.AddComponent<AudioSource>();
		// The camera is placed 6.7 up and 12 back and pitched 30 degrees down, facing the boards
		// near the origin.
		GameObject cam = Make("Main Camera", null, 0f, 6.7f, -12f);
		cam.tag = "MainCamera";
		cam.transform.eulerAngles = new Vector3(30f, 0f, 0f);
		cam.AddComponent<Camera>();
		Make("AndroidAPP", null).AddComponent<AndroidBalance>();
		Make("BalanceBoard", null).AddComponent<BalanceBoard>();

		// title screen: start, settings slide (sound, quit), info page
		Transform root = Make("UI Root", null).transform;
		UI_System sys = root.gameObject.AddComponent<UI_System>();
		sys.camera = Make("UI Camera", root).AddComponent<Camera>();
		sys.panel_logo = Make("Panel_Logo", root);
		sys.widget_start = Make("Widget_Start", sys.panel_logo.transform);
		// Hide returns its argument, so the hidden object can be assigned in the same expression.
		sys.widget_introduce = Hide(Make("Widget_Introduce", sys.panel_logo.transform));
		Transform start = sys.widget_start.transform;
		sys.buttom_start = Make("Button_Start", start);
		sys.button_set = Make("Button_Set", start);
		sys.button_info = Make("Button_Info", start);
		sys.Sprite_set = Make("Sprite_Set", start, 342f, 222f, 0f);
		// A zero x scale collapses the settings slide and everything under it, so it starts folded
		// shut.
		sys.Sprite_set.transform.localScale = new Vector3(0f, 1f, 1f);
		sys.button_sound = Make("Button_Sound", sys.Sprite_set.transform);
		// The sound-off mark is an active object with its sprite disabled and no picture set.
		sys.close_sound = Sprite("Sprite_CloseSound", sys.button_sound.transform, "", false);
		sys.button_quit = Make("Button_Quit", sys.Sprite_set.transform);
		sys.button_back = Make("Button_InfoBack", sys.widget_introduce.transform);

		// level and stage select
		GameObject select = Hide(Make("Panel_StageSelect", root));
		sys.panel_StageSelect = select;
		sys.go_LevelSelect = Make("LevelSelect", select.transform);
		sys.go_StageSelect = Hide(Make("StageSelect", select.transform));
		sys.buttonsContainer = Make("Buttons", sys.go_StageSelect.transform);
		sys.buttom_back = Make("Button_Back", select.transform);
		sys.label_dieTime = Label("Label_DieTime", select.transform, "0");
		sys.sprite_comment = Sprite("Sprite_Comment", select.transform, "", false);
		sys.infinite = Hide(Make("Infinite", select.transform));
		sys.m_listLevelButton = new LevelSelectButton[5];
		for (int i = 0; i < 5; i++)
		{
			// The five buttons LevelButton_01 to LevelButton_05 sit 100 apart, from x -200 to 200,
			// and their levelNumber runs from 1 to 5.
			GameObject go = Make("LevelButton_0" + (i + 1), sys.go_LevelSelect.transform, -200f + 100f * i, 0f, 0f);
			LevelSelectButton level = go.AddComponent<LevelSelectButton>();
			level.levelNumber = i + 1;
			level.lockButton = Make("Lock", go.transform).transform;
			level.m_labelLevelFruitNumber = Label("Label_Fruits", go.transform, "0");
			sys.m_listLevelButton[i] = level;
		}
		// The stage button is built as an ordinary scene object and then given to
		// Engine.MakePrefab; only the resulting transform is kept in m_prafebStageButton.
		GameObject stageButton = Make("StageButton", null);
		StageSelectButton button = stageButton.AddComponent<StageSelectButton>();
		button.m_labelStageNumber = Label("Label", stageButton.transform, "1");
		button.lockButton = Make("Lock", stageButton.transform).transform;
		button.unlockButton = Make("Unlock", stageButton.transform).transform;
		button.m_spriteFruits = new UISprite[3];
		for (int i = 0; i < 3; i++)
		{
			button.m_spriteFruits[i] = Sprite("Fruit" + (i + 1), stageButton.transform, "fruit", true);
		}
		sys.m_prafebStageButton = Engine.MakePrefab(stageButton).transform;

		// hearts
		GameObject pay = Make("Pay", root);
		UI_Pay payUI = pay.AddComponent<UI_Pay>();
		payUI.constantTime = 300;
		payUI.label_heart = Label("Label_Heart", pay.transform, "50");
		payUI.sprite_heart = Sprite("Sprite_Heart", pay.transform, "010011", true);
		payUI.sprite_addHeartAnim = Hide(Sprite("Sprite_AddHeart", pay.transform, "", true).gameObject);
		payUI.sprite_addHeartAnim.AddComponent<UISpriteAnimation>();
		// The same GetNowDateTime component is shared by UI_Pay, Game1 and UI_System.
		payUI.GetTime = time;

		// the story typed letter by letter (its button sends "next")
		GameObject story = Hide(Make("Story", root));
		UI_TypeText type = story.AddComponent<UI_TypeText>();
		type.label = Label("Label_Story", story.transform, "");
		type.button_next = Hide(Make("Button_StoryNext", story.transform));
		// gunhema is made at the scene root, not under Story, so hiding Story does not deactivate
		// it.
		type.gunhema = Make("gunhema", null);
		type.panel_StageSelect = select;
		type.m_sysUI = sys;
		type.bgmusic = music;

		// in-game HUD: time, level and stage, camera and control toggles, pause button and panel, joystick
		GameObject hud = Hide(Make("GameUI", root));
		GameUI gameUI = hud.AddComponent<GameUI>();
		gameUI.m_labelLevel = Label("Label_Level", hud.transform, "1");
		gameUI.m_labelStage = Label("Label_Stage", hud.transform, "1");
		gameUI.m_labelSecondTime = Label("Label_Second", hud.transform, "60");
		gameUI.button_changeC = Make("Button_ChangeC", hud.transform);
		// These Background sprites are passed to the guide further down as sprite_changeC and
		// sprite_changeM.
		UISprite changeC = Sprite("Background", gameUI.button_changeC.transform, "6", true);
		gameUI.button_changeM = Make("Button_ChangeM", hud.transform);
		UISprite changeM = Sprite("Background", gameUI.button_changeM.transform, "4", true);
		gameUI.button_pause = Make("Button_Pause", hud.transform);
		gameUI.label_pause = Hide(Make("Panel_Pause", hud.transform));
		gameUI.Joystick = Hide(Make("Joystick", hud.transform));
		gameUI.Joystick.AddComponent<Joystick>();
		gameUI.Joystick.AddComponent<EasyJoystick>();

		// result panel (its buttons send Again, Next, ShowSelectMenu to Game)
		GameObject result = Hide(Make("Panel_Result", root));
		UI_Calculate calc = result.AddComponent<UI_Calculate>();
		calc.go_success = Make("Success", result.transform);
		calc.go_fail = Make("Fail", result.transform);
		calc.go_next = Make("Button_Next", result.transform);
		calc.m_time = Make("Label_Time", calc.go_success.transform);
		calc.m_time.transform.localScale = new Vector3(0.9f, 0.9f, 1f);
		// The UILabel is added to the result panel's Label_Time object but stored in GameUI, so
		// the HUD's script writes the time shown on the result panel.
		gameUI.m_labelCalculateTime = calc.m_time.AddComponent<UILabel>();
		calc.m_fruits = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			calc.m_fruits[i] = Sprite("GetFruit" + (i + 1), calc.go_success.transform, m_fruitNames[i], true).gameObject;
		}
		// Both fields refer to the same array instance, so a change made to one array is visible
		// through the other.
		calc.m_animationObject = calc.m_fruits;
		calc.m_newRecord = Hide(Make("NewRecord", calc.go_success.transform));
		Sprite("Sprite", calc.m_newRecord.transform, "", true).gameObject.AddComponent<UISpriteAnimation>();

		// first-play guide and tips (the tip's button sends HideTip)
		GameObject guide = Make("Guide", root);
		UI_NewDieGuide guideUI = guide.AddComponent<UI_NewDieGuide>();
		Transform g = guide.transform;
		guideUI.sprite_tip0 = Sprite("Tip0", g, "", false);
		guideUI.sprite_tip1 = Sprite("Tip1", g, "", true);
		guideUI.sprite_tip1_2 = Sprite("Tip1_2", g, "", true);
		// Tip1 and Tip1_2 keep their sprites enabled but have their objects deactivated, while
		// Tip0 stays active with its sprite disabled.
		Hide(guideUI.sprite_tip1.gameObject);
		Hide(guideUI.sprite_tip1_2.gameObject);
		guideUI.guideTex = Hide(Make("GuideTex", g));
		guideUI.panel_tip2 = Hide(Make("Panel_Tip", g));
		guideUI.sprite_tip2 = Sprite("Tip2", guideUI.panel_tip2.transform, "", true);
		guideUI.Arrow1 = Hide(Make("Arrow1", g));
		guideUI.Arrow2 = Hide(Make("Arrow2", g));
		guideUI.Arrow = new GameObject[8];
		for (int i = 0; i < 8; i++)
		{
			// 0..3: up, down, left, right (one at a time); 4..6: the fruits right, left, middle; 7: the hole
			guideUI.Arrow[i] = Make("Arrow_" + i, (i < 4 ? guideUI.Arrow1 : guideUI.Arrow2).transform);
			// Only Arrow_0, Arrow_4, Arrow_5 and Arrow_6 start active; their parents Arrow1 and
			// Arrow2 are hidden anyway.
			guideUI.Arrow[i].SetActive(i == 0 || (i >= 4 && i < 7));
		}
		guideUI.sprite_changeC = changeC;
		guideUI.sprite_changeM = changeM;
		// Both arrays get three slots but are left empty (null objects and zero offsets) for the
		// guide script to fill.
		guideUI.fruists = new GameObject[3];
		guideUI.m_trX = new float[3];
		guideUI.m_gameUI = gameUI;
		guideUI.panel_stageSelect = select;

		// Game1 and UI_System receive the same instances, so either script sees the other's
		// changes to the shared panels.
		game1.m_gameUI = gameUI;
		game1.m_sysUI = sys;
		game1.m_payUI = payUI;
		game1.m_guideUI = guideUI;
		game1.m_typeTextUI = type;
		game1.OverStage = calc;
		game1.BGmusic = music;
		game1.GetTime = time;
		sys.m_guideUI = guideUI;
		sys.m_payUI = payUI;
		sys.m_typeTextUI = type;
		sys.BGmusic = music;
		sys.GetTime = time;

		// prefabs: effects, balls, fruits, the bomb and the 50 boards
		GameObject[] holeEffects = { Prefab("HoleEffect"), Prefab("SplashEffect") };
		GameObject powEffect = Prefab("PowEffect");
		GameObject eatEffect = Prefab("EatEffect");
		game1.m_ballObjectArray = new Transform[3];
		for (int i = 0; i < 3; i++)
		{
			GameObject ball = Make(m_ballNames[i], null);
			// The scale is 3 for index 1 and 2 for the others: 3 = 2 × 1.5.
			ball.transform.localScale = Vector3.one * (i == 1 ? 3f : 2f);	// ball_scale 2 (the zebra drawn 1.5 times)
			BallView view = ball.AddComponent<BallView>();
			view.m_EffectObjects = holeEffects;
			view.pow_Effect = powEffect;
			view.prefabExp = eatEffect;
			ball.AddComponent<BallMotorC>();
			ball.AddComponent<Rigidbody>();
			ball.AddComponent<TrailRenderer>().enabled = false;
			ball.AddComponent<Collider>();
			// The ball is fully assembled before MakePrefab, so its components come along with the
			// template.
			game1.m_ballObjectArray[i] = Engine.MakePrefab(ball).transform;
		}
		game1.m_fruitObjectArray = new Transform[3];
		for (int i = 0; i < 3; i++)
		{
			GameObject fruit = Make(m_fruitNames[i], null);
			fruit.AddComponent<FruitItems>().kinds = i + 1;
			fruit.AddComponent<Collider>();
			game1.m_fruitObjectArray[i] = Engine.MakePrefab(fruit).transform;
		}
		GameObject bomb = Make("zhadan", null);
		bomb.AddComponent<BombItems>().m_bombExp = Prefab("BombExplosion");
		bomb.AddComponent<Collider>();
		// There is only one bomb template, so any index the game picks into this array must be 0.
		game1.m_bombObjectArray = new Transform[] { Engine.MakePrefab(bomb).transform };
		game1.m_boardObjectArray = new Transform[50];
		// Stage1 to Stage50 land at indexes 0 to 49.
		for (int n = 1; n <= 50; n++)
		{
			GameObject board = Make("Stage" + n, null);
			board.AddComponent<Collider>();
			BoardView view = board.AddComponent<BoardView>();
			for (int i = 0; i < m_boardParts.Length; i++)
			{
				Make(m_boardParts[i], board.transform, m_boardPlaces[i].x, m_boardPlaces[i].y, m_boardPlaces[i].z);
			}
			Transform t = board.transform;
			// The hole is the only part tagged "Pass"; the hole and both walls get their own
			// colliders, in addition to the board's collider.
			t.FindChild("Hole").tag = "Pass";
			t.FindChild("Hole").gameObject.AddComponent<Collider>();
			t.FindChild("wall").gameObject.AddComponent<Collider>();
			t.FindChild("wall2").gameObject.AddComponent<Collider>();
			view.mExportEffect = t.FindChild("Effect1").gameObject;
			// Worked through: n = 1 gives 0°, n = 2 gives 90°, n = 4 gives 270°, and n = 5 comes
			// back to 0°.
			t.eulerAngles = new Vector3(0f, 90f * ((n - 1) % 4), 0f);	// the boards face four ways in turn
			game1.m_boardObjectArray[n - 1] = Engine.MakePrefab(board).transform;
		}
	}

	// a new object under parent (null: the scene's root) at that local position, unturned, unscaled
	private static GameObject Make(string name, Transform parent, float x = 0f, float y = 0f, float z = 0f)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
		{
			// Parenting happens before the pose is set, so x, y, z end up as the local position
			// under the parent, whatever the parent's own pose.
			go.transform.parent = parent;
		}
		go.transform.localPosition = new Vector3(x, y, z);	// the local pose, as the inspector holds it
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		return go;
	}

	private static GameObject Hide(GameObject go)
	{
		// This clears only the object's own active flag; the flags of its children are left as
		// they were.
		go.SetActive(false);
		return go;
	}

	private static UILabel Label(string name, Transform parent, string text)
	{
		UILabel label = Make(name, parent).AddComponent<UILabel>();
		label.text = text;
		return label;
	}

	private static UISprite Sprite(string name, Transform parent, string spriteName, bool enabled)
	{
		UISprite sprite = Make(name, parent).AddComponent<UISprite>();
		sprite.spriteName = spriteName;
		// A disabled sprite leaves the object active; Commands' show command lists it as
		// "(disabled)".
		sprite.enabled = enabled;
		return sprite;
	}

	// an empty prefab (an effect the scripts instantiate)
	private static GameObject Prefab(string name)
	{
		// The effect template is a bare object with no components, made at the scene root.
		return Engine.MakePrefab(new GameObject(name));
	}
}
