/*
 * Each frame, moves its transform by a velocity read from three curves at the current phase,
 * turned into the object's facing direction and scaled by speed and frame time. Restart returns
 * the object to the position saved in Init.
 */
using UnityEngine;

public class VelocityAnimation : BaseAnimation {
    [SerializeField]
    private AnimationCurve velocityX;
    [SerializeField]
    private AnimationCurve velocityY;
    [SerializeField]
    private AnimationCurve velocityZ;
    [SerializeField]
    private float speed = 5;

    private Vector3 startPosition;

    protected override void Init() {
        startPosition = transform.position;
    }

    protected override void Calculate(float phase) {
        // LookRotation uses world up, so curve X moves the object sideways, Y moves it up and Z
        // moves it along its facing, and any roll is ignored.
        transform.position += Quaternion.LookRotation(transform.forward) * new Vector3(velocityX.Evaluate(phase), velocityY.Evaluate(phase), velocityZ.Evaluate(phase)) * Time.deltaTime * speed;
    }

    protected override void Restart() {
        base.Restart();
        // The base restart runs first, then the position is reset, because the movement adds up
        // frame by frame and never resets by itself.
        transform.position = startPosition;
    }
}
