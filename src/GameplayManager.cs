using System;

/// <summary>
/// The session's event hub and mode: a session starts, the player crashes, a continue is used, the
/// session ends. CurrentGameMode is null in the endless game.
/// </summary>
public static class GameplayManager
{
    public static Action OnSessionStarted = delegate { };
    public static Action OnContinueUsed = delegate { };
    public static Action OnPlayerCrash = delegate { };
    public static Action OnSessionEnded = delegate { };

    public static GameModeInfo CurrentGameMode;
    public static int CurrentLevel;
}
