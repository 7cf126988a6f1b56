// Stands in for NGUI's EventDelegate (UI plug-in): a callback kept in a handler list such as a
// tween's onFinished, or a prefab's persistent call; a one-shot entry leaves the list after it runs.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

[Serializable]
public class EventDelegate
{
    private Action _callback;
    [SerializeField] private PersistentCall _call;

    public bool oneShot;

    public EventDelegate()
    {
    }

    public EventDelegate(Action call)
    {
        _callback = call;
    }

    internal EventDelegate(PersistentCall call)
    {
        _call = call;
    }

    public bool isValid
    {
        get { return _callback != null || (_call != null && _call.target != null); }
    }

    public void Set(Action call)
    {
        _callback = call;
    }

    public bool Execute()
    {
        if (_callback == null)
        {
            if (!isValid)
                return false;
            _call.Invoke(Type.EmptyTypes, null);
            return true;
        }
        _callback();
        return true;
    }

    public override bool Equals(object obj)
    {
        // A null argument always gives false here. NGUI's EventDelegate returns !isValid for null.
        if (obj == null)
            return false;
        Action call = obj as Action;
        if (call != null)
            return call.Equals(_callback);
        EventDelegate del = obj as EventDelegate;
        if (del != null)
            return ReferenceEquals(this, del) || (_callback != null && _callback.Equals(del._callback));
        return false;
    }

    public override int GetHashCode()
    {
        return _callback != null ? _callback.GetHashCode() : 0;
    }

    /// <summary>
    /// Runs every entry in order; one-shot entries are removed once they ran. Entries added by a
    /// callback wait for the next run.
    /// </summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
            return;
        EventDelegate[] snapshot = list.ToArray();
        for (int i = 0; i < snapshot.Length; i++)
        {
            EventDelegate del = snapshot[i];
            if (del == null)
                continue;
            // An exception thrown by a callback ends the whole run here. NGUI's version catches
            // it, logs it and goes on with the rest of the list.
            del.Execute();
            if (del.oneShot)
                list.Remove(del);
        }
    }

    public static bool IsValid(List<EventDelegate> list)
    {
        if (list == null)
            return false;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] != null && list[i].isValid)
                return true;
        }
        return false;
    }

    public static EventDelegate Set(List<EventDelegate> list, Action callback)
    {
        if (list == null)
            return null;
        var del = new EventDelegate(callback);
        list.Clear();
        list.Add(del);
        return del;
    }

    /// <summary>
    /// Adds the callback unless the list already holds it.
    /// </summary>
    public static EventDelegate Add(List<EventDelegate> list, Action callback, bool oneShot = false)
    {
        if (list == null)
            return null;
        for (int i = 0; i < list.Count; i++)
        {
            EventDelegate d = list[i];
            if (d != null && d.Equals(callback))
                return d;
        }
        var del = new EventDelegate(callback);
        del.oneShot = oneShot;
        list.Add(del);
        return del;
    }

    public static void Add(List<EventDelegate> list, EventDelegate ev, bool oneShot = false)
    {
        if (list == null || ev == null)
            return;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] != null && list[i].Equals(ev))
                return;
        }
        // This sets oneShot on ev itself and adds ev to the list. NGUI's EventDelegate adds a copy
        // and leaves ev unchanged.
        ev.oneShot = oneShot;
        list.Add(ev);
    }

    public static bool Remove(List<EventDelegate> list, Action callback)
    {
        if (list == null)
            return false;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] != null && list[i].Equals(callback))
            {
                list.RemoveAt(i);
                return true;
            }
        }
        return false;
    }
}
