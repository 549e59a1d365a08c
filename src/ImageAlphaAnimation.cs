/*
 * Fades the Image by setting its alpha to the curve value times maxAlpha. Init and Restart reset
 * alpha to zero, and SetMaxAlpha changes the scale used by later phases.
 */
using UnityEngine;
using UnityEngine.UI;
using JalvoVio;

public class ImageAlphaAnimation : BaseAnimation {

	[SerializeField] AnimationCurve alphaCurve;
	[SerializeField] float maxAlpha = 1f;

	Image image;

	protected override void Init() {
		image = GetComponent<Image>();
		SetAlpha(0f);
	}


	protected override void Calculate(float phase) {
		SetAlpha(alphaCurve.Evaluate(phase)*maxAlpha);
	}

	protected override void Restart() {
		base.Restart();
		SetAlpha(0f);
	}

	void SetAlpha(float value) {
		CommonMethods.SetAlphaToImage(image, value);
	}

	public void SetMaxAlpha(float value) {
		maxAlpha = value;
	}
}
