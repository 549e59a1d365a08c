/*
 * Runs the start screen scene. The start button or the Space key turns off the banner camera,
 * makes the content groups non-interactive and fades them out with the global fader. When the fade
 * starts, the HUD is shown and OnStartButtonClick is raised. When the fade ends, the gameplay
 * session starts and this scene unloads. The options, store and VIP buttons fade to black and then
 * replace this scene or show the offers screen.
 */
using UnityEngine;
using UnityEngine.UI;
using JalvoVio;

public class StartGameSceneManager : MonoBehaviour
{
	#region Event Members

	/// <summary>
	/// An empty delegate as the default lets the event be invoked safely when nothing has
	/// subscribed.
	/// </summary>
	public static System.Action OnStartButtonClick = delegate { };

	public static System.Action OnEnter = delegate { };

	#endregion

	#region Unity Inspector Members

	[SerializeField]
	private CanvasGroup[] contents;

	[SerializeField]
	private GameObject tapToPlay;

	[SerializeField]
	private KeyChooser keyChooser;

	[SerializeField]
	private Camera bannerCamera;

	[SerializeField]
	private MenuNavigation.ForceSelection gameCenterButton;

	#endregion

	private void Awake()
	{
		OnEnter();
	}

	private void OnEnable()
	{
		// Adding the handler here and removing it in OnDisable means a purchase refreshes the keys
		// only while this manager is enabled.
		IAPManager.OnPurchased += RefreshKeys;
	}

	private void OnDisable()
	{
		IAPManager.OnPurchased -= RefreshKeys;
	}

	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Space))
			StartButtonClick();
	}

	public void StartButtonClick()
	{
		if (bannerCamera != null)
			bannerCamera.gameObject.SetActive(false);

		// Blocking input on the groups stops their buttons from responding while they fade out.
		foreach (CanvasGroup cG in contents)
			cG.interactable = false;

		Singleton<GlobalFader>.Instance.Fade( contents, 1.0f, 0.0f, OnStartGameFadeStart, OnStartGameFadeEnd, 0.6f, 0.5f );
	}

	private void OnStartGameFadeStart()
	{
		Singleton<PrefabReferences>.Instance.GameSceneManager.SetActiveHUD(true);

		HideTapToPlay();

		OnStartButtonClick();
	}

	private void OnStartGameFadeEnd()
	{
		GameplayManager.OnSessionStarted();

		Singleton<SceneLoader>.Instance.UnloadScene("Scenes/StartGameScene");
	}

	public void OnOptionsButtonClick()
	{
		// The scene swap waits for the callback that runs once the screen is fully black, so the
		// change is hidden.
		Singleton<GlobalFader>.Instance.Fade( null, OnFullyBlackOptionFade, null, 0.5f, 0.1f, 0.0f);
	}

	public void OnStoreButtonClick()
	{
		Singleton<GlobalFader>.Instance.Fade( null, OnFullyBlackStoreFade, null, 0.5f, 0.1f, 0.0f);
	}

	public void OnVIPButtonClick()
	{
		// The flag is stored before the fade, so it is already set when ShowOffersScreen runs.
		PlayerPrefsAdapter.ForceVIPOffer = true;
		Singleton<GlobalFader>.Instance.FadeIn( null, OnFullyBlackExitFadeToOffers, 0.5f, 0.0f);

		// hide tap to play
		HideTapToPlay();
	}

	private void OnFullyBlackExitFadeToOffers()
	{
		Singleton<PrefabReferences>.Instance.GameSceneManager.ShowOffersScreen();

		UnloadStartGameScene();
	}

	private void UnloadStartGameScene()
	{
		Singleton<SceneLoader>.Instance.UnloadScene("Scenes/StartGameScene");
	}

	private void RefreshKeys()
	{
		keyChooser.Refresh();

		// On TV platforms tapToPlay is never toggled.
		if (!PlatformRecognition.IsTV)
			tapToPlay.SetActive( true );
	}

	public void HideTapToPlay()
	{
		if (!PlatformRecognition.IsTV)
			tapToPlay.SetActive( false );
	}

	public void RateMe()
	{
		PlayerPrefsAdapter.WasRateMeClicked = true;
		Application.OpenURL("com.apple.TVAppStore://itunes.apple.com/us/app/drifty-chase/id1145500015?mt=8");
	}

	public void OnLeaderboardsButtonClick()
	{
		// If the player is not authenticated, the button starts a login instead of showing the
		// leaderboard.
		if (Singleton<RankingCloudAdapter>.Instance.p_rankingInstance.p_IsAuthenticated)
			Singleton<RankingCloudAdapter>.Instance.p_rankingInstance.ShowLeaderboards ();
		else
			Singleton<RankingCloudAdapter>.Instance.p_rankingInstance.Login ();
	}

	public void OnAchievementsButtonClick()
	{
		if (Singleton<RankingCloudAdapter>.Instance.p_rankingInstance.p_IsAuthenticated)
			Singleton<RankingCloudAdapter>.Instance.p_rankingInstance.ShowAchievements ();
		else
			Singleton<RankingCloudAdapter>.Instance.p_rankingInstance.Login ();
	}

	private void OnFullyBlackOptionFade()
	{
		Singleton<SceneLoader>.Instance.UnloadScene("Scenes/StartGameScene");
		Singleton<SceneLoader>.Instance.LoadSceneAdditive("Scenes/OptionsScene");
	}

	private void OnFullyBlackStoreFade()
	{
		// The store opens with the currently selected car.
		PlayerPrefsAdapter.CarToSelectOnStoreEnter = PlayerPrefsAdapter.SelectedCar;
		Singleton<SceneLoader>.Instance.UnloadScene("Scenes/StartGameScene");
		Singleton<SceneLoader>.Instance.LoadSceneAdditive("Scenes/StoreScene");
	}
}
