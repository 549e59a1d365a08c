/*
 * Resizes a camera's viewport when the ad adapter reports whether a banner is visible. On enable
 * it requests a banner only when banners are allowed and the platform is mobile, and hides it
 * otherwise.
 */
using UnityEngine;

public class BannerCameraAdjuster : MonoBehaviour
{
	[SerializeField] private Camera screenCamera;
	[SerializeField] private bool bannersAllowed = false;


	private void OnEnable()
	{
        PrefabReferences.Instance.AdAdapter.OnBannerVisible += AdjustCameraToBanner;
		if (bannersAllowed && PlatformRecognition.IsMobile)
		{
            PrefabReferences.Instance.AdAdapter.ShowBanner();
		}
		else
		{
            PrefabReferences.Instance.AdAdapter.HideBanner();
		}
	}

	private void OnDisable()
	{
        PrefabReferences.Instance.AdAdapter.OnBannerVisible -= AdjustCameraToBanner;
	}

	private void AdjustCameraToBanner(bool bannerVisible)
	{
		if (screenCamera != null)
		{
			if (bannerVisible)
			{
				// The viewport stays anchored bottom-left at full width, and its height becomes
				// the configured fraction of the screen.
				screenCamera.rect = new Rect(0f, 0f, 1f, GlobalParameters.BANNER_CAMERA_HEIGHT);
			}
			else
			{
				screenCamera.rect = new Rect(0f, 0f, 1f, 1f);
			}
		}
	}
}
