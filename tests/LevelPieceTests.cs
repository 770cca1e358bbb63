/*
 * Runs the game's level pieces, the board parts the ball reacts to, and decorations, frame by
 * frame. Each test builds a small scene with Obj, Box, Floor and Ball, then sends trigger and
 * collision messages by hand through Contact, so the test decides when a contact starts, stays and
 * ends. Time moves on through Engine.Frame or Engine.Run, and the test then checks positions,
 * rotations, velocities and the game's static flags. The base Fixture constructor resets every
 * static first, and this class's constructor then puts the game into a started state. Probe
 * records the SendMessage callbacks a piece makes, so tests can count them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using A = BaseItems.ActionType;
using R = ObjectRotate.m_RotateDirection;
using K = ParabolicAnimation.TypeOfAnimation;
using S = GlobalValue.GameState;

// level pieces, the board parts the ball reacts to, and decorations, each in the small
// layout a stage gives it (markers by name or tag), run frame by frame under the engine stand-in
public class LevelPieceTests : Fixture
{
	// a scene script that keeps the messages it gets (a callback target)
	public class Probe : MonoBehaviour
	{
		public List<object> got = new List<object>();
		/// <summary>
		/// Reached by name through SendMessage; the parabolic test names it as its callback and
		/// expects its argument, "arrow", to be recorded once.
		/// </summary>
		void Done(object arg) { got.Add(arg); }
		/// <summary>
		/// The star test expects exactly one call here once its animation ends, recorded as
		/// "score".
		/// </summary>
		void SetAddScore() { got.Add("score"); }
	}

	public LevelPieceTests()
	{
		// The base Fixture constructor has already run Clean, so these values override the reset:
		// every test here runs with one stage cleared, the game started and PC set.
		UIGlobalValue.m_clearNumber = 1;
		GlobalValue.m_gameState = S.GAME_START;
		GlobalValue.PC = true;
	}

	static Vector3 P(Component c) { return c.transform.position; }

	static Vector3 P(GameObject g) { return g.transform.position; }

	static Vector3 V(float x, float y, float z) { return new Vector3(x, y, z); }

	static GameObject Obj(string name, float x = 0f, float y = 0f, float z = 0f, Transform parent = null)
	{
		GameObject go = new GameObject(name);
		// The parent is set before the position, so the given coordinates end up as the world
		// position under that parent; with parent null the object stays a root.
		go.transform.parent = parent;
		go.transform.position = V(x, y, z);
		return go;
	}

	// an object with a collider: a box of its scale
	static GameObject Box(string name, Vector3 pos, float size = 1f, string tag = "Untagged")
	{
		GameObject go = Obj(name, pos.x, pos.y, pos.z);
		go.transform.localScale = Vector3.one * size;
		go.tag = tag;
		go.AddComponent<Collider>();
		return go;
	}

	// its top at y 0.05
	static void Floor(string name, float x, float width)
	{
		Box(name, V(x, 0, 0)).transform.localScale = V(width, 0.1f, width);
	}

	static BallView Ball(Vector3 pos)
	{
		// Both effect fields point at the same "fx" prefab, so a clone spawned from either one
		// shows up as "fx(Clone)" in the counts below.
		GameObject go = Box("he ma(Clone)", pos, 0.3f);
		go.AddComponent<Rigidbody>();
		BallView ball = go.AddComponent<BallView>();
		ball.pow_Effect = ball.prefabExp = Engine.MakePrefab(new GameObject("fx"));
		return ball;
	}

	// a contact as physics reports it: both objects get the message
	static void Contact(string msg, GameObject a, GameObject b)
	{
		// a receives a Collision wrapping b, or b's collider for trigger messages, and b gets the
		// reverse; DontRequireReceiver lets either side have no handler.
		a.SendMessage(msg, msg == "OnCollisionEnter" ? new Collision(b) : (object)b.collider, SendMessageOptions.DontRequireReceiver);
		b.SendMessage(msg, msg == "OnCollisionEnter" ? new Collision(a) : (object)a.collider, SendMessageOptions.DontRequireReceiver);
	}

	static void Enter(GameObject a, GameObject b) { Contact("OnTriggerEnter", a, b); }

	static void Hit(GameObject a, GameObject b) { Contact("OnCollisionEnter", a, b); }

	static void Stay(GameObject a, GameObject b, float seconds)
	{
		// Each step is one Contact plus one frame, at 30 steps per second asked for, rounded: 1.9
		// s gives 57 steps and 0.3 s gives 9.
		for (int n = (int)Math.Round(seconds * 30f); n > 0; n--)
		{
			Contact("OnTriggerStay", a, b);
			Engine.Frame();
		}
	}

	[Fact]
	public void FruitsGrowBallBombPenguinBladeShootIt()
	{
		BallView ball = Ball(V(0, 1, 0));
		ball.Init(new BoardControl(new BoardModel()), new BallModel(), 1, null);
		Rigidbody rb = ball.rigidbody;
		GameObject go = ball.gameObject;
		GameObject[] fruits = { Box("chengzi(Clone)", V(1, 1, 0)), Box("xigua(Clone)", V(2, 1, 0)) };
		Array.ForEach(fruits, f => f.AddComponent<FruitItems>());
		GameObject bomb = Box("zhadan(Clone)", V(0, 1, 2));
		bomb.AddComponent<BombItems>().m_bombExp = ball.pow_Effect;
		GameObject penguin = Box("penguin", V(0, 1, 4));
		penguin.AddComponent<PenguinItems>();
		GameObject blade = Box("qie", V(0, 1, 6));
		blade.AddComponent<QieMoveRound>().speedTime = 0f;
		// A frame runs before any contact, so the new components have been through one update
		// first.
		Engine.Frame();

		Enter(fruits[0], go);
		Engine.Run(0.6f);
		Assert.True(fruits[0] == null);
		// A fruit takes the ball from scale 1 to 3, as reported by GetScale and by the transform's
		// local scale.
		Assert.Equal(3, ball.GetScale());
		Near(Vector3.one * 3, ball.transform.localScale);

		Hit(bomb, go);
		Near(V(-4, 4, -4), rb.velocity);
		// Zeroed so the penguin's expected push is measured on its own, not left over from the
		// bomb.
		rb.velocity = Vector3.zero;
		Enter(penguin, go);
		Near(V(-4, 4, -4), rb.velocity);
		Engine.Run(0.6f);
		Assert.True(bomb == null && penguin != null);
		Assert.True(GlobalValue.ONGROUND);
		// Four fx clones are expected after the bomb and penguin contacts, and the penguin itself
		// is expected to survive.
		Assert.Equal(4, Engine.objects.Count(o => o.name == "fx(Clone)"));

		// at scale 4 a blade pushes it off more gently
		Enter(fruits[1], go);
		Engine.Frame();
		rb.velocity = Vector3.zero;
		Enter(blade, go);
		// With the second fruit the scale is 4; at that scale the blade's expected push is (-1.25,
		// 0, -1.25) instead of the -4 pushes above.
		Near(V(-1.25f, 0, -1.25f), rb.velocity);
		Assert.Equal(4, ball.GetScale());
	}

	[Fact]
	public void BallReactsToHitBumperForcePadPushZone()
	{
		BallView ball = Ball(V(0, 1, 0));
		BoardControl control = new BoardControl(new BoardModel());
		ball.Init(control, new BallModel(), 1, null);
		GameObject go = ball.gameObject;
		Rigidbody rb = ball.rigidbody;
		GameObject post = Box("post", V(2, 1, 0), 1, "hit");
		GameObject pad = Box("pad", V(4, 1, 0), 1, "Force");
		GameObject bumper = Box("banQiu", V(6, 1, 0));
		GameObject bad = Box("BadBall", V(8, 1, 0));
		GameObject push = Box("addFroce", V(10, 1, 0));
		Engine.Frame();

		// The velocity is set again before each piece, so every expected value comes from that one
		// contact: the post tagged hit turns (1, 0, 0) into (-4, 0, 0).
		rb.velocity = V(1, 0, 0);
		Enter(post, go);
		Near(V(-4, 0, 0), rb.velocity);
		rb.velocity = V(1, 2, 1);
		Hit(bumper, go);
		Near(V(-5, 2, -5), rb.velocity);
		// The bumper is also expected to get an iTween component, looked up by name.
		Assert.NotNull(bumper.GetComponent("iTween"));
		rb.velocity = V(1, 2, 1);
		Hit(bad, go);
		Near(V(-5, 2, -5), rb.velocity);
		// The controller's board angles shape the pad's launch: with 10 and -10 the expected
		// velocity is (4/3, 4.5, 4/3).
		control._eulerAngle_X = 10f;
		control._eulerAngle_Y = -10f;
		Hit(pad, go);
		Near(V(4f / 3f, 4.5f, 4f / 3f), rb.velocity);

		// a push zone steers the ball by the player's input after 2 s inside it
		Input.SetAxis("Horizontal", 0.5f);
		Input.SetAxis("Vertical", -0.5f);
		rb.velocity = Vector3.zero;
		// 57 frames (1.9 s) inside stays short of the 2 s, so nothing changes; 9 more frames pass
		// it, and the velocity follows the axes as (0.5, 0, -0.5).
		Stay(push, go, 1.9f);
		Near(Vector3.zero, rb.velocity);
		Stay(push, go, 0.3f);
		Near(V(0.5f, 0, -0.5f), rb.velocity);
		// Leaving the zone is expected to stop the ball again.
		Contact("OnTriggerExit", push, go);
		Near(Vector3.zero, rb.velocity);
	}

	[Fact]
	public void LockZoneTipOnceThenShot()
	{
		UI_NewDieGuide guide = Obj("guide").AddComponent<UI_NewDieGuide>();
		guide.panel_tip2 = Obj("tip");
		// The tip panel starts hidden, so that showing it can be checked.
		guide.panel_tip2.SetActive(false);
		guide.sprite_tip2 = Obj("tipSprite").AddComponent<UISprite>();
		BallView ball = Ball(V(0, 1, 0));
		GameObject go = ball.gameObject;
		GameObject zone = Box("lock", V(0, 1, 0), 2, "Lock");
		Engine.Frame();
		ball.ChangeScale(2f);

		Enter(zone, go);
		// 27 frames (0.9 s) inside show no tip; 9 more frames (1.2 s in all) are expected to show
		// sprite "04", pause the game and store "false" as the first-time flag for 3.
		Stay(zone, go, 0.9f);
		Assert.False(guide.panel_tip2.activeSelf);
		Stay(zone, go, 0.3f);
		Assert.True(guide.panel_tip2.activeSelf);
		Assert.Equal("04", guide.sprite_tip2.spriteName);
		Assert.Equal(S.GAME_PAUSE, GlobalValue.m_gameState);
		Assert.Equal("false", UIGlobalValue.GetGameFirst(3));
		// The velocity is expected to stay zero up to 2.9 s inside and to become (0, 7, 7) by 3.1
		// s.
		Stay(zone, go, 1.7f);
		Near(Vector3.zero, ball.rigidbody.velocity);
		Stay(zone, go, 0.2f);
		Near(V(0, 7, 7), ball.rigidbody.velocity);

		// A second entry, with the panel hidden again, shows no tip within 1.5 s, so the tip
		// appears only the first time.
		guide.panel_tip2.SetActive(false);
		Enter(zone, go);
		Stay(zone, go, 1.5f);
		Assert.False(guide.panel_tip2.activeSelf);
	}

	[Fact]
	public void TestRebindsBoardViewPiecesTurn()
	{
		GlobalValue.ONGROUND = true;
		BoardView s1 = Obj("Stage1").AddComponent<BoardView>();
		GameObject s2 = Obj("Stage2");
		s2.transform.eulerAngles = V(0, 90, 0);
		s2.AddComponent<BoardView>();
		Obj("test").AddComponent<Test>();
		RotateObject wheel = Obj("wheel").AddComponent<RotateObject>();
		ObjectRotate[] spins = new ObjectRotate[3];
		for (int i = 0; i < 3; i++)
		{
			spins[i] = Obj("spin" + i).AddComponent<ObjectRotate>();
			spins[i].m_Direction = (R)i;
		}
		// With Vertical at 1 for 1 s, Stage1 tilts 10 degrees about x while Stage2 keeps its
		// 90-degree yaw; the wheel turns 60 degrees about z, and the ObjectRotate pieces turn 10
		// degrees about y, z and x for directions 0, 1 and 2.
		Input.SetAxis("Vertical", 1f);
		Engine.Run(1f);
		Rot(s1, 10, 0, 0);
		Rot(s2.transform, 0, 90, 0);
		Rot(wheel, 0, 0, 60);
		Rot(spins[0], 0, 10, 0);
		Rot(spins[1], 0, 0, 10);
		Rot(spins[2], 10, 0, 0);

		// After P the same input tilts Stage2 by 10 degrees about z and leaves Stage1 at 10; after
		// O, with Vertical at -1, Stage1 goes to -10 while Stage2 holds.
		Engine.PressKey(KeyCode.P);
		Engine.Run(1f);
		Rot(s1, 10, 0, 0);
		Rot(s2.transform, 0, 90, 10);
		Input.SetAxis("Vertical", -1f);
		Engine.PressKey(KeyCode.O);
		Engine.Run(1f);
		Rot(s1, -10, 0, 0);
		Rot(s2.transform, 0, 90, 10);
	}

	/// <summary>
	/// Columns: action type, the ball's z, the piece's expected z after 1 s, whether it has turned,
	/// whether gravity is on, and whether it is destroyed after dropping 2.1. TRANSLATE moves only
	/// with the ball at z 0.5.
	/// </summary>
	[Theory]
	[InlineData(A.NULL, 0.5f, 0f, false, false, false)]
	[InlineData(A.ROTATE, 0.5f, 0f, true, false, false)]
	[InlineData(A.WARKUPDOWN, 0.5f, 0.841f, true, false, false)]
	[InlineData(A.TRANSLATE, 0.5f, 1f, true, false, true)]
	[InlineData(A.TRANSLATE, -0.5f, 0f, false, false, false)]
	[InlineData(A.MOVE, 0.5f, 0.841f, false, false, false)]
	[InlineData(A.MOVE2, 0.5f, 1f, false, false, true)]
	[InlineData(A.DROP, 0.5f, 0.474f, true, true, true)]
	public void BaseItemsActionTypes(A type, float ballZ, float z, bool turns, bool gravity, bool removed)
	{
		Floor("ground", 0, 10);
		Ball(V(0, 1, ballZ));
		GameObject go = Obj("piece", 0, 1, 0);
		go.AddComponent<Rigidbody>().useGravity = false;
		BaseItems piece = go.AddComponent<BaseItems>();
		piece.actType = type;
		piece.warkSpeed = 1f;
		Engine.Run(1f);
		Near(z, P(go).z, 0.02f);
		// In every row the height must stay at 1 within 1e-4, however the piece moves along z.
		Near(1f, P(go).y, 1e-4f);
		// Turned means that up and forward together have moved more than 0.01 off their starting
		// directions.
		Assert.Equal(turns, Vector3.Distance(go.transform.up, Vector3.up) + Vector3.Distance(go.transform.forward, Vector3.forward) > 0.01f);
		Assert.Equal(gravity, go.rigidbody.useGravity);
		if (type == A.ROTATE)
		{
			// A ROTATE piece is expected to yaw 30 degrees in the first second.
			Rot(go.transform, 0, 30, 0);
		}
		// gravity pulls it more than 2 below its start: gone
		go.transform.position = P(go) + V(0, -2.1f, 0);
		Engine.Frame();
		Assert.Equal(removed, go == null);
	}

	[Fact]
	public void Stage44StopAndStop2Turns()
	{
		GameObject board = Obj("Stage44");
		board.AddComponent<BoardView>();
		GameObject turner = Obj("turner", 0, 0.1f, 1, board.transform);
		// The turner is a board child at z 1; the markers sit at z 1.3 and x 1.3, both tagged
		// dontfollow.
		Box("stop", V(0, 0, 1.3f), 0.2f, "dontfollow");
		Box("stop2", V(1.3f, 0, 1), 0.2f, "dontfollow");
		GameObject go = Obj("saw", 0, 0.1f, 0, board.transform);
		Obj("qie", 0, 0.1f, 0, go.transform);
		BaseItems piece = go.AddComponent<BaseItems>();
		piece.actType = A.STAGE44;
		piece.rotateObject = turner;
		piece.warkSpeed = 0.5f;
		Engine.Run(2.3f);
		// By 2.3 s the saw is expected to be reparented under the turner at z 1, and then to hold
		// still for 0.5 s.
		Assert.Same(turner.transform, go.transform.parent);
		Vector3 at = P(go);
		Near(1f, at.z, 0.05f);
		Engine.Run(0.5f);
		Near(at, P(go));
		Engine.Run(0.6f);
		// 0.6 s later the turner has yawed to -90, carrying the saw toward +x.
		Rot(turner.transform, 0, -90, 0);
		Assert.True(P(go).x > at.x + 0.1f);
		Engine.Run(2.5f);
		// 2.5 s later the saw is expected back under the board at x 1; 1.5 s after that the turner
		// is back at yaw 0 and the saw has moved below x 0.8.
		Assert.Same(board.transform, go.transform.parent);
		Near(1f, P(go).x, 0.05f);
		Engine.Run(1.5f);
		Rot(turner.transform, 0, 0, 0);
		Assert.True(P(go).x < 0.8f);
	}

	[Fact]
	public void Stage50WaitsTurnsDrops()
	{
		GameObject go = Obj("saw");
		Obj("qie", 0, 0, 0, go.transform);
		go.AddComponent<Rigidbody>().useGravity = false;
		BaseItems piece = go.AddComponent<BaseItems>();
		piece.actType = A.STAGE50;
		piece.warkSpeed = 0.5f;
		Box("turn", V(0, 0, 1.3f), 0.2f, "dontfollow");
		Box("Drop", V(1.3f, 0, 1)).transform.localScale = V(0.2f, 0.2f, 1);
		// At 1.9 s the saw has not moved at all; by 4.3 s it is at z 1 and moving along +x without
		// gravity, and by 6.5 s it is past x 1 with gravity on.
		Engine.Run(1.9f);
		Near(Vector3.zero, P(go), 1e-4f);
		Engine.Run(2.4f);
		Near(1f, P(go).z);
		Assert.True(P(go).x > 0.05f && !go.rigidbody.useGravity);
		Engine.Run(2.2f);
		Assert.True(P(go).x > 1f && go.rigidbody.useGravity);
	}

	/// <summary>
	/// parents gives each fruit's parent name in order, empty for none; yaw is the host's expected
	/// heading after 4.5 s.
	/// </summary>
	[Theory]
	[InlineData(R.m_stage41, "rotator,,", 45f)]
	[InlineData(R.m_stage42, ",,", 1.836f)]
	[InlineData(R.m_stage43, "rotate1,,rotate2", 45f)]
	[InlineData(R.m_stage45, ",rotate,rotate", 90f)]
	[InlineData(R.m_stage48, ",,", 45f)]
	public void ObjectRotateStageModes(R mode, string parents, float yaw)
	{
		Transform board = Obj("Stage").AddComponent<BoardView>().transform;
		string[] names = { "chengzi", "xigua", "caomei" };
		GameObject[] fruits = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			// Each FruitPosition marker sits where its fruit starts along x, and each ShotQie
			// marker sits at z 1 to 3 on the board.
			Obj("FruitPosition" + (i + 1), i + 1, 0, 0, board);
			Obj("ShotQie" + (i + 1), 0, 0, i + 1, board);
			fruits[i] = Obj(names[i] + "(Clone)", i + 1, 0, 0);
		}
		Obj("rotate1");
		Obj("rotate2");
		Obj("LoopMove1");
		Transform r = Obj("rotate").transform, bomb = Obj("zhadan(Clone)").transform;
		// Stage45 runs on the object named rotate, every other mode on rotator.
		Transform host = mode == R.m_stage45 ? r : Obj("rotator").transform;
		ObjectRotate o = host.gameObject.AddComponent<ObjectRotate>();
		o.m_Direction = mode;
		o.Qie = Engine.MakePrefab(new GameObject("Qie"));
		Engine.Run(4.5f);
		// The yaw is folded into [-180, 180): 350 becomes (530 % 360) - 180 = -10.
		Near(yaw, (host.eulerAngles.y + 180f) % 360f - 180f, 0.1f);
		Assert.Equal(parents, string.Join(",", fruits.Select(f => f.transform.parent == null ? "" : f.transform.parent.name)));
		// Only Stage48 is expected to put the bomb under LoopMove1.
		Assert.Equal(mode == R.m_stage48 ? "LoopMove1" : "", bomb.parent == null ? "" : bomb.parent.name);
		GameObject[] qies = Engine.objects.Where(g => g.name == "Qie(Clone)").ToArray();
		// Only Stage41 spawns Qie clones, two of them; the first sits under the board at
		// ShotQie1's spot, and the first fruit is pushed past z -0.6.
		Assert.Equal(mode == R.m_stage41 ? 2 : 0, qies.Length);
		if (qies.Length > 0)
		{
			Assert.Same(board, qies[0].transform.parent);
			Near(V(0, 0, 1), P(qies[0]));
			Assert.True(P(fruits[0]).z < -0.6f);
		}
		if (mode == R.m_stage45)
		{
			// In Stage45 the second fruit swings from z -2 to z 2 over 5 s, and after ReSet the
			// cycle starts over.
			Near(V(0, 0, -2), P(fruits[1]));
			Engine.Run(5f);
			Near(V(0, 0, 2), P(fruits[1]));
			Engine.Run(4.5f);
			o.ReSet();
			Engine.Run(6f);
			Near(V(0, 0, -2), P(fruits[1]));	// one loop: from the reset the turn back waits till 21
		}
	}

	[Fact]
	public void ColiderTestFlipsAtWalls()
	{
		// The walls sit 1.3 out with size 0.2, so their faces are 1.2 from the centre; both movers
		// are expected to turn back at 1.05 either way, the slider along x and the lift along y.
		Box("wallL", V(-1.3f, 0, 0), 0.2f);
		Box("wallR", V(1.3f, 0, 0), 0.2f);
		Box("floor", V(5, -1.3f, 0), 0.2f);
		Box("roof", V(5, 1.3f, 0), 0.2f);
		ColiderTest side = Obj("slider").AddComponent<ColiderTest>();
		side.m_Direction = ColiderTest.m_TrDirection.m_Right;
		ColiderTest lift = Obj("lift", 5, 0, 0).AddComponent<ColiderTest>();
		side.speed = lift.speed = 1f;
		// The extremes start at 0 because both movers start at 0 on their axis.
		float[] lo = { 0f, 0f }, hi = { 0f, 0f };
		for (int n = 0; n < 150; n++)
		{
			Engine.Frame();
			float x = P(side).x, y = P(lift).y;
			lo[0] = Math.Min(lo[0], x); hi[0] = Math.Max(hi[0], x);
			lo[1] = Math.Min(lo[1], y); hi[1] = Math.Max(hi[1], y);
			if (n == 15)
			{
				// By frame 15 both have first gone negative.
				Assert.True(x < 0f && y < 0f);
			}
		}
		Near(-1.05f, lo[0]); Near(1.05f, hi[0]);
		Near(-1.05f, lo[1]); Near(1.05f, hi[1]);
	}

	[Fact]
	public void QieMoveRoundHoverRuleAndMarkers()
	{
		// The board floor spans x -10 to 10 and the floor named qie x 28 to 32, both with tops at
		// 0.05.
		Floor("board", 0, 20);
		Floor("qie", 30, 4);
		GameObject[] marks = { Box("round1", V(0, 10, 0)), Box("round2", V(2, 10, 0)), Box("round5", V(4, 10, 0)) };
		QieMoveRound[] b = new QieMoveRound[4];
		// Blades 0 and 1 stand over the board, blade 2 over the qie floor, and blade 3 over
		// nothing, set to LINE.
		float[] xs = { 0f, 5f, 30f, 50f }, ys = { 0.1f, 1f, 0.1f, 1f };
		for (int i = 0; i < 4; i++)
		{
			GameObject go = Obj("blade" + i, xs[i], ys[i], 0);
			go.AddComponent<Rigidbody>().useGravity = false;
			b[i] = go.AddComponent<QieMoveRound>();
			b[i].m_moveDirection = Vector3.zero;
		}
		b[3].actType = QieMoveRound.ActionType.LINE;
		Engine.Run(1f);
		// After 1 s blade 0 hovers 0.15 to 0.3 above the board top and blade 1 0.25 to 0.3 above
		// it; blades 2 and 3 keep their starting heights exactly.
		Assert.InRange(P(b[0]).y - 0.05f, 0.15f, 0.3f);
		Assert.InRange(P(b[1]).y - 0.05f, 0.25f, 0.3f);
		Near(0.1f, P(b[2]).y, 1e-4f);
		Near(1f, P(b[3]).y, 1e-4f);

		// The round markers steer: round1 sends blade 0 to x -1 within 1 s, and round1 with round5
		// sends blade 3 to x 51; round2 then sends blade 0 to z -1.
		Enter(marks[0], b[0].gameObject);
		Enter(marks[0], b[3].gameObject);
		Enter(marks[2], b[3].gameObject);
		Engine.Run(1f);
		Near(-1f, P(b[0]).x);
		Near(51f, P(b[3]).x);
		Enter(marks[1], b[0].gameObject);
		Engine.Run(1f);
		Near(V(-1, P(b[0]).y, -1), P(b[0]));
		Assert.False(b[3].rigidbody.useGravity);
		// Gravity comes on for the LINE blade only in the 38 s more, 41 s into the test.
		Engine.Run(38f);
		Assert.True(b[3].rigidbody.useGravity);
	}

	[Fact]
	public void BuildMapsShakeDropHole()
	{
		GameObject b1 = Obj("box1"), b2 = Obj("box2", 1, 0, 0), hole = Obj("hole", 2, 0, 0), last = Obj("last", 3, 0, 0);
		hole.SetActive(false);
		BuildMaps maps = Obj("maps").AddComponent<BuildMaps>();
		maps.m_listBoxs1.Add(b1.transform);
		maps.m_listBoxs2.Add(b2.transform);
		maps.m_hole = hole;
		maps.m_lastBox = last;
		// While the game is paused no box shakes for 2 s; once it starts, the first list's box
		// gets an iTween and the list empties.
		GlobalValue.m_gameState = S.GAME_PAUSE;
		Engine.Run(2f);
		Assert.Null(b1.GetComponent("iTween"));
		GlobalValue.m_gameState = S.GAME_START;
		Engine.Run(2f);
		Assert.NotNull(b1.GetComponent("iTween"));
		Assert.Empty(maps.m_listBoxs1);
		// Then the first box drops, the hole appears a second later while the last box hides, the
		// second box shakes, and 3 s later both boxes are destroyed.
		Engine.Run(1f);
		Assert.True(P(b1).y < -0.1f);
		Assert.False(hole.activeSelf);
		Engine.Run(1f);
		Assert.True(hole.activeSelf && !last.activeSelf);
		Assert.NotNull(b2.GetComponent("iTween"));
		Engine.Run(3f);
		Assert.True(b1 == null && b2 == null);
	}

	[Fact]
	public void BallMotorCCarriedAndHeldWhilePaused()
	{
		ColiderTest lift = Obj("lift").AddComponent<ColiderTest>();
		lift.m_Direction = ColiderTest.m_TrDirection.m_Forward;
		lift.speed = 1f;
		GameObject ball = Obj("ball", 0, 0.5f, 0);
		Rigidbody rb = ball.AddComponent<Rigidbody>();
		ball.AddComponent<BallMotorC>();
		Transform t = ball.transform, p = lift.transform;
		// The Hit gives the ball its contact with the lift, which is expected to move along -z at
		// speed 1; after 1 s the ball keeps y 0.5 and shares the lift's z.
		Hit(lift.gameObject, ball);
		Engine.Run(1f);
		Near(-1f, p.position.z, 0.01f);
		Near(V(0, 0.5f, p.position.z), t.position);

		// Tagged dontfollow, the lift does not carry the ball for 0.5 s; untagged, with 40 stages
		// cleared, it still does not.
		p.tag = "dontfollow";
		Vector3 at = t.position;
		Engine.Run(0.5f);
		Near(at, t.position, 1e-4f);
		p.tag = "Untagged";
		UIGlobalValue.m_clearNumber = 40;
		Engine.Run(0.5f);
		Near(at, t.position, 1e-4f);
		// Once the lift is raised by 0.5, the ball is expected at y 1 and 0.5 further along -z.
		p.position = p.position + V(0, 0.5f, 0);
		Engine.Run(0.5f);
		Near(V(0, 1, at.z - 0.5f), t.position);

		// Pausing freezes x and z on the ball's body, and starting again clears the constraints.
		GlobalValue.m_gameState = S.GAME_PAUSE;
		Engine.Frame();
		Assert.Equal(RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ, rb.constraints);
		GlobalValue.m_gameState = S.GAME_START;
		Engine.Frame();
		Assert.Equal(RigidbodyConstraints.None, rb.constraints);
	}

	[Fact]
	public void FishStarCallback()
	{
		Obj("BG Camera").AddComponent<Camera>();
		GameObject fish = Obj("fish"), fish2 = Obj("fish2", 0, 5, 0);
		// Each fish heads for its bait: the one to the right moves +x with a roll of 10 to 25
		// degrees, the one up and to the left moves -x at 155 to 170.
		fish.AddComponent<FishAnimation>().m_target = Obj("bait", 3, 1, 0).transform;
		fish2.AddComponent<FishAnimation>().m_target = Obj("bait2", -3, 6, 0).transform;
		GameObject wanderer = Obj("target fish", 8.1f, 0, 0);
		wanderer.transform.eulerAngles = V(0, 180, 0);
		wanderer.AddComponent<TargetFishMove>();
		Probe probe = Obj("score").AddComponent<Probe>();
		GameObject star = Obj("star");
		star.AddComponent<StarAnimation>().m_target = probe.gameObject;
		Engine.Frame();
		// The wanderer starts yawed 180 and after one frame faces Euler(0, 0, 0); after the 12 s
		// below it has moved below x 7.5.
		Rot(wanderer.transform, 0, 0, 0);

		// The star rolls 180 degrees about z within 0.6 s without calling back, then calls its
		// target once by 1.3 s.
		star.SendMessage("StartAnimation", V(0, 0, 0));
		Engine.Run(0.6f);
		Rot(star.transform, 0, 0, 180);
		Assert.Empty(probe.got);
		Assert.True(P(fish).x > 0.1f);
		Assert.InRange(fish.transform.eulerAngles.z, 10f, 25f);
		Assert.True(P(fish2).x < -0.1f);
		Assert.InRange(fish2.transform.eulerAngles.z, 155f, 170f);
		Engine.Run(0.7f);
		Assert.Equal("score", Assert.Single(probe.got));
		Engine.Run(12f);
		Assert.True(P(wanderer).x < 7.5f);
	}

	/// <summary>
	/// Each row: animation kind, target y, height y, the highest y expected and the final y; the
	/// target x is always 4.
	/// </summary>
	[Theory]
	[InlineData(K.SetHeightStartAnimation, 0f, 3f, 3f, 0f)]
	[InlineData(K.SetTargetStartAnimation, 2f, 0f, 2f, 2f)]
	[InlineData(K.SetTargetAndHeightStartAnimation, -3f, 1f, 1f, -3f)]
	public void ParabolicAnimationKindsAndCallback(K kind, float targetY, float heightY, float top, float endY)
	{
		Probe probe = Obj("next").AddComponent<Probe>();
		ParabolicAnimation arrow = Obj("arrow").AddComponent<ParabolicAnimation>();
		arrow.m_typeAnimation = kind;
		arrow.m_targetPosition = V(4, targetY, 0);
		arrow.m_height = V(0, heightY, 0);
		arrow.m_callbackTraget = probe.gameObject;
		arrow.m_callbackFunction = "Done";
		arrow.m_callbackFunctionParmas = "arrow";
		float high = float.MinValue;
		for (int n = 0; n < 66; n++)
		{
			Engine.Frame();
			high = Math.Max(high, P(arrow).y);
			// No callback is allowed in the first 58 frames (n from 0 to 57).
			Assert.True(n > 57 || probe.got.Count == 0);
		}
		// After 66 frames the peak, the end height and x 4 must be reached, and the callback made
		// once with "arrow".
		Near(top, high, 0.15f);
		Near(endY, P(arrow).y, 0.25f);
		Near(4f, P(arrow).x, 0.15f);
		Assert.Equal("arrow", Assert.Single(probe.got));
	}
}
