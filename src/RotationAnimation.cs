/*
 * Rotates the transform by adding the three curve values, times ratio, as Euler degrees to the
 * local rotation captured in Init. Curve values are therefore offsets from the starting pose.
 */
using UnityEngine;
using UnityEngine.UI;
using JalvoVio;
using DG.Tweening;


public class RotationAnimation : BaseAnimation {

	[SerializeField] AnimationCurve rotationX;
	[SerializeField] AnimationCurve rotationY;
	[SerializeField] AnimationCurve rotationZ;

	[SerializeField] float ratio = 1;

	Vector3 startRotation;

	protected override void Init() {
		startRotation = transform.localRotation.eulerAngles;
	}

	protected override void Calculate(float phase) {
		transform.localRotation = Quaternion.Euler(startRotation + new Vector3(rotationX.Evaluate(phase)*ratio,rotationY.Evaluate(phase)*ratio,rotationZ.Evaluate(phase)*ratio));
	}

}
