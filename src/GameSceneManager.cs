using UnityEngine;

/// <summary>
/// The game scene's screen flow: the HUD and the continue, result and offers screens, each a
/// scene loaded on top through SceneLoader.
/// </summary>
public class GameSceneManager : MonoBehaviour
{
    [SerializeField] private GameObject hud;

    public void ShowContinueScreen()
    {
        Singleton<GameManager>.Instance.CurrentState = GameManager.GameState.Continue;
        Singleton<SceneLoader>.Instance.LoadSceneAdditive("Scenes/ContinueScene");
    }

    /// <summary>
    /// The run is over: shows the result and ends the session.
    /// </summary>
    public void ShowResultScreen()
    {
        Singleton<GameManager>.Instance.CurrentState = GameManager.GameState.Result;
        Singleton<SceneLoader>.Instance.LoadSceneAdditive("Scenes/ResultScene");
        GameplayManager.OnSessionEnded();
    }

    public void SetActiveHUD(bool value)
    {
        hud.SetActive(value);
    }

    public void ShowOffersScreen()
    {
        Singleton<SceneLoader>.Instance.LoadSceneAdditive("Scenes/OffersScene");
    }
}
