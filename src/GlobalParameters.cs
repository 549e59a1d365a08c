/// <summary>
/// Fixed values of the game's layout.
/// </summary>
public static class GlobalParameters
{
    // Share of the screen height the camera keeps under the top banner.
    public const float BANNER_CAMERA_HEIGHT = 0.9f;
}
