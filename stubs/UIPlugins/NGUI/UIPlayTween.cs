// Stands in for NGUI's UIPlayTween (UI plug-in): plays every tween of its tweenGroup on the
// target (and its children when includeChildren) and runs onFinished once all of them are done.
using System.Collections.Generic;
using UnityEngine;

public class UIPlayTween : MonoBehaviour
{
    public static UIPlayTween current;

    public GameObject tweenTarget;
    public int tweenGroup = 0;
    public bool includeChildren = false;
    public bool resetOnPlay = false;
    public bool resetIfDisabled = false;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    private UITweener[] _tweens;
    private int _active = 0;

    private void Awake()
    {
        if (tweenTarget == null)
            tweenTarget = gameObject;
    }

    public void Play(bool forward = true)
    {
        _active = 0;
        GameObject go = (tweenTarget == null) ? gameObject : tweenTarget;
        _tweens = includeChildren ? go.GetComponentsInChildren<UITweener>() : go.GetComponents<UITweener>();

        var group = new List<UITweener>();
        for (int i = 0; i < _tweens.Length; i++)
        {
            if (_tweens[i].tweenGroup == tweenGroup)
                group.Add(_tweens[i]);
        }

        if (group.Count == 0)
        {
            // Nothing to play: the handlers run at once.
            RunFinished();
            return;
        }

        // Counted before any starts, as a tween of no duration finishes inside Play.
        _active = group.Count;
        for (int i = 0; i < group.Count; i++)
        {
            UITweener tw = group[i];
            if (resetOnPlay || (resetIfDisabled && !tw.enabled))
                tw.ResetToBeginning();
            EventDelegate.Add(tw.onFinished, OnFinished, true);
            tw.Play(forward);
        }
    }

    private void OnFinished()
    {
        if (--_active == 0)
            RunFinished();
    }

    private void RunFinished()
    {
        if (current != null)
            return;
        current = this;
        EventDelegate.Execute(onFinished);
        current = null;
    }
}
