/*
 * Fades text by setting only the alpha of the helper's TintColor to the curve value times
 * maxAlpha. Init and Restart set the alpha to zero.
 */
using UnityEngine;
using UnityEngine.UI;
using JalvoVio;
using DG.Tweening;

public class TextTransformationShaderColorAnimation : BaseAnimation {

	[SerializeField] AnimationCurve alphaCurve;
	[SerializeField] float maxAlpha = 1f;

	TextTransformationShaderHelper textTransformation;

	protected override void Init() {
		textTransformation = GetComponent<TextTransformationShaderHelper>();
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
		// Color is a struct, so the property value is copied, changed and assigned back, which
		// keeps the RGB channels.
		Color color = textTransformation.TintColor;
		color.a = value;
		textTransformation.TintColor = color;
	}

	public void SetMaxAlpha(float value) {
		maxAlpha = value;
	}
}
