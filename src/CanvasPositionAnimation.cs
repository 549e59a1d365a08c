/*
 * Drives the position from per-axis curves. It starts from the current local or world position, so
 * any axis left disabled keeps its value.
 */
using UnityEngine;

public class CanvasPositionAnimation : BaseAnimation {

	[SerializeField] bool xAnimation,yAnimation,zAnimation;
	[SerializeField] AnimationCurve xPosition,yPosition,zPosition;

	[SerializeField] bool useLocalPosition;

	protected override void Calculate(float phase) {
		Vector3 position;
		if (useLocalPosition) {
			position = transform.localPosition;
		} else {
			position = transform.position;
		}
		// X and y curve values are fractions of the screen size: 0.5 on a 1080-pixel-wide screen
		// gives x = 540. Z is used as is.
		if(xAnimation)
			position.x = (xPosition.Evaluate(phase) * Screen.width);

		if(yAnimation)
			position.y = (yPosition.Evaluate(phase) * Screen.height);

		if(zAnimation)
			position.z = zPosition.Evaluate(phase);

		if (useLocalPosition) {
			transform.localPosition = position;
		} else {
			transform.position = position;
		}
	}

}
