/*
 * Drives a test panel for the ranking code: it shows the login state every frame, sends a typed
 * score or display name through CustomRankingManager, and lists up to a hundred weekly entries
 * into a text field. Further helpers run cloud script functions and simulate another player by
 * setting a random name and score, then logging in again under a random identifier.
 */
using PlayFab;
using PlayFab.ClientModels;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class DebugCustomRankingManager : MonoBehaviour
{
    [SerializeField]
    private CustomRankingAdapter customRankingAdapter;

    [SerializeField]
    private PlayFabManager playFabManager;

    [SerializeField]
    private Text rankingText;

    [SerializeField]
    private InputField scoreInputField;

    [SerializeField]
    private Text playfabStatusText;

    [SerializeField]
    private InputField playerDisplayNameInputField;

    private CustomRankingManager customRankingManager;
    private string weeklyLeaderboardName = "Weekly Rankings";

    private void Awake()
    {
        // Fetched in Awake, which runs before this component's OnEnable and Start.
        customRankingManager = Singleton<PrefabReferences>.Instance.CustomRankingManager;
    }

    private void OnEnable()
    {
        PlayFabManager.OnPlayFabLoggedIn += OnLoggedInAction;
    }

    private void OnDisable()
    {
        PlayFabManager.OnPlayFabLoggedIn -= OnLoggedInAction;

    }

    private void Update()
    {
        // Rewritten every frame, so the label follows login changes without needing an event.
        playfabStatusText.text = "Logged: " + PlayFabClientAPI.IsClientLoggedIn();
    }

    private void StartCloudHelloWorld()
    {
        var request = new ExecuteCloudScriptRequest
        {
            FunctionName = "helloWorld",
            FunctionParameter = new { inputValue = "YOUR NAME" },
            GeneratePlayStreamEvent = true,
        };
        PlayFabClientAPI.ExecuteCloudScript(request, OnCloudHelloWorld, OnErrorShared);
    }

    private void OnCloudHelloWorld(ExecuteCloudScriptResult result)
    {
        Debug.Log(PlayFab.SimpleJson.SerializeObject(result));
        Debug.Log(PlayFab.SimpleJson.SerializeObject(result.FunctionResult));
        // Assumes the cloud function returns a JSON object. Any other result type makes this cast
        // throw; a function that raised an error has no result, and no message.
        PlayFab.Json.JsonObject jsonResult = (PlayFab.Json.JsonObject)result.FunctionResult;
        object messageValue = null;
        if (jsonResult != null)
        {
            jsonResult.TryGetValue("messageValue", out messageValue);
        }
        // messageValue stays null when the key is absent; casting null to string is allowed.
        Debug.Log((string)messageValue);
    }

    private void OnErrorShared(PlayFabError error)
    {
        Debug.LogWarning(string.Format("ERROR: [{0}] -- {1}", error.Error, error.ErrorMessage));
    }

    private void CloudScriptCustomLeaderboardReportScore()
    {
        var request = new ExecuteCloudScriptRequest
        {
            FunctionName = "CustomLeaderboardReportScore",
            GeneratePlayStreamEvent = true,
        };
        // No result or error callback is passed, so the outcome is not observed here.
        PlayFabClientAPI.ExecuteCloudScript(request, null, null);
    }

    private void OnLoggedInAction()
    {

    }

    private void ReportRandomPlayerAndReload()
    {
        customRankingManager.SetPlayerDisplayName(CommonMethods.RandomString(5, false), null);
        // Random.Range with int arguments excludes the maximum, so the score is 0 to 49.
        customRankingManager.ReportScore(Random.Range(0, 50));

        // The name and score requests go out first; one second later a new login starts, with a
        // fresh random 10-character string as its second argument.
        StartCoroutine(LogOutInSeconds(1));
    }

    private IEnumerator LogOutInSeconds(float seconds)
    {
        yield return new WaitForSeconds(seconds);

        playFabManager.Login(PlayFabSettings.TitleId, CommonMethods.RandomString(10, true));
    }

    private void OnGetLeaderboardCallback(GetLeaderboardResult result)
    {
        // Cleared first, so a missing or empty board leaves the text blank.
        rankingText.text = string.Empty;

        if (result.Leaderboard == null)
        {
            Debug.LogError("PlayFab. NoLeaderboardFound");
            return;
        }

        if (result.Leaderboard.Count == 0)
        {
            Debug.LogError("PlayFab. EmptyLeaderboard");
            return;
        }

        // Position is printed as PlayFab returns it, zero-based, e.g. "0. Name - 120"; the loop
        // stops at the first null entry.
        for (int i = 0; i < result.Leaderboard.Count; ++i)
        {
            PlayerLeaderboardEntry entry = result.Leaderboard[i];

            if (entry != null)
            {
                rankingText.text += entry.Position + ". " + entry.DisplayName + " - " + entry.StatValue + "\n";
            }
            else
            {
                break;
            }
        }
    }

    public void SetPlayerDisplayName()
    {
        customRankingManager.SetPlayerDisplayName(playerDisplayNameInputField.text, null);
    }

    public void ReportDebugRecord()
    {
        // Empty or non-numeric input reports nothing.
        int score;
        if (int.TryParse(scoreInputField.text, out score))
        {
            customRankingManager.ReportScore(score);
        }
    }

    public void RefreshRankings()
    {
        // Weekly top hundred from position 0; no error handler is given, so failures only reach
        // the adapter's formatter.
        customRankingAdapter.GetLeaderboard(weeklyLeaderboardName, 0, 100, OnGetLeaderboardCallback);
    }
}
