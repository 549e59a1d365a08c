/*
 * Drives a chase camera that follows the target each physics step. Its goal pose is built from the
 * target's right vector, a heading eased toward the car controller's next direction, and a fixed
 * height. The camera eases its position and yaw toward that pose. Crash events add a timed random
 * shake offset to the goal. Session-end events snap the camera back to the target a frame later.
 * Working gates all following, and each step's movement goes into a five-entry queue that
 * GetHistoryAverage reads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerCamera : MonoBehaviour
{
    [SerializeField]
    private Transform target;
    [SerializeField]
    private Transform bankFocusTransform;
    private PlayerController carController;
    [SerializeField]
    private float rotationLerp = 5;
    [SerializeField]
    private float positionLerp = 5;
    [SerializeField]
    private Vector3 positionOffset = new Vector3(0, 50, -10);
    [SerializeField]
    private Vector3 positionOffsetOnTV = new Vector3(0, 50, -10);
    private Vector3 orgRotation;
    private Vector3 direction;
    private Vector3 orgPosition;
    private float randomLerpFactor = 1;
    /// <summary>
    /// Per-step camera displacements with the newest last; SaveHistory caps it at five.
    /// </summary>
    public Queue<Vector3> movingHistory;

    public Vector3 ShakeValue { get; private set; }
    [Header("Shake")]
    [SerializeField]
    private float radius;
    [SerializeField]
    private float duration;
    [SerializeField]
    [Range(0,1)]
    private float shakesTimeSpan;
    [SerializeField]
    private AnimationCurve radiusOverTime;

    public bool Working { get; private set; }

    private void Awake()
    {
        movingHistory = new Queue<Vector3>(5);
        carController = target.GetComponent<PlayerController>();
        Working = true;

        // The TV offset replaces the default before FixedUpdate or FocusTarget first reads
        // positionOffset.
        if (PlatformRecognition.IsTV)
        {
            positionOffset = positionOffsetOnTV;
        }
    }

    void Start()
    {
        orgPosition = transform.position;
        orgRotation = transform.rotation.eulerAngles;
    }

    private void OnEnable()
    {
        GameplayManager.OnSessionEnded += this.RestartWithDelay;
        GameplayManager.OnPlayerCrash += this.OnCrash;
    }

    private void OnDisable()
    {
        GameplayManager.OnSessionEnded -= this.RestartWithDelay;
        GameplayManager.OnPlayerCrash -= this.OnCrash;
    }

    private void OnCrash()
    {
        Shake();
    }

    private void RestartWithDelay()
    {
        this.StartCoroutine(this.RestartCor());
    }

    public void Restart()
    {
        this.StartCoroutine(this.RestartCor());
    }

    /// <summary>
    /// The yield defers clearing the history and snapping to the next frame, after the call that
    /// started the coroutine has returned.
    /// </summary>
    private IEnumerator RestartCor()
    {
        Working = true;
        yield return null;
        movingHistory.Clear();
        FocusTarget();
    }

    void FixedUpdate() {
        if (Working)
        {
            direction = Vector3.Lerp(direction, this.carController.GetNextTargetDirection(), 3 * Time.deltaTime);

            // Restores the position saved at the end of the previous step, so any move made to the
            // transform between steps is discarded before easing.
            transform.position = orgPosition;
            Vector3 targetPosition = this.target.right * this.positionOffset.x + this.target.position + this.direction * this.positionOffset.z + Vector3.up * this.positionOffset.y;
            // The easing factor is positionLerp times the step time; with 5 and a 0.02 s step, the
            // camera closes a tenth of the remaining gap each step.
            transform.position = Vector3.Lerp(transform.position, targetPosition + ShakeValue, this.positionLerp * Time.deltaTime);
            transform.rotation = GetCurrentTargetRotation();

            // orgPosition still holds the previous step's position here, so each history entry is
            // this step's movement.
            SaveHistory();
        }
        // Runs even when not Working, so a later step resumes from wherever the camera is.
        orgPosition = transform.position;
    }

    private void SaveHistory()
    {
        movingHistory.Enqueue(transform.position - orgPosition);
        if (movingHistory.Count > 5) {
            movingHistory.Dequeue();
        }
    }

    /// <summary>
    /// Component-wise mean of the queued displacements; for example, (1,0,0) and (3,0,2) average to
    /// (2,0,1).
    /// </summary>
    public Vector3 GetHistoryAverage()
    {
        Vector3 average = new Vector3();
        foreach (Vector3 singleHistory in movingHistory) {
            average += singleHistory;
        }
        average.x /= movingHistory.Count;
        average.y /= movingHistory.Count;
        average.z /= movingHistory.Count;
        return average;
    }

    public Quaternion GetCurrentTargetRotation()
    {
        // Keeps the starting pitch and roll and takes only the yaw from the smoothed direction.
        Quaternion targetRotation = Quaternion.Euler(this.orgRotation.x, Quaternion.LookRotation(this.direction).eulerAngles.y, this.orgRotation.z);

        return Quaternion.Lerp(transform.rotation, targetRotation, this.rotationLerp * Time.deltaTime);
    }

    /// <summary>
    /// Applies the same goal pose as FixedUpdate, but instantly and without shake. It also resets
    /// direction, so later easing starts from the controller's current heading.
    /// </summary>
    public void FocusTarget()
    {
        Vector3 direction = this.carController.GetNextTargetDirection();
        this.direction = direction;
        transform.position = this.target.right * this.positionOffset.x + this.target.position + direction * this.positionOffset.z + Vector3.up * this.positionOffset.y;
        orgPosition = transform.position;
        transform.rotation = Quaternion.Euler(this.orgRotation.x, Quaternion.LookRotation(direction).eulerAngles.y, this.orgRotation.z);
    }

    public void StopWorking()
    {
        Working = false;
    }

    public void StartWorking()
    {
        Working = true;
    }

    public void Shake()
    {
        StartCoroutine(ShakeCor());
    }

    private IEnumerator ShakeCor()
    {
        float timer = 0;
        // With duration 1 and shakesTimeSpan 0.25, four offsets are applied, scaled by the curve
        // at 0, 0.25, 0.5 and 0.75. Each comes after a wait of shakesTimeSpan, and the offset is
        // then cleared.
        while (timer < duration)
        {
            yield return CommonMethods.WaitForUnscaledSeconds(shakesTimeSpan);
            ShakeValue = Random.onUnitSphere * radius * radiusOverTime.Evaluate(timer / duration);
            timer += shakesTimeSpan;
        }
        ShakeValue = Vector3.zero;
    }
}
