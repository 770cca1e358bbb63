// Stands in for the on-screen joystick plug-in: EasyJoystick's static events and the MovingJoystick they pass.
// Host members (not the plug-in's API): EasyJoystick.Move(axis) raises On_JoystickMove with that axis (the thumb
// moved), EasyJoystick.MoveEnd() raises On_JoystickMoveEnd with a zero axis (the thumb let go).
using UnityEngine;

// What a joystick event tells: the thumb's axis, each coordinate in -1..1.
public class MovingJoystick
{
	public Vector2 joystickAxis;
}

public class EasyJoystick : MonoBehaviour
{
	public delegate void JoystickMoveHandler(MovingJoystick move);
	public static event JoystickMoveHandler On_JoystickMove;
	public static event JoystickMoveHandler On_JoystickMoveEnd;

	// host: the thumb moved to axis
	public static void Move(Vector2 axis)
	{
		if (On_JoystickMove != null)
		{
			On_JoystickMove(new MovingJoystick { joystickAxis = axis });
		}
	}

	// host: the thumb let go
	public static void MoveEnd()
	{
		if (On_JoystickMoveEnd != null)
		{
			On_JoystickMoveEnd(new MovingJoystick { joystickAxis = new Vector2(0f, 0f) });
		}
	}
}
