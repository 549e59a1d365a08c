/*
 * Shows or hides a cross-promotion icon button. LoadButtonAds asks the serialized CustomAdsManager
 * whether ads may be shown, and SetIcon loads the matching icon file from persistent storage onto
 * the icon's material. A click opens the store page for the manager's button game id and logs an
 * analytics event.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using PlayFab;
using PlayFab.ClientModels;

public class ButtonCustomAdsManager : MonoBehaviour {

    [SerializeField]
    private CustomAdsManager customAdsManager;

    [SerializeField]
    private Image icon;

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }
    private void Awake() {

    }

    public void LoadButtonAds() {
        if (customAdsManager.CanShowAds()) {
            SetIcon();
        } else {
            this.gameObject.SetActive(false);
        }
    }

    private void SetIcon() {
        try {
            // The path is persistentDataPath plus the matching key from its first '/' on, so a key
            // "a/b.png" becomes persistentDataPath + "/b.png". A missing key or a key with no '/'
            // throws, and the catch then hides the button.
            string path =  Application.persistentDataPath + 
                            customAdsManager.contentList.Find(item => item.Key.Contains(customAdsManager.ButtonAdsGameName) && item.Key.Contains("Icon"))
                            .Key
                            .Substring(customAdsManager.contentList.Find(item => item.Key.Contains(customAdsManager.ButtonAdsGameName) && item.Key.Contains("Icon")).Key.IndexOf('/'));
            // LoadImage replaces the 4x4 placeholder size with the decoded image's own size.
            Texture2D tex = new Texture2D(4, 4);
            tex.LoadImage(File.ReadAllBytes(path));
            icon.material.SetTexture("_ImageTex", tex);
            this.gameObject.GetComponent<CanvasGroup>().alpha = 1;
            this.gameObject.SetActive(true);
        } catch (Exception e) {
            this.gameObject.SetActive(false);
        }
    }

    public void OnButtonAdsClick () {
        Application.OpenURL("market://details?id=" + customAdsManager.GetButtonGameId());
        GoogleAnalyticsV4.instance.LogEvent("CrossPlatformAds","ButtonAdsClicked", customAdsManager.ButtonAdsGameName, 1);
    }
}
