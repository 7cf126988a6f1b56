/*
 * Keeps a process-wide list of live game messages that any code can look up by type, plus a delay
 * queue. Send creates a message and queues it until GameMessages.Update moves it into the list and
 * raises MessageReceived, while SendImmediate does both at once. A message stays in the list,
 * visible to Get, until Discard removes it.
 */
using System;
using System.Collections.Generic;
using ME;

namespace DORRELIO
{
    public abstract class GameMessage
    {
        private bool _discarded;

        protected GameMessage()
        {
        }

        public bool discarded
        {
            get { return _discarded; }
        }

        public void Discard()
        {
            // _Delete skips messages already flagged as discarded, so it must run before the flag
            // is set. A message still waiting in the delay queue is not in _list yet, so Update
            // later moves and announces it anyway.
            if (!_discarded)
            {
                GameMessages._Delete(this);
                _discarded = true;
            }
        }
    }

    public static class GameMessages
    {
        // 消息发生
        public static event EventHandler MessageReceived;

        // 消息发生通知标志
        private static bool _dirty;

        // 消息列表
        private static LinkedList<GameMessage> _list = new LinkedList<GameMessage>();

        // 消息发送延迟队列
        private static LinkedList<GameMessage> _delay = new LinkedList<GameMessage>();

        public static void _Delete(GameMessage msg)
        {
            if (msg != null && !msg.discarded)
            {
                _list.Remove(msg);
            }
        }

        public static T Get<T>() where T : GameMessage
        {
            // Returns the oldest listed message assignable to T, subclasses included, or null when
            // none is listed.
            var node = _list.First;
            while (node != null)
            {
                var val = node.Value as T;
                if (val != null) return val;

                node = node.Next;
            }

            return (T)null;
        }

        public static T SendImmediate<T>() where T : GameMessage, new()
        {
            return SendImmediate<T>((Action<T>)null);
        }

        public static T SendImmediate<T>(Action<T> init) where T : GameMessage, new()
        {
            var msg = new T();

            if (init != null)
                init(msg);

            _list.AddLast(msg);
            OnMessageReceived(msg);

            return msg;
        }

        public static T Send<T>() where T : GameMessage, new()
        {
            return Send<T>((Action<T>)null);
        }

        public static T Send<T>(Action<T> init) where T : GameMessage, new()
        {
            var msg = new T();

            if (init != null)
                init(msg);

            _dirty = true;
            _delay.AddLast(msg);

            return msg;
        }

        public static void Update()
        {
            if (_dirty)
            {
                _dirty = false;

                var node = _delay.First;
                // Re-reading _delay.First on each pass means messages sent by handlers during this
                // drain are delivered in the same Update call.
                while (node != null)
                {
                    var msg = node.Value;
                    _delay.RemoveFirst();

                    _list.AddLast(msg);
                    OnMessageReceived(msg);

                    node = _delay.First;
                }
            }
        }

        private static void OnMessageReceived(GameMessage msg)
        {
            GameLog.Verbose(ELogCat.SYS, "new message: {0}", msg);

            if (MessageReceived != null)
            {
                // The message itself is the sender, and handlers get EventArgs.Empty.
                MessageReceived(msg, EventArgs.Empty);
            }
        }
    }
}
