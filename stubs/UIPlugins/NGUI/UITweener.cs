// Stands in for NGUI's UITweener (UI plug-in): on each engine Update, after delay, moves its
// factor from 0 to 1 (or back) over duration in the style asked, samples the target value, and
// when a Once tween ends calls its finished handlers once and disables itself.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Method
    {
        Linear,
        EaseIn,
        EaseOut,
        EaseInOut,
        BounceIn,
        BounceOut
    }

    public enum Style
    {
        Once,
        Loop,
        PingPong
    }

    /// <summary>
    /// The tween whose finished handlers are running.
    /// </summary>
    public static UITweener current;

    [HideInInspector] public Method method = Method.Linear;
    /// <summary>
    /// Maps the shaped factor before the value is applied; a straight line unless set.
    /// </summary>
    [HideInInspector] public AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f));
    [HideInInspector] public Style style = Style.Once;
    [HideInInspector] public bool ignoreTimeScale = true;
    [HideInInspector] public float delay = 0f;
    [HideInInspector] public float duration = 1f;
    [HideInInspector] public int tweenGroup = 0;
    [HideInInspector] public List<EventDelegate> onFinished = new List<EventDelegate>();

    private bool _started = false;
    private float _startTime = 0f;
    private float _duration = 0f;
    private float _amountPerDelta = 1000f;
    private float _factor = 0f;

    public float amountPerDelta
    {
        get
        {
            if (duration == 0f)
                return 1000f;
            if (_duration != duration)
            {
                _duration = duration;
                _amountPerDelta = Mathf.Abs(1f / duration) * Mathf.Sign(_amountPerDelta);
            }
            return _amountPerDelta;
        }
    }

    public float tweenFactor
    {
        get { return _factor; }
        set { _factor = Mathf.Clamp01(value); }
    }

    /// <summary>
    /// True while playing toward `to`.
    /// </summary>
    public bool isForward
    {
        get { return amountPerDelta >= 0f; }
    }

    protected virtual void Start()
    {
        Update();
    }

    private void Update()
    {
        float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        float time = ignoreTimeScale ? Time.unscaledTime : Time.time;

        if (!_started)
        {
            delta = 0f;
            _started = true;
            _startTime = time + delay;
        }

        if (time < _startTime)
            return;

        _factor += (duration == 0f) ? 1f : amountPerDelta * delta;

        if (style == Style.Loop)
        {
            if (_factor > 1f)
                _factor -= Mathf.Floor(_factor);
        }
        else if (style == Style.PingPong)
        {
            // Bounces off either end and turns round.
            if (_factor > 1f)
            {
                _factor = 1f - (_factor - Mathf.Floor(_factor));
                _amountPerDelta = -_amountPerDelta;
            }
            else if (_factor < 0f)
            {
                _factor = -_factor;
                _factor -= Mathf.Floor(_factor);
                _amountPerDelta = -_amountPerDelta;
            }
        }

        if ((style == Style.Once) && (duration == 0f || _factor > 1f || _factor < 0f))
        {
            _factor = Mathf.Clamp01(_factor);
            Sample(_factor, true);
            enabled = false;

            if (current != this)
            {
                UITweener before = current;
                current = this;
                EventDelegate.Execute(onFinished);
                current = before;
            }
        }
        else
        {
            Sample(_factor, false);
        }
    }

    public void SetOnFinished(Action del)
    {
        EventDelegate.Set(onFinished, del);
    }

    public void SetOnFinished(EventDelegate del)
    {
        onFinished.Clear();
        EventDelegate.Add(onFinished, del);
    }

    public void AddOnFinished(Action del)
    {
        EventDelegate.Add(onFinished, del);
    }

    public void AddOnFinished(EventDelegate del)
    {
        EventDelegate.Add(onFinished, del);
    }

    public void RemoveOnFinished(EventDelegate del)
    {
        if (onFinished != null)
            onFinished.Remove(del);
    }

    protected virtual void OnDisable()
    {
        _started = false;
    }

    /// <summary>
    /// Applies the value at factor (0 = from, 1 = to), shaped by the method.
    /// </summary>
    public void Sample(float factor, bool isFinished)
    {
        float val = Mathf.Clamp01(factor);

        if (method == Method.EaseIn)
        {
            val = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - val));
        }
        else if (method == Method.EaseOut)
        {
            val = Mathf.Sin(0.5f * Mathf.PI * val);
        }
        else if (method == Method.EaseInOut)
        {
            const float pi2 = Mathf.PI * 2f;
            val = val - Mathf.Sin(val * pi2) / pi2;
        }
        else if (method == Method.BounceIn)
        {
            val = BounceLogic(val);
        }
        else if (method == Method.BounceOut)
        {
            val = 1f - BounceLogic(1f - val);
        }

        OnUpdate(animationCurve != null ? animationCurve.Evaluate(val) : val, isFinished);
    }

    private static float BounceLogic(float val)
    {
        if (val < 0.363636f)
        {
            val = 7.5685f * val * val;
        }
        else if (val < 0.727272f)
        {
            val = 7.5625f * (val -= 0.545454f) * val + 0.75f;
        }
        else if (val < 0.909090f)
        {
            val = 7.5625f * (val -= 0.818181f) * val + 0.9375f;
        }
        else
        {
            val = 7.5625f * (val -= 0.9545454f) * val + 0.984375f;
        }
        return val;
    }

    public void PlayForward()
    {
        Play(true);
    }

    public void PlayReverse()
    {
        Play(false);
    }

    /// <summary>
    /// Turns the tween toward `to` (forward) or `from` and enables it; the first step runs now.
    /// </summary>
    public virtual void Play(bool forward)
    {
        _amountPerDelta = Mathf.Abs(amountPerDelta);
        if (!forward)
            _amountPerDelta = -_amountPerDelta;

        if (!enabled)
        {
            enabled = true;
            _started = false;
        }

        Update();
    }

    /// <summary>
    /// Puts the value back at the start of the current direction, with the delay to wait again.
    /// </summary>
    public void ResetToBeginning()
    {
        _started = false;
        _factor = (amountPerDelta < 0f) ? 1f : 0f;
        Sample(_factor, false);
    }

    public void Toggle()
    {
        if (_factor > 0f)
            _amountPerDelta = -amountPerDelta;
        else
            _amountPerDelta = Mathf.Abs(amountPerDelta);
        enabled = true;
    }

    protected abstract void OnUpdate(float factor, bool isFinished);

    /// <summary>
    /// Finds or adds the tween T on go and starts it afresh over duration, once, forward.
    /// </summary>
    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null)
            comp = go.AddComponent<T>();

        comp._started = false;
        comp.duration = duration;
        comp._factor = 0f;
        comp._amountPerDelta = Mathf.Abs(comp.amountPerDelta);
        comp.style = Style.Once;
        comp.enabled = true;
        return comp;
    }

    // Called by each Begin once from and to are set: a zero duration jumps to the end at once.
    protected void EndIfInstant()
    {
        if (duration <= 0f)
        {
            Sample(1f, true);
            enabled = false;
        }
    }

    public virtual void SetStartToCurrentValue()
    {
    }

    public virtual void SetEndToCurrentValue()
    {
    }
}
