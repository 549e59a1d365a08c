/*
 * Decides after a crash whether to offer a continue or show the result screen, and puts the player
 * back on the track when a continue is taken. While enabled, it listens to GameplayManager's
 * static crash and session events. Each session start resets the tries and the shown flag. The
 * continue screen appears at most once per session unless alwaysContinue is set. OnContinue
 * repositions the player, and Timeline's OnFadeEnd then starts the countdown that resumes play.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ContinueManager : MonoBehaviour
{
    [SerializeField] int minScoreToContinue;
    [SerializeField] GameSceneManager gameSceneManager;
    [SerializeField] private int continueCount;
    [SerializeField] OtherGames otherGames;
    [SerializeField][Header("Debug")]
    bool alwaysContinue;

    [Header("Objects To Timeline")]
    [SerializeField] PlayerController playerController;
    [SerializeField] PlayerCamera playerCamera;
    [SerializeField] CityCreator cityCreator;
    [SerializeField] CountingDown countingDown;

    int triesRemaining;
    bool wasContinueShown = false;

    private void Start()
    {
        wasContinueShown = false;
    }

    private void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable means a disabled manager never reacts,
        // and the static events keep no handler for it.
        GameplayManager.OnPlayerCrash += OnPlayerCrashAction;
        GameplayManager.OnSessionStarted += Restart;
    }

    private void OnDisable()
    {
        GameplayManager.OnPlayerCrash -= OnPlayerCrashAction;
        GameplayManager.OnSessionStarted -= Restart;
	}

    void Restart()
    {
        triesRemaining = continueCount;
        wasContinueShown = false;
	}

    void OnPlayerCrashAction()
    {
        // Crashes outside the Gameplay state are ignored, so no continue or result screen is shown
        // then.
        if (Singleton<GameManager>.Instance.CurrentState != GameManager.GameState.Gameplay)
        {
            return;
        }

        triesRemaining--;
        // The continue screen also needs a working camera and a mode that allows continuing;
        // otherwise the result screen is shown.
        if (!wasContinueShown ||alwaysContinue)
        {
            if (playerCamera.Working && IsLevelModeContinueAvailable())
            {
                gameSceneManager.ShowContinueScreen();
                wasContinueShown = true;
                Singleton<CashPerMinuteAnalyticsReporter>.Instance.AddCashPerMinuteData();
                return;
            }
        }
        gameSceneManager.ShowResultScreen();
    }

    bool IsLevelModeContinueAvailable()
    {
        if (GameplayManager.CurrentGameMode == null)
        {
            // With no game mode set, a continue is always allowed.
            return true;
        }
        else
        {
            return GameplayManager.CurrentGameMode.IsContinueAvailable();
        }
    }

    //Called by Continue button on EndScreen
    public void OnContinue()
    {
        var trackPosition = cityCreator.GetPlayerPositionToContinue();
        var trackRotation = cityCreator.GetPlayerRotationToContinue();

        // The target rotation is set before OnContinueUsed fires, and the position changes only
        // afterwards.
        playerController.SetNextTargetRotation(trackRotation);

        GameplayManager.OnContinueUsed.Invoke();

        playerController.transform.position = trackPosition;

        playerCamera.FocusTarget();
    }

    //Called by Timeline
    public void OnFadeEnd()
    {
        StartCoroutine(CountingDown());
    }

    IEnumerator CountingDown()
    {
        countingDown.Run();

        // Waits for three countdown numbers; at 1 second per number, play resumes after 3 seconds.
        yield return new WaitForSeconds(3 * countingDown.GetOneNumberTimeSpan());

        playerController.OnContinueCountingDown();
    }
}
