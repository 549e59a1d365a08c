/// <summary>
/// One gamepad's state in a frame. A struct, so PadController's copy of the previous frame is a
/// real copy.
/// </summary>
public struct ControllerPacket
{
    public bool butX, butY, butA, butB;
    public bool leftTop, rightTop;
    public bool leftAsDown, rightAsDown;
    public bool left, right, up, down;
    public bool pause;

    public float leftStickX, leftStickY;
    public float rightStickX, rightStickY;
    public float leftTrigger, rightTrigger;
}

public enum ControllerButtons
{
    BUTX,
    BUTY,
    BUTA,
    BUTB,
    LEFT,
    RIGHT,
    UP,
    DOWN,
    LEFTTOP,
    RIGHTTOP,
    LAS_BUTTON,
    RAS_BUTTON,
    PAUSE
}

public enum ControllerAnalogs
{
    LEFTX,
    LEFTY,
    RIGHTX,
    RIGHTY,
    LEFTTRIGGER,
    RIGHTTRIGGER
}
