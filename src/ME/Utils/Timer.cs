/*
 * Describes one repeating task that its Scheduler holds and reads times from. Enabling records the
 * start time, sets the next due time one interval later and registers the timer with the
 * scheduler. Disabling unregisters it and drops every Ticked handler. Changing interval or next
 * while enabled removes and re-adds the timer around the change; for example, setting next to 5 on
 * a timer started at 2 with interval 1 makes the interval 3. OnTimerActived moves the due time
 * forward one interval, and OnTicked counts the loop and raises Ticked.
 */
using System;
using UnityEngine;

namespace ME.Utils
{
    /// <summary>
    /// 定时器任务数据
    /// </summary>
    [LuaInterface.LuaBind]
    public class Timer
    {
        /// <summary>
        /// 最小定时器间隔限制
        /// </summary>
        public const float MinimumInterval = 0.01f;

        /// <summary>
        /// 定时器执行 (使用单体定时器管理时, 仍可对感兴趣的个体在启动时注册Ticked事件)
        /// </summary>
        public Action<Timer> Ticked;
        /// <summary>
        /// Supplies now for remain, now and the enable times, and receives AddTimer and RemoveTimer
        /// calls.
        /// </summary>
        internal protected Scheduler _sch;

        internal protected bool _enabled;
        /// <summary>
        /// Loop limit. Zero or a negative value means unlimited, because OnTicked only disables the
        /// timer when the limit is positive.
        /// </summary>
        int _loops_t;
        internal protected int _loops_c;
        protected float _accumulate;

        internal protected float _interval;
        internal protected float _next;
        internal protected float _start;

        protected string _name;

        /// <summary>
        /// Intervals below MinimumInterval are raised to it, e.g. 0 becomes 0.01.
        /// </summary>
        internal Timer(Scheduler sch, string name, float iv) { _name = name; _sch = sch; _interval = Mathf.Max(iv, MinimumInterval); }
        internal Timer(Scheduler sch, string name, float iv, int loops) { _name = name; _sch = sch; _interval = Mathf.Max(iv, MinimumInterval); _loops_t = loops; }

        /// <summary>
        /// 循环次数
        /// </summary>
        public int looped { get { return _loops_c; } }

        /// <summary>
        /// 循环限制次数
        /// </summary>
        public int loops { get { return _loops_t; } }

        /// <summary>
        /// 名称
        /// </summary>
        public string name { get { return _name; } set { _name = value; } }

        /// <summary>
        /// 累加的时间
        /// </summary>
        public float accumulate { get { return _accumulate; } }

        /// <summary>
        /// 剩余工作时间
        /// </summary>
        public float remain { get { return _next - _sch.now; } }

        /// <summary>
        /// 开始执行时间
        /// </summary>
        public float start { get { return _start; } }

        /// <summary>
        /// 所属定时器管理中的当前时间 (与 Scheduler.now 相同)
        /// </summary>
        public float now { get { return _sch.now; } }

        /// <summary>
        /// 下一执行时间
        /// <para><b>在启用定时器时可以通过改变执行时间</b></para>
        /// </summary>
        public float next { get { return _next; } set { if (_next != value) { if (_enabled) { _sch.RemoveTimer(this); float prev = _next - _interval; _interval = Mathf.Max(value - prev, MinimumInterval); _next = prev + _interval; _sch.AddTimer(this); } } } }

        /// <summary>
        /// 定时器执行间隔
        /// </summary>
        public float interval { get { return _interval; } set { if (_interval != value) { if (_enabled) { _sch.RemoveTimer(this); _next -= _interval; _interval = Mathf.Max(value, MinimumInterval); _next += _interval; _sch.AddTimer(this); } else _interval = Mathf.Max(value, MinimumInterval); } } }

        /// <summary>
        /// 定时器启动
        /// </summary>
        public bool enabled { get { return _enabled; } set { if (_enabled != value) { _enabled = value; if (value) { _start = _sch.now; _next = _start + _interval; _sch.AddTimer(this); } else { _sch.RemoveTimer(this); } OnEnableChanged(); } } }

        /// <summary>
        /// 设定并启动定时器
        /// </summary>
        public void Reset(float iv, int loops_t) { _loops_t = loops_t; _interval = Mathf.Max(iv, MinimumInterval); if (_enabled) { _sch.RemoveTimer(this); _start = _sch.now; _next = _start + _interval; _sch.AddTimer(this); OnEnableChanged(); } else enabled = true; }

        /// <summary>
        /// 不会减少已执行的循环次数
        /// </summary>
        public void ClearAccumulate() { _accumulate = 0f; }

        /// <summary>
        /// Enabling resets accumulated time and the loop count. Disabling clears Ticked, so
        /// handlers must be attached again after every re-enable.
        /// </summary>
        protected void OnEnableChanged()
        {
            if (_enabled)
            {
                _accumulate = 0f; _loops_c = 0;
            }
            else Ticked = null;
        }

        /// <summary>
        /// Advancing from the previous due time rather than from now keeps ticks on a fixed grid:
        /// start 0 with interval 0.5 gives due times 0.5, 1.0 and 1.5.
        /// </summary>
        internal void OnTimerActived() { _accumulate += interval; _next += _interval; }

        /// <summary>
        /// The count rises before Ticked, so handlers see looped as 1 on the first tick. With loops
        /// 3, the third tick raises Ticked and then disables the timer, which also clears Ticked.
        /// </summary>
        internal virtual void OnTicked()
        {
            if (_enabled)
            {
                this._loops_c++;

                if (Ticked != null) Ticked(this);
                if (_loops_t > 0 && _loops_c >= _loops_t) enabled = false;
            }
        }
    }



}
