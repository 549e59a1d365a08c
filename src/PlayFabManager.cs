using System;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;

/// <summary>
/// Logs in to PlayFab with a custom id (a device id kept in PlayerPrefs) when it starts, and raises
/// OnPlayFabLoggedIn once the login succeeds.
/// </summary>
public class PlayFabManager : Singleton<PlayFabManager>
{
    private const string DEVICE_ID = "PLAYFAB_DEVICE_ID";

    public static event Action OnPlayFabLoggedIn = delegate { };

    [SerializeField]
    private string titleId;

    private void Start()
    {
        LoginToPlayFab();
    }

    public void LoginToPlayFab()
    {
        Login(titleId, DeviceId);
    }

    public void Login(string titleId, string customId)
    {
        PlayFabSettings.TitleId = titleId;

        var request = new LoginWithCustomIDRequest
        {
            TitleId = titleId,
            CustomId = customId,
            CreateAccount = true
        };
        PlayFabClientAPI.LoginWithCustomID(request, OnLoginSuccess, OnLoginError);
    }

    private void OnLoginSuccess(LoginResult result)
    {
        OnPlayFabLoggedIn();
    }

    private void OnLoginError(PlayFabError error)
    {
        Debug.LogWarning("PlayFab login failed: " + error.ErrorMessage);
    }

    /// <summary>
    /// Created once per device, so the same PlayFab account is used on every run.
    /// </summary>
    private string DeviceId
    {
        get
        {
            string deviceId = PlayerPrefs.GetString(DEVICE_ID, string.Empty);
            if (deviceId.Length == 0)
            {
                deviceId = CommonMethods.RandomString(10, true);
                PlayerPrefs.SetString(DEVICE_ID, deviceId);
            }
            return deviceId;
        }
    }
}
