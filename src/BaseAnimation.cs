using System;
using UnityEngine;

/// <summary>
/// Feeds Calculate a phase running from 0 to 1 over duration seconds; a loop wraps round, a
/// one-shot run stops at 1 and raises OnAnimationEnd. Re-enabling replays it from the start.
/// </summary>
public abstract class BaseAnimation : MonoBehaviour
{
    public event Action OnAnimationEnd = delegate { };

    [SerializeField] protected float duration = 1f;
    [SerializeField] protected bool loop;

    private float time;
    private bool isInitialized;
    private bool isFinished;

    // The messages are protected so that every subclass inherits them.
    protected void OnEnable()
    {
        if (isInitialized)
        {
            Restart();
        }
    }

    protected void Start()
    {
        Init();
        isInitialized = true;
    }

    protected void Update()
    {
        if (isFinished)
        {
            return;
        }

        time += Time.deltaTime;
        if (time >= duration)
        {
            if (!loop)
            {
                isFinished = true;
                Calculate(1f);
                OnAnimationEnd();
                return;
            }
            time %= duration;
        }
        Calculate(time / duration);
    }

    /// <summary>
    /// Runs once, before the first Calculate.
    /// </summary>
    protected virtual void Init()
    {
    }

    protected abstract void Calculate(float phase);

    /// <summary>
    /// Back to phase 0; subclasses restore their start state after calling this.
    /// </summary>
    protected virtual void Restart()
    {
        time = 0f;
        isFinished = false;
    }
}
