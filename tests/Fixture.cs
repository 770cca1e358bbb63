using System;
using System.IO;
using UnityEngine;
using Xunit;

// Each test: the game's statics and the engine back to their start, saves in a folder of its own, no script
// exception at the end
public abstract class Fixture : IDisposable
{
	protected readonly string m_dir = Path.Combine(Path.GetTempPath(), "tests" + Guid.NewGuid().ToString("N"));

	protected Fixture()
	{
		Clean();
		Application.persistentDataPath = m_dir;
	}

	public void Dispose()
	{
		Exception[] errors = Engine.errors.ToArray();
		Clean();
		Directory.Delete(m_dir, true);
		Assert.Empty(errors);	// a test fails on any script exception
	}

	// the game's statics outlive a scene: back to their declared values
	static void Clean()
	{
		Engine.Reset();
		EventManage.m_instance = null;
		GlobalValue.PC = GlobalValue.CHANGEC = GlobalValue.CHANGEM = GlobalValue.ONGROUND = false;
		GlobalValue.m_gameState = GlobalValue.GameState.GAME_READY;
		GlobalValue.m_boardZ = 0;
		UIGlobalValue.m_heartNum = UIGlobalValue.m_dieTime = UIGlobalValue.m_clearNumber = UIGlobalValue.m_playTime = 0;
		UIGlobalValue.m_currentLevel = UIGlobalValue.m_currentStage = 1;
		UIGlobalValue.m_dateTime = null;
		UIGlobalValue.m_newRecord = false;
		Joystick.m_joyAxisX = Joystick.m_joyAxisY = 0;
		GameAudioSourceManage.m_volume = 1;
		Application.platform = RuntimePlatform.WindowsEditor;
		Commands.quit = false;
	}

	protected static void Near(float want, float got, float tol = 0.05f) { Assert.InRange(got, want - tol, want + tol); }

	protected static void Near(Vector3 want, Vector3 got, float tol = 0.05f) { Assert.True(Vector3.Distance(want, got) <= tol, want + " != " + got); }

	// c faces as Euler(x, y, z) does
	protected static void Rot(Component c, float x, float y, float z, float tol = 0.05f)
	{
		Quaternion q = Quaternion.Euler(x, y, z);
		Near(q * Vector3.forward, c.transform.forward, tol);
		Near(q * Vector3.up, c.transform.up, tol);
	}
}
