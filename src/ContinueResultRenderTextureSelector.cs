/*
 * On enable, turns on either the default or the low-end variation depending on device quality. It
 * initialises any ScreenshotShare under the default one and destroys the other variation.
 */
using UnityEngine;

public class ContinueResultRenderTextureSelector : MonoBehaviour
{
	[SerializeField] private GameObject defaultVariation;
	[SerializeField] private GameObject lowEndVariation;



	private void OnEnable () {

		if (!QualityManager.isLowendDevice) {
			defaultVariation.SetActive(true);
			var defaultVariationScreenShare = defaultVariation.GetComponentInChildren<ScreenshotShare>();
			if (defaultVariationScreenShare != null) {
				defaultVariationScreenShare.Init();
			}

			Destroy(lowEndVariation);
		} else {
			lowEndVariation.SetActive(true);
			Destroy(defaultVariation);
		}
	}
}
