/*
 * Shows a full-screen cross-promotion image and handles taps on it. LoadFullScreenAds looks up the
 * scene's CustomAdsManager. SetImage reads the matching image file from persistent storage, crops
 * it to the screen's aspect ratio and sets LoadingSceneManager.IsCustomAdShowing to true, and
 * OnCloseAdsClick sets it back to false. A tap goes to StartGameOrStore, which acts only once a
 * few frames have passed. It launches the promoted game if it can, otherwise opens its store page,
 * and then closes the ad.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine.SceneManagement;

public class FullScreenCustomAdsManager : MonoBehaviour {
    [SerializeField]
    private CustomAdsManager customAdsManager;

    [SerializeField]
    private Image adsImage;

    [SerializeField]
    private LoadingSceneManager loadingSceneManager;

    [SerializeField]
    private GameObject Content;

    /// <summary>
    /// Set by Update from the fourth frame onward; until then StartGameOrStore ignores taps.
    /// </summary>
    private bool canOpenAds;

    private int numberOfUpdate;

    // Use this for initialization
    void Start() {

    }

    private void Awake() {
        numberOfUpdate = 0;
        canOpenAds = false;
    }

    // Update is called once per frame
    void Update() {
        // numberOfUpdate is 0, 1 and 2 on the first three checks, so the fourth Update is the
        // first to set the flag.
        if (numberOfUpdate > 2) {
            canOpenAds = true;
        }
        numberOfUpdate++;
    }

    public void LoadFullScreenAds () {
        customAdsManager = GameObject.FindObjectOfType<CustomAdsManager>();
        if (customAdsManager.CanShowAds()) {
            SetImage();
        } else {
            DestroyImmediate(this.gameObject);
        }
    }

    private void SetImage () {
        try {
            // This uses the same key-to-path rule as the button icon: persistentDataPath plus the
            // key from its first '/' on. A missing key or a key with no '/' throws, and the catch
            // hides the ad.
            string path =   Application.persistentDataPath + 
                            customAdsManager.contentList.Find(item => item.Key.Contains(customAdsManager.FullScreenAdsGameName) && item.Key.Contains("FullScreen"))
                            .Key
                            .Substring(customAdsManager.contentList.Find(item => item.Key.Contains(customAdsManager.FullScreenAdsGameName) && item.Key.Contains("FullScreen")).Key.IndexOf('/'));
            Texture2D tex = new Texture2D(4, 4, TextureFormat.RGB24, false);
            tex.LoadImage(File.ReadAllBytes(path));
            // Crop width runs from 74.6% of the texture on a 9:16 screen to 100% on a 3:4 screen.
            // Lerp clamps the factor, so taller or squarer screens stay at those ends. A
            // 1000-pixel-wide texture on a 1080x1920 screen gives w = 746 and x = 127, a
            // horizontally centred strip.
            float w = tex.width * Mathf.Lerp(0.746f, 1f, RatioFactor());
            float h = tex.height;
            float x = (tex.width - w) / 2;
            float y = (tex.height - h) / 2;
            Rect rectImg = new Rect(x, 0, w, h);
            Sprite sprite = Sprite.Create(tex, rectImg, new Vector2(0, 0));
            adsImage.sprite = sprite;
            this.Content.SetActive(true);
            this.gameObject.GetComponent<CanvasGroup>().alpha = 1;
            loadingSceneManager.IsCustomAdShowing = true;
            Debug.Log(RatioFactor() + " : " + Screen.width + " : " + Screen.height + " : " + w + " : " + h + " : " + x + " : " + y);
            GoogleAnalyticsV4.instance.LogEvent("CrossPlatformAds","FullScreenAdsShow", customAdsManager.FullScreenAdsGameName + "-Show", 1);
        } catch (Exception e) {
            this.gameObject.SetActive(false);
        }
    }

    public float RatioFactor () {
        float retVal = 0f;

        float aspectRatio = 0f;
        float sourceAspectRatio = 9f / 16f; // largest support aspect ratio
        float targetAspectRatio = 3f / 4f; // smallest supported aspect ratio

        if (IsPortrait())
            aspectRatio = (float)Screen.width / (float)Screen.height;
        else
            aspectRatio = (float)Screen.height / (float)Screen.width;

        // divLength is 0.75 - 0.5625 = 0.1875. On a 1536x2048 portrait screen aspectRatio is 0.75,
        // so the result is 1; on 1080x1920 it is 0.
        float divLength = targetAspectRatio - sourceAspectRatio;
        float divAspect = aspectRatio - sourceAspectRatio;

        retVal = divAspect / divLength;

        return retVal;

    }

    bool IsPortrait() {
        return Screen.height > Screen.width;
    }

    public void StartGameOrStore () {
        if (canOpenAds) {
            AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject ca = up.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaObject packageManager = ca.Call<AndroidJavaObject>("getPackageManager");
            AndroidJavaObject launchIntent = null;

            try {
                launchIntent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage", customAdsManager.GetFullScreenGameId());
                ca.Call("startActivity", launchIntent);
                GoogleAnalyticsV4.instance.LogEvent("CrossPlatformAds","FullScreenAdsClicked", customAdsManager.FullScreenAdsGameName + "-OpenGame", 1);
            } catch (Exception e) {
                Application.OpenURL("market://details?id=" + customAdsManager.GetFullScreenGameId());
                GoogleAnalyticsV4.instance.LogEvent("CrossPlatformAds","FullScreenAdsClicked", customAdsManager.FullScreenAdsGameName + "-OpenStore", 1);
            }
            OnCloseAdsClick();
        }
    }

    public void OnCloseAdsClick () {
        GoogleAnalyticsV4.instance.LogEvent("CrossPlatformAds","FullScreenAdsClosed", customAdsManager.FullScreenAdsGameName + "-Closed", 1);
        this.gameObject.SetActive(false);
        loadingSceneManager.IsCustomAdShowing = false;
    }
}
