/// <summary>
/// App-level state: where the player is (menu, driving, continue or result screen) and the key
/// that encrypts the protected prefs. Driving starts with each session.
/// </summary>
public class GameManager : Singleton<GameManager>
{
    public enum GameState
    {
        Menu,
        Gameplay,
        Continue,
        Result
    }

    // The same key on every run, because it decrypts what earlier runs saved (VIP, AntiHack*).
    private static readonly byte[] aesKey =
    {
        0x5A, 0x13, 0xC7, 0x2E, 0x91, 0x4B, 0xE8, 0x06,
        0x7D, 0xB2, 0x39, 0xF4, 0x60, 0x1C, 0xA5, 0xD8
    };

    public GameState CurrentState { get; set; }

    public byte[] AESKey
    {
        get { return aesKey; }
    }

    protected override void Awakened()
    {
        CurrentState = GameState.Menu;
        GameplayManager.OnSessionStarted += OnSessionStarted;
    }

    private void OnDestroy()
    {
        GameplayManager.OnSessionStarted -= OnSessionStarted;
    }

    private void OnSessionStarted()
    {
        CurrentState = GameState.Gameplay;
    }
}
