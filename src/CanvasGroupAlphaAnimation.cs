/*
 * Fades the attached CanvasGroup. For each phase it sets alpha to the curve value times maxAlpha,
 * and Init and Restart both snap it to the curve's value at phase zero.
 */
using UnityEngine;

[RequireComponent(typeof(CanvasGroup))]
public class CanvasGroupAlphaAnimation : BaseAnimation {

	[SerializeField] AnimationCurve alphaCurve;
	[SerializeField] float maxAlpha = 1f;

	CanvasGroup canvasGroup;

	protected override void Init() {
		canvasGroup = gameObject.GetComponent<CanvasGroup>();
		Calculate(0f);
	}

	protected override void Calculate(float phase) {
		SetAlpha(alphaCurve.Evaluate(phase)*maxAlpha);
	}

	protected override void Restart() {
		base.Restart();
		Calculate(0f);
	}

	private void SetAlpha(float value) {
		canvasGroup.alpha = value;
	}


}
