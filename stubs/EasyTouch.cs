// Stand-in for EasyTouch's EasyJoystick (the on-screen joystick), in the project's modified form (static self,
// getJoystickCenter). No touch input is read: a host or test drives it with Move(axis) and Release().
using UnityEngine;

/// <summary>What a joystick event carries.</summary>
public class MovingJoystick
{
	public string joystickName;
	public Vector2 joystickAxis;
}

public class EasyJoystick : MonoBehaviour
{
	public delegate void JoystickMoveStartHandler(MovingJoystick move);
	public delegate void JoystickMoveHandler(MovingJoystick move);
	public delegate void JoystickMoveEndHandler(MovingJoystick move);

	public static event JoystickMoveStartHandler On_JoystickMoveStart;
	public static event JoystickMoveHandler On_JoystickMove;
	public static event JoystickMoveEndHandler On_JoystickMoveEnd;

	/// <summary>The last joystick to wake.</summary>
	public static EasyJoystick self;

	public float ZoneRadius = 100f;
	public bool RestrictArea = false;
	public Texture areaTexture;
	/// <summary>Stick center on screen, in pixels from the lower left.</summary>
	public Vector2 JoystickPositionOffset = new Vector2(100f, 100f);

	/// <summary>The current stick position (-1..1 on each axis).</summary>
	[System.NonSerialized] public Vector2 JoystickAxis;
	[System.NonSerialized] bool moving;

	void Awake() { self = this; }

	void OnDestroy() { if (self == this) self = null; }

	public Vector2 getJoystickCenter() { return JoystickPositionOffset; }

	/// <summary>Pushes the stick to axis: raises MoveStart when it starts moving, then Move.</summary>
	public void Move(Vector2 axis)
	{
		if (!isActiveAndEnabled) return;
		JoystickAxis = axis;
		if (!moving)
		{
			moving = true;
			if (On_JoystickMoveStart != null) On_JoystickMoveStart(Event());
		}
		if (On_JoystickMove != null) On_JoystickMove(Event());
	}

	/// <summary>Lets go of the stick: raises MoveEnd if it was moving.</summary>
	public void Release()
	{
		JoystickAxis = Vector2.zero;
		if (!moving) return;
		moving = false;
		if (On_JoystickMoveEnd != null) On_JoystickMoveEnd(Event());
	}

	MovingJoystick Event()
	{
		return new MovingJoystick { joystickName = gameObject.name, joystickAxis = JoystickAxis };
	}
}
