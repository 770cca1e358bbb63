using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static System.FormattableString;
using P = UnityEngine.RuntimePlatform;

// The game played from the start: example/'s scene builder and the commands a player types
public class PlayTests : Fixture
{
	const string Ball = "\"he ma(Clone)\"";
	const P Pc = P.WindowsEditor;
	const P Phone = P.Android;

	public PlayTests()
	{
		Engine.sceneBuilder = Scene.Build;
	}

	// the game started from a save: clear count, hearts, die count, left `away` seconds ago; a returning
	// player (seen) has had the story and the first tips of 1-1, 1-2 and 1-5. Returns the time of loading
	// (ms, as the game counts it).
	static long Load(P platform = Pc, int clear = 1, int hearts = 50, int die = 0, int away = 0, bool seen = true)
	{
		GetNowDateTime clock = new GameObject("clock").AddComponent<GetNowDateTime>();
		long now = (long)(DateTime.Now - clock.GetDateTime("0")).TotalMilliseconds;
		UIGlobalValue.ClearNumber = clear;
		UIGlobalValue.m_heartNum = hearts;
		UIGlobalValue.SetHeartNum();
		UIGlobalValue.m_dieTime = die;
		UIGlobalValue.SetDieTime();
		UIGlobalValue.m_dateTime = (now - away * 1000L - 500).ToString();	// mid-second: whole seconds away
		UIGlobalValue.SetDateTime();
		if (seen)
		{
			UIGlobalValue.SetOnlyone("story1", "false");
			Array.ForEach(new[] { 1, 2, 5 }, UIGlobalValue.SetGameFirst);
		}
		UIGlobalValue.m_clearNumber = 0;
		Application.platform = platform;
		Engine.LoadScene();
		Engine.Run(1f);
		return now;
	}

	// typed commands; each must be done
	static void Do(params string[] lines)
	{
		foreach (string line in lines)
		{
			Assert.Equal("", Commands.Do(line));
		}
	}

	// title, level, stage
	static void Open(int level, int stage)
	{
		Do("click Button_Start", "click LevelButton_0" + level, "click StageButton(Clone)#" + stage);
	}

	// the ball lands on the board and may be steered
	static void Land(int stage)
	{
		Do("hit " + Ball + " Stage" + stage + "(Clone)", "wait 0.5");
	}

	// the ball into the hole; the result panel is up
	static void Clear()
	{
		Do("put " + Ball + " 0 0.3 3.5", "enter " + Ball + " Hole", "wait 3");
	}

	static GameObject Obj(string name)
	{
		GameObject go = Engine.FindAny(name);
		Assert.True(go != null, name + " not found");
		return go;
	}

	static bool Has(string name) { return Engine.FindAny(name) != null; }

	static bool On(string name) { return Obj(name).activeInHierarchy; }

	static string Text(string name) { return Obj(name).GetComponent<UILabel>().text; }

	static UISprite Sprite(string name) { return Obj(name).GetComponent<UISprite>(); }

	static Transform[] StageButtons()
	{
		return Engine.objects.Where(o => o.name == "StageButton(Clone)").Select(o => o.transform).ToArray();
	}

	// the object faces as Euler(x, y, z) does
	static void Turned(string name, float x, float y, float z) { Rot(Obj(name).transform, x, y, z, 0.02f); }

	// the story typed once, info page and back, the settings slide, sound off and on, quit (on the
	// phone the quit button saves the time and quits)
	[Theory]
	[InlineData(Pc)]
	[InlineData(Phone)]
	public void TitleStoryInfoSettingsSoundQuit(P platform)
	{
		long now = Load(platform, away: 100, seen: false);
		Do("click Button_Start");
		Assert.False(On("Panel_Logo") || On("Panel_StageSelect"));
		Do("wait 2");
		Assert.InRange(Text("Label_Story").Length, 4, 8);
		Assert.False(On("Button_StoryNext"));
		Do("wait 10");
		Assert.EndsWith("......", Text("Label_Story"));
		Assert.True(On("Button_StoryNext"));
		Do("send Story next", "click Button_Back");
		Assert.True(On("Panel_Logo") && On("gunhema") && !On("Story"));
		Do("click Button_Start");
		Assert.True(On("Panel_StageSelect") && !On("Story"));
		Do("click Button_Back", "click Button_Info");
		Assert.True(On("Widget_Introduce") && !On("Widget_Start"));
		Do("wait 1.1");
		Near(Vector3.zero, Obj("Widget_Introduce").transform.localPosition);
		Do("click Button_InfoBack", "wait 1.1");
		Assert.True(On("Widget_Start") && !On("Widget_Introduce"));
		Do("click Button_Set", "wait 1.1");
		Near(new Vector3(342, 135, 0), Obj("Sprite_Set").transform.localPosition);
		Near(Vector3.one, Obj("Sprite_Set").transform.localScale);
		AudioSource music = Obj("BGMusic").GetComponent<AudioSource>();
		Do("click Button_Sound");
		Assert.True(Sprite("Sprite_CloseSound").enabled);
		Assert.False(music.isPlaying);
		Do("click Button_Sound");
		Assert.False(Sprite("Sprite_CloseSound").enabled);
		Assert.True(music.isPlaying);
		Do("click Button_Set", "wait 1.1");
		Near(new Vector3(342, 222, 0), Obj("Sprite_Set").transform.localPosition);
		Near(new Vector3(0, 1, 1), Obj("Sprite_Set").transform.localScale);
		Do("click Button_Quit");
		Assert.Equal(platform == Phone, Engine.quitRequested);
		Assert.Equal(platform == Phone, long.Parse(UIGlobalValue.GetDateTime()) > now - 1000);
	}

	// locked levels ignore the touch; level 1 shows ten numbered stage buttons, their locks and
	// fruits; back twice
	[Fact]
	public void LevelSelectStageButtonsBack()
	{
		UIGlobalValue.SetStageFruit(1, 2);
		UIGlobalValue.SetStageFruit(2, 3);
		Load(clear: 3);
		Do("click Button_Start");
		Assert.Equal("5", Text("Label_Fruits"));
		for (int i = 1; i <= 5; i++)
		{
			Assert.Equal(i > 1, Obj("LevelButton_0" + i).transform.FindChild("Lock").gameObject.activeSelf);
		}
		Do("click LevelButton_02");
		Assert.True(On("LevelSelect") && !On("StageSelect"));
		Do("click LevelButton_01");
		Assert.True(On("StageSelect") && !On("LevelSelect"));
		Transform[] buttons = StageButtons();
		Assert.Equal(10, buttons.Length);
		for (int n = 1; n <= 10; n++)
		{
			Transform b = buttons[n - 1];
			Assert.Equal(n.ToString(), b.FindChild("Label").GetComponent<UILabel>().text);
			Assert.Equal(n > 3, b.FindChild("Lock").gameObject.activeSelf);
			Assert.Equal(n <= 3, b.FindChild("Unlock").gameObject.activeSelf);
			int got = n == 1 ? 2 : n == 2 ? 3 : 0;
			for (int f = 1; f <= 3; f++)
			{
				Assert.Equal(f > got, b.FindChild("Fruit" + f).gameObject.activeSelf);
			}
		}
		Do("click Button_Back");
		Assert.True(On("LevelSelect") && !On("StageSelect"));
		Do("click Button_Back");
		Assert.True(On("Panel_Logo") && !On("Panel_StageSelect"));
	}

	// a locked stage does nothing; an open one builds board, ball, fruits and bomb, takes a heart,
	// starts the clock and the music; with no hearts the share tip shows once
	[Fact]
	public void StageStartsAndNoHeartsTipOnce()
	{
		Load(hearts: 1);
		Do("click Button_Start", "click LevelButton_01", "click StageButton(Clone)#2");
		Assert.False(Has("Stage2(Clone)"));
		Assert.Equal(1, UIGlobalValue.m_heartNum);
		Do("click StageButton(Clone)#1");
		Assert.True(On("Stage1(Clone)") && On("he ma(Clone)") && On("zhadan(Clone)"));
		Assert.True(On("chengzi(Clone)") && On("xigua(Clone)") && On("caomei(Clone)"));
		Assert.True(On("GameUI") && !On("Panel_StageSelect"));
		Assert.Equal("0", Text("Label_Heart"));
		Assert.Equal("60", Text("Label_Second"));
		AudioSource music = Obj("BGMusic").GetComponent<AudioSource>();
		Assert.Equal("StageBG1", music.clip.name);
		Assert.True(music.isPlaying);
		Do("wait 1.5");
		Assert.Equal("59", Text("Label_Second"));

		Do("send Game Pause", "send Game ShowMenu", "click StageButton(Clone)#1", "wait 0.1");
		Assert.False(Has("Stage1(Clone)"));
		Assert.True(On("Panel_Tip"));
		Assert.Equal("share", Sprite("Tip2").spriteName);
		Do("send Guide HideTip", "click StageButton(Clone)#1", "wait 0.5");
		Assert.False(On("Panel_Tip") || Has("Stage1(Clone)"));
	}

	// keys (desktop), tilt (phone), the joystick (phone, control toggle on); nothing moves before
	// the ball has landed, then the board turns to the clamped angle
	[Theory]
	[InlineData(Pc, "keys 0 1")]
	[InlineData(Phone, "tilt 0 1")]
	[InlineData(Phone, "stick 0 1")]
	public void TiltTheBoard(P platform, string input)
	{
		Load(platform);
		Open(1, 1);
		if (input.StartsWith("stick"))
		{
			Do("click Button_ChangeM");
		}
		Do(input, "wait 1");
		Turned("Stage1(Clone)", 0, 0, 0);
		Land(1);
		Do("wait 1");
		Turned("Stage1(Clone)", 10, 0, 0);
	}

	// the ball into the hole: result, fruits, best fruits and record saved, clear count up; at
	// stage 10 next only with 20 fruits in the level, all 30 give 20 hearts once
	[Theory]
	[InlineData(1, 0, 1, true, false)]
	[InlineData(10, 2, 1, false, false)]
	[InlineData(10, 2, 2, true, false)]
	[InlineData(10, 3, 3, true, true)]
	public void ClearStage(int stage, int saved, int eat, bool next, bool bonus)
	{
		for (int s = 1; s < 10; s++)
		{
			UIGlobalValue.SetStageFruit(s, saved);
		}
		Load(clear: stage, hearts: 20);
		Open(1, stage);
		string[] fruits = { "chengzi", "xigua", "caomei" };
		for (int i = 0; i < eat; i++)
		{
			Do("enter " + Ball + " " + fruits[i] + "(Clone)");
		}
		Clear();
		Assert.True(On("Panel_Result") && On("Success") && !On("Fail"));
		for (int i = 0; i < 3; i++)
		{
			Assert.Equal(i < eat, On("GetFruit" + (i + 1)));
		}
		Assert.True(On("NewRecord"));
		Assert.Equal(eat, UIGlobalValue.GetCurrentFruit(stage));
		Assert.Equal(stage + 1, UIGlobalValue.ClearNumber);
		Assert.Equal(next, On("Button_Next"));
		Assert.False(On("Button_Pause") || Has("Stage" + stage + "(Clone)"));
		Assert.Equal(bonus ? "39" : "19", Text("Label_Heart"));
		Assert.Equal(bonus ? "false" : "true", UIGlobalValue.GetOnlyone("level1"));
		Assert.Equal(!next || bonus, On("Panel_Tip"));
		if (On("Panel_Tip"))
		{
			Assert.Equal(bonus ? "30" : "03", Sprite("Tip2").spriteName);
		}
	}

	// over the edge the die count goes up and the board turns by itself; out of the board: fail
	[Fact]
	public void DropTurnsBoardFallFails()
	{
		Load();
		Open(1, 1);
		Land(1);
		Do("put " + Ball + " 4 -2 0", "wait 1");
		Assert.Equal("1", Text("Label_DieTime"));
		Assert.Equal("1", UIGlobalValue.GetDieTime());
		Turned("Stage1(Clone)", 0, 180, 0);
		Do("put " + Ball + " 4 -6 0", "wait 1.5");
		Assert.False(Has("Stage1(Clone)") || Has("he ma(Clone)"));
		Assert.True(On("Panel_Result") && On("Fail") && !On("Success"));
	}

	// one second a second, the countdown sound under 6, at 0 the ball is lost and the stage fails
	[Fact]
	public void ClockRunsOut()
	{
		Load();
		Open(1, 1);
		Do("wait 1.5");
		Assert.Equal("59", Text("Label_Second"));
		Assert.Null(Obj("Game").GetComponent<AudioSource>());
		Do("wait 54");
		Assert.Equal("5", Text("Label_Second"));
		Assert.Equal("daoshu", Obj("Game").GetComponent<AudioSource>().clip.name);
		Do("wait 6");
		Assert.Equal("0", Text("Label_Second"));
		Assert.Equal("1", UIGlobalValue.GetDieTime());
		Assert.False(Has("he ma(Clone)"));
		Assert.True(On("Panel_Result") && On("Fail"));
	}

	// each fruit makes the ball one bigger; the bomb blows up and throws the ball back
	[Fact]
	public void FruitsGrowBallBombThrowsIt()
	{
		Load();
		Open(1, 1);
		Do("enter " + Ball + " chengzi(Clone)", "wait 0.6");
		Near(Vector3.one * 3, Obj("he ma(Clone)").transform.localScale);
		Do("enter " + Ball + " caomei(Clone)", "wait 0.6");
		Near(Vector3.one * 4, Obj("he ma(Clone)").transform.localScale);
		Assert.False(Has("chengzi(Clone)") || Has("caomei(Clone)"));
		Assert.Equal(2, Engine.objects.Count(o => o.name == "EatEffect(Clone)"));
		Do("hit " + Ball + " zhadan(Clone)");
		Assert.False(Has("zhadan(Clone)"));
		Assert.True(Has("BombExplosion(Clone)") && Has("PowEffect(Clone)"));
		Near(new Vector3(-4, 4, -4), Obj("he ma(Clone)").GetComponent<Rigidbody>().velocity);
	}

	// pause, continue, again and menu from pause; again and next from the result; with no hearts
	// left next leads to the stage menu
	[Fact]
	public void InGameMenu()
	{
		Load(hearts: 5);
		Open(1, 1);
		Do("send Game Pause", "wait 1");
		Assert.True(On("Panel_Pause"));
		string second = Text("Label_Second");
		Do("wait 2");
		Assert.Equal(second, Text("Label_Second"));
		Do("send Game Continue", "wait 1.5");
		Assert.False(On("Panel_Pause"));
		Assert.Equal((int.Parse(second) - 1).ToString(), Text("Label_Second"));
		Do("send Game Pause", "send Game PauseToAgain");
		Assert.Equal("60", Text("Label_Second"));
		Assert.Equal("3", Text("Label_Heart"));
		Assert.Equal("1", Text("Label_DieTime"));
		Assert.Single(Engine.objects, o => o.name == "Stage1(Clone)");
		Do("send Game Pause", "send Game ShowMenu");
		Assert.True(On("Panel_StageSelect") && !On("GameUI") && !Has("Stage1(Clone)"));

		Do("click StageButton(Clone)#1");
		Clear();
		Do("send Game Again");
		Assert.True(On("Stage1(Clone)") && !On("Panel_Result"));
		Assert.Equal("1", Text("Label_Heart"));
		Clear();
		Do("send Game Next");
		Assert.True(On("Stage2(Clone)") && !On("Panel_Result"));
		Assert.Equal("2", Text("Label_Stage"));
		Assert.Equal("0", Text("Label_Heart"));
		Clear();
		Do("send Game Next", "wait 0.1");
		Assert.True(On("Panel_StageSelect") && !On("Panel_Result") && !On("GameUI"));
		Assert.Equal("share", Sprite("Tip2").spriteName);
	}

	// the camera view toggle moves the camera over the board and back; the control toggle shows
	// the joystick
	[Fact]
	public void CameraAndControlToggles()
	{
		Load();
		Open(1, 1);
		Do("click Button_ChangeC", "wait 1.1");
		Assert.Equal("5", Obj("Button_ChangeC").transform.FindChild("Background").GetComponent<UISprite>().spriteName);
		Near(new Vector3(0, 15, 0), Obj("Main Camera").transform.position);
		Turned("Main Camera", 90, 0, 0);
		Do("click Button_ChangeC", "wait 1.1");
		Near(new Vector3(0, 6.7f, -12), Obj("Main Camera").transform.position);
		Turned("Main Camera", 30, 0, 0);
		Do("click Button_ChangeM");
		Assert.True(On("Joystick"));
		Assert.Equal("3", Obj("Button_ChangeM").transform.FindChild("Background").GetComponent<UISprite>().spriteName);
		Do("click Button_ChangeM");
		Assert.False(On("Joystick"));
	}

	// a heart per play, the heart clock fills and gives one back after constantTime, up to 50
	[Fact]
	public void HeartSpentAndRegained()
	{
		Load();
		Open(1, 1);
		Assert.Equal("49", Text("Label_Heart"));
		Do("wait 150");
		Assert.Equal("010006", Sprite("Sprite_Heart").spriteName);
		Do("wait 150");
		Assert.Equal("50", Text("Label_Heart"));
		Assert.True(On("Sprite_AddHeart"));
		Do("wait 300");
		Assert.Equal("50", UIGlobalValue.GetHeartNum());
		Assert.Equal("010011", Sprite("Sprite_Heart").spriteName);
		Assert.False(On("Sprite_AddHeart"));
	}

	// the first play of 1-1 leads through the guide's steps; the next stage's tip
	[Fact]
	public void FirstPlayGuide()
	{
		Load(seen: false);
		UIGlobalValue.SetOnlyone("story1", "false");	// the story seen, not the guide
		Open(1, 1);
		UI_NewDieGuide guide = Obj("Guide").GetComponent<UI_NewDieGuide>();
		Assert.False(On("chengzi(Clone)") || On("Button_ChangeM") || On("Button_ChangeC"));
		Do("wait 2.1");
		Assert.Equal("015", Sprite("Tip0").spriteName);
		Assert.True(On("Arrow_0"));
		string[] keys = { "keys 0 1", "keys 0 -1", "keys -1 0", "keys 1 0" };
		for (int i = 0; i < 4; i++)
		{
			Do(keys[i], "wait 1.1", "keys 0 0");
			Assert.False(On("Arrow_" + i));
			if (i < 3)
			{
				Do("wait 0.8");
				Assert.True(On("Arrow_" + (i + 1)));
			}
		}
		Do("wait 0.1");
		Assert.True(On("Tip1") && On("Button_ChangeM"));
		Do("click Button_ChangeM", "stick 1 0", "wait 1.1");
		Assert.Equal("018", Sprite("Tip1").spriteName);
		Do("click Button_ChangeM", "wait 0.1");
		Assert.True(On("Tip1_2") && On("Button_ChangeC"));
		Do("click Button_ChangeC", "wait 1.1", "click Button_ChangeC", "wait 1");
		Assert.Equal("021", Sprite("Tip0").spriteName);
		Assert.True(On("chengzi(Clone)") && On("Arrow2"));
		Do("wait 1");
		Assert.Equal("02", Sprite("Tip2").spriteName);
		Do("send Guide HideTip");
		Assert.Equal(GlobalValue.GameState.GAME_START, GlobalValue.m_gameState);
		foreach (string fruit in new[] { "chengzi", "xigua", "caomei" })
		{
			Do("enter " + Ball + " " + fruit + "(Clone)");
		}
		Do("wait 0.1");
		Assert.False(On("Arrow_4") || On("Arrow_5") || On("Arrow_6"));
		Assert.True(On("Arrow_7") && On("Effect1"));
		Assert.False(Obj("wall").GetComponent<Collider>().enabled);
		Clear();
		Assert.False(guide.enabled);
		Assert.Equal("false", UIGlobalValue.GetGameFirst(1));

		Do("send Game Next", "wait 1.1");
		Assert.True(On("Panel_Tip"));
		Assert.Equal("05", Sprite("Tip2").spriteName);
	}

	// (phone) leaving saves the time and sends analytics; back, the time away gives hearts and the
	// day's bonus once; quitting saves last
	[Fact]
	public void LeaveAndComeBack()
	{
		long now = Load(Phone, hearts: 10, away: 100);
		Assert.Equal("10", Text("Label_Heart"));
		TextWriter stdout = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try
		{
			Do("pause");
		}
		finally
		{
			Console.SetOut(stdout);
		}
		Assert.Contains("TrackEventWithParameters gamedata", log.ToString());
		long left = long.Parse(UIGlobalValue.GetDateTime());
		Assert.InRange(left, now - 1000, now + 2000);
		UIGlobalValue.m_dateTime = (left - 600000).ToString();	// ten minutes away
		UIGlobalValue.SetDateTime();
		Do("resume");
		Assert.Equal("32", Text("Label_Heart"));
		Do("pause", "resume");
		Assert.Equal("32", Text("Label_Heart"));
		Do("wait 5");
		int clock = UIGlobalValue.m_playTime;
		Assert.NotEqual(clock, UIGlobalValue.GetPlayTime());
		Engine.Stop();
		Assert.Equal(clock, UIGlobalValue.GetPlayTime());
	}

	// the bridge's readings become the board's angle, shares and weight (none once off); its buttons; closed on disable
	[Fact]
	public void BalanceBoardFromTheBridge()
	{
		Load();
		Do("send AndroidAPP ReceiveMessage0 30", "send AndroidAPP ReceiveMessage1 10", "send AndroidAPP ReceiveMessage2 20");
		Do("gui DataFalse", "send AndroidAPP ReceiveMessage3 10", "wait 0.1");
		BalanceBoard board = Obj("BalanceBoard").GetComponent<BalanceBoard>();
		AndroidBalance bridge = Obj("AndroidAPP").GetComponent<AndroidBalance>();
		Assert.Equal(61f, board.GetWeight());	// the last reading not taken (its slot still "1")
		Do("gui DataTrue", "wait 0.1");
		Assert.Equal(70f, board.GetWeight());
		Assert.Equal(-60f / 70f, board.GetAngle(), 4);
		Assert.Equal(20f / 70f, board.GetPercents().y, 4);
		Do("send AndroidAPP ReceiveMessage0 1", "send AndroidAPP ReceiveMessage1 1", "send AndroidAPP ReceiveMessage2 1", "send AndroidAPP ReceiveMessage3 1", "wait 0.1");
		Assert.Equal(new Vector2(0f, 0f), board.GetPercents());	// stepped off
		Do("gui Close");
		Assert.False(bridge.isShowBalance);
		Do("gui Start");
		Assert.True(bridge.isShowBalance);
		Obj("BalanceBoard").SetActive(false);
		Assert.False(board.BalanceBoardOpenFlag);
		Do("gui Quit");
		Assert.True(Engine.quitRequested);
	}

	// reloading builds the title screen again from the save, and it plays
	[Fact]
	public void ReloadGame()
	{
		Load();
		Open(1, 1);
		Do("send Game Pause", "send Game ResetLoadGame", "wait 1");
		Assert.True(On("Panel_Logo") && !On("GameUI") && !Has("Stage1(Clone)"));
		Assert.Equal(49, UIGlobalValue.m_heartNum);
		Open(1, 1);
		Assert.Single(Engine.objects, o => o.name == "Stage1(Clone)");
		Clear();
		Assert.True(On("Success"));
		Assert.Equal(2, UIGlobalValue.ClearNumber);
	}

	// the board's angle: 30 degrees a unit of input, odd degrees one toward 0, under 2 none, within +-10;
	// mapped by the board's facing (stages 1..4 face 0, 90, 180, 270)
	[Theory]
	[InlineData(Pc, 1, 0.2f, 1f, 10, -6)]
	[InlineData(Pc, 2, 0.2f, 1f, 6, 10)]
	[InlineData(Pc, 3, 0.2f, 1f, -10, 6)]
	[InlineData(Pc, 4, 0.2f, 1f, -6, -10)]
	[InlineData(Phone, 1, 0.2f, 1f, 10, -6)]
	[InlineData(Phone, 2, 0.2f, 1f, 6, 10)]
	[InlineData(Phone, 3, 0.2f, 1f, -10, 6)]
	[InlineData(Phone, 4, 0.2f, 1f, -6, -10)]
	[InlineData(Pc, 1, 0f, 0.05f, 0, 0)]
	[InlineData(Pc, 1, 0f, 0.1f, 2, 0)]
	[InlineData(Pc, 1, 0f, -0.1f, -2, 0)]
	[InlineData(Pc, 1, 0f, 0.5f, 10, 0)]
	[InlineData(Pc, 1, 0f, -1f, -10, 0)]
	public void BoardAngleClampAndFacing(P platform, int stage, float h, float v, float x, float z)
	{
		Load(platform, clear: 5);
		Open(1, stage);
		Land(stage);
		Do(Invariant($"{(platform == Pc ? "keys" : "tilt")} {h} {v}"), "wait 1");
		Turned("Stage" + stage + "(Clone)", x, 90 * (stage - 1), z);
	}

	// a level opens with more than 10 per level cleared and 20 fruits in the one before; its open stages:
	// all of an earlier level, else ClearNumber % 10
	[Theory]
	[InlineData(1, 0, 0, 1, 1)]
	[InlineData(7, 12, 0, 1, 7)]
	[InlineData(10, 20, 0, 1, 10)]
	[InlineData(10, 30, 0, 2, 0)]
	[InlineData(11, 19, 0, 2, 0)]
	[InlineData(11, 20, 0, 2, 1)]
	[InlineData(15, 20, 0, 2, 5)]
	[InlineData(25, 20, 0, 1, 10)]
	[InlineData(21, 30, 19, 3, 0)]
	[InlineData(21, 30, 20, 3, 1)]
	public void LevelAndStageLocks(int clear, int fruits1, int fruits2, int level, int open)
	{
		for (int s = 1; s <= 10; s++)
		{
			UIGlobalValue.SetStageFruit(s, Math.Min(3, fruits1 - 3 * (s - 1)));
			UIGlobalValue.SetStageFruit(10 + s, Math.Min(3, fruits2 - 3 * (s - 1)));
		}
		Load(clear: clear);
		Do("click Button_Start", "click LevelButton_0" + level);
		Assert.Equal(open > 0, On("StageSelect"));
		Assert.Equal(open > 0 ? 10 : 0, StageButtons().Length);
		Assert.Equal(open, StageButtons().Count(b => b.FindChild("Unlock").gameObject.activeSelf));
		Assert.Equal(fruits1.ToString(), Obj("LevelButton_01").transform.FindChild("Label_Fruits").GetComponent<UILabel>().text);
	}

	// die-count titles: 20 deaths a title (8 from 160 on), its tip and 10 hearts once (50 at most); 1000
	// and more: infinite
	[Theory]
	[InlineData(19, null, false)]
	[InlineData(20, "1", true)]
	[InlineData(59, "2", true)]
	[InlineData(179, "8", true)]
	[InlineData(180, "8", false)]
	[InlineData(1000, "8", false)]
	public void DieCountTitles(int die, string title, bool bonus)
	{
		Load(hearts: 45, die: die);
		Do("click Button_Start", "click LevelButton_01", "wait 1.1");
		Assert.Equal(title != null, Sprite("Sprite_Comment").enabled);
		Assert.Equal(title ?? "", Sprite("Sprite_Comment").spriteName);
		Assert.Equal(die > 999, On("Infinite"));
		Assert.Equal(die <= 999, Obj("Label_DieTime").GetComponent<UILabel>().enabled);
		Assert.Equal(bonus, On("Panel_Tip"));
		Assert.Equal(bonus ? "title" + die / 20 : "", Sprite("Tip2").spriteName);
		Assert.Equal(bonus ? 50 : 45, UIGlobalValue.m_heartNum);
		Do("send Guide HideTip", "click Button_Back", "click LevelButton_01", "wait 1.1");
		Assert.False(On("Panel_Tip"));
		Assert.Equal(bonus ? 50 : 45, UIGlobalValue.m_heartNum);
	}

	// hearts back (phone): the time away counted on start, then one per constantTime (300 s) once a play
	// has started the heart clock; never above 50
	[Theory]
	[InlineData(10, 650, 12, 250)]
	[InlineData(49, 299, 49, 1)]
	[InlineData(49, 300, 50, 300)]
	[InlineData(30, 100000, 50, 300)]
	public void HeartRegainAndCap(int hearts, int away, int start, int back)
	{
		Load(Phone, hearts: hearts, away: away);
		Assert.Equal(start.ToString(), Text("Label_Heart"));
		Open(1, 1);
		Do(Invariant($"wait {back - 0.5}"));
		Assert.Equal(start - 1, UIGlobalValue.m_heartNum);
		Do("wait 1");
		Assert.Equal(start, UIGlobalValue.m_heartNum);
		Do("wait 600");
		Assert.Equal(Math.Min(50, start + 2).ToString(), Text("Label_Heart"));
	}
}
