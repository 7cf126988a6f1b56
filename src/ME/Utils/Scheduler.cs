/*
 * Runs timers against its own clock, which moves only by the deltas passed to Update. Timers sit
 * in one linked list sorted by ascending next due time, so AddTimer inserts in place and Update
 * scans from the head until it meets a timer not yet due. Update first activates and repositions
 * each due timer, then runs the tick callbacks in activation order. Clear empties the list,
 * disables its timers and resets the clock to zero.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using LuaInterface;

namespace ME.Utils
{
    [LuaBindAttribute]
    public class Scheduler
    {
        /// <summary>
        /// Sum of the Update deltas in seconds since construction or the last Clear.
        /// </summary>
        private float _now;
        private LinkedList<Timer> _timerlist = new LinkedList<Timer>();
        /// <summary>
        /// Buffer reused across updates to record the timers activated in one Update.
        /// </summary>
        private List<Timer> _actived = new List<Timer>();

        public Scheduler()
        {
        }

        public float now { get { return _now; } }
        public int count { get { return _timerlist.Count; } }

        public Timer FindTimer(string name)
        {
            // The scan runs in due order, so if names repeat, the earliest-due match is returned;
            // null if none matches.
            for (var it = _timerlist.First; it != null; it = it.Next)
            {
                var timer = it.Value;
                if (timer.name == name)
                {
                    return timer;
                }
            }
            return null;
        }

        public void ForEach(Action<Timer> func)
        {
            for (var it = _timerlist.First; it != null; it = it.Next)
            {
                func(it.Value);
            }
        }

        /**
         * 创建定时器
         * @param interval 定时器间隔, 单位为秒.
         * @param callback 回调函数.
         * @return 创建的定时器, 参见Timer.
         */
        public Timer CreateTimer(string name, float interval, int loops, Action<Timer> callback)
        {
            // A zero or negative interval becomes 0.1 seconds.
            if (interval <= 0)
            {
                interval = 0.1f;
            }
            Timer timer = new Timer(this, name, interval, loops);
            timer.enabled = true;
            timer.Ticked = callback;
            return timer;
        }

        /**
         * 加入定时任务.
         * @param timer 定时任务, 参见Timer.
         */
        public void AddTimer(Timer timer)
        {
            // Inserts before the first timer due strictly later, so ties go after existing timers;
            // e.g. nexts 1,2,2,3 plus a new 2 lands just before 3.
            for (var it = _timerlist.First; it != null; it = it.Next)
            {
                if (timer.next < it.Value.next)
                {
                    _timerlist.AddBefore(it, timer);
                    return;
                }
            }
            _timerlist.AddLast(timer);
        }

        /**
         * 定时任务从链表中移除.
         * @param timer 定时任务, 参见Timer.
         */
        public void RemoveTimer(Timer timer)
        {
            _timerlist.Remove(timer);
        }

        /**
         * 移除并关闭所有定时任务.
         */
        public void Clear()
        {
            int n = _timerlist.Count;
            if (n > 0)
            {
                // Disabling runs over a copy taken after the list is emptied, so list changes made
                // while disabling cannot disturb the loop.
                Timer[] list = new Timer[n];
                _timerlist.CopyTo(list, 0);
                _timerlist.Clear();
                for (int i = 0; i < n; i++)
                {
                    list[i].enabled = false;
                }
            }
            _now = 0;
        }

        /**
         * 更新定时任务.
         * @param deltaTime 上一帧距离当前帧的时间, 单位为秒.
         */
        public void Update(float deltaTime)
        {
            var it = _timerlist.First;
            _actived.Clear();
            _now += deltaTime;
            // An unmoved node is checked again, so a timer still due after activation fires again
            // and is recorded again; after a move the scan restarts at the head.
            while (it != null)
            {
                var timer = it.Value;
                if (timer.next > _now)
                {
                    break;
                }
                // Read before activation because the node may be moved below.
                var nit = it.Next;
                timer.OnTimerActived();
                _actived.Add(timer);
                // 只有下次到期时间大于目前链表中的到期时间时才需要移动节点
                // 因为链表是按照升序排列的, 所以只移动一次到相应位置即可
                if (nit != null && timer.next > nit.Value.next)
                {
                    do
                    {
                        nit = nit.Next;
                    } while (nit != null && timer.next > nit.Value.next);
                    _timerlist.Remove(it);
                    if (nit != null)
                    {
                        _timerlist.AddBefore(nit, timer);
                    }
                    else
                    {
                        _timerlist.AddLast(timer);
                    }
                    it = _timerlist.First;
                }
            }
            // Callbacks run only after reordering ends, so list changes they make happen outside
            // the scan.
            for (int i = 0, n = _actived.Count; i < n; ++i)
            {
                _actived[i].OnTicked();
            }
        }
    }
}
