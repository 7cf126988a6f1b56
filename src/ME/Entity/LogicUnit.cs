/*
 * Base class for per-frame logic driven by a runner. Bind attaches the runner, setting isEnabled
 * true registers the unit there and setting it false unregisters it, and UpdateLogic scales the
 * frame delta before calling the subclass's OnUpdate. Release disposes the unit once and disables
 * it first; after that, enabling and time-scale changes are ignored.
 */
using UnityEngine;


namespace ME.Entity
{
    public abstract class LogicUnit : ILogicBind, ILogicUnit
    {
        private ILogicRunner _runner;
        protected bool _isDisposed;
        protected bool _enabled;
        /// <summary>
        /// Extra speed on top of 1: the effective multiplier is 1 plus this value.
        /// </summary>
        private float _timeScaleAmp;
        private float _profiling;
        public bool isDisposed { get { return _isDisposed; } }
        public float profiling { get { return _profiling; } }
        public bool isEnabled {
            get { return _enabled; }
            set {
                if (_isDisposed)
                    return;
                if (_enabled == value)
                    return;
                _enabled = value;
                if (_enabled) {
                    OnEnabled();
                } else {
                    OnDisabled();
                }
            }
        }
        public void Bind (ILogicRunner runner)
        {
            // Must be called before isEnabled is set, because the enable and disable hooks call
            // into this runner.
            _runner = runner;
        }
        public void SetTimeScale (float value)
        {
            if (_isDisposed)
                return;
            _timeScaleAmp = value;
        }
        public void AmplifyTimeScale (float value)
        {
            if (_isDisposed)
                return;
            _timeScaleAmp += value;
        }
        protected virtual void OnEnabled ()
        {
            _runner.AddLogicUnit(this);
        }
        protected virtual void OnDisabled ()
        {
            _runner.RemoveLogicUnit(this);
        }
        public void UpdateLogic (float deltaTime)
        {
            // Example: amp 0.5 and deltaTime 0.02 give 0.03. Any amp at or below -1 is clamped to
            // -0.999999, which gives a factor of 0.000001, so the unit nearly stops but a positive
            // deltaTime still yields a positive delta.
            float delta = deltaTime * (1f + (_timeScaleAmp <= -1f ? -0.999999f : _timeScaleAmp));
            if (delta <= 0f)
                return;
            // profiling ends up as the real seconds the last OnUpdate took.
            float ts = Time.realtimeSinceStartup;
            OnUpdate(delta);
            _profiling = Time.realtimeSinceStartup - ts;
        }
        public void Release ()
        {
            if (_isDisposed)
                return;
            _isDisposed = true;
            if (_enabled) {
                _enabled = false;
                OnDisabled();
            }
            OnRelease();
        }
        protected abstract void OnUpdate (float deltaTime);
        protected abstract void OnRelease ();
    }
}
