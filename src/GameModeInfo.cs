using UnityEngine;

public enum GameMode
{
    Endless,
    Level
}

/// <summary>
/// A game mode other than the endless game, with the player's stored results per level: the
/// progress (0..1) reached in a level is kept in PlayerPrefs as "LevelProgress&lt;level&gt;".
/// </summary>
public class GameModeInfo
{
    private const string LEVEL_PROGRESS = "LevelProgress";

    public GameModeInfo(GameMode mode)
    {
        Mode = mode;
    }

    public GameMode Mode { get; private set; }

    /// <summary>
    /// A level is played in one go, so only the endless mode offers a continue.
    /// </summary>
    public bool IsContinueAvailable()
    {
        return Mode != GameMode.Level;
    }

    public bool IsCompleted(int level)
    {
        return GetLevelProgress(level) >= 1f;
    }

    public float GetLevelProgress(int level)
    {
        return PlayerPrefs.GetFloat(LEVEL_PROGRESS + level, 0f);
    }
}
