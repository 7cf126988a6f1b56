// Stand-in for Unity's yield instructions: Coroutine, WaitForSeconds, WaitForEndOfFrame, WaitUntil and kin, AsyncOperation.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour _owner;
        internal IEnumerator _routine;
        internal string _methodName;
        internal readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        internal object _waitFor;
        internal int _yieldFrame;
        internal float _resumeAt;
        internal bool _done;

        internal Coroutine() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float _seconds;

        public WaitForSeconds(float seconds) { _seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> _predicate;

        public WaitUntil(Func<bool> predicate) { _predicate = predicate; }
        public override bool keepWaiting { get { return !_predicate(); } }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        private readonly Func<bool> _predicate;

        public WaitWhile(Func<bool> predicate) { _predicate = predicate; }
        public override bool keepWaiting { get { return _predicate(); } }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private readonly float _until;

        public WaitForSecondsRealtime(float time) { _until = Time.realtimeSinceStartup + time; }
        public override bool keepWaiting { get { return Time.realtimeSinceStartup < _until; } }
    }

    public class AsyncOperation : YieldInstruction
    {
        private bool _isDone;

        public AsyncOperation() { }

        internal AsyncOperation(bool done) { _isDone = done; }

        public bool isDone
        {
            get { return _isDone; }
            internal set
            {
                _isDone = value;
                if (value && completed != null) completed(this);
            }
        }

        /// <summary>
        /// Only 0 or 1 is reported, and allowSceneActivation changes nothing, where Unity reports
        /// progress in between and holds a scene load at 0.9 while activation is off.
        /// </summary>
        public float progress { get { return _isDone ? 1f : 0f; } }
        public int priority { get; set; }
        public bool allowSceneActivation { get; set; }
        /// <summary>
        /// A handler added after isDone becomes true is never called here, where Unity calls it at
        /// once.
        /// </summary>
        public event Action<AsyncOperation> completed;
    }

    public class ResourceRequest : AsyncOperation
    {
        internal Object _asset;

        internal ResourceRequest(Object asset) : base(true) { _asset = asset; }

        public Object asset { get { return _asset; } }
    }
}
