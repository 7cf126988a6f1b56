/*
 * Wraps an action as a load entry that runs it on a thread-pool thread and reports that it is done
 * once the action has returned. Begin queues the work. Update keeps returning true until the
 * worker sets the closed flag. Update then runs the completion callback once, on whichever thread
 * calls Update. End runs the callback only if Update has not already used it.
 */
using System;
using System.Threading;
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.Events;

namespace ME
{
    public class AsyncTask : ILoadEntry
    {
		string ILoadEntry.name
		{
			get{return this._name;}
		}

		float ILoadEntry.progress
		{
			get{return 0f;}
		}

        private Action _task;
        private Action _done;
        private bool _trigger_in_update;
        private bool _close;
        private string _name = string.Empty;

        public AsyncTask(string name, Action task, Action done)
        {
            this._name = name;
            this._task = task;
            this._done = done;
        }
            
		void ILoadEntry.Begin()
        {
            if (this._task != null)
            {
                // If the pool refuses the work item, the same action runs synchronously here, so
                // the first Update already sees it as finished.
                if (ThreadPool.QueueUserWorkItem((state) =>
                {
                    this._task();
                    this._close = true;
                    this._trigger_in_update = true;
                }) == false)
                {
                    this._task();
                    this._close = true;
                    this._trigger_in_update = true;
                }
            } else
            {
                // With no task, _trigger_in_update stays false, so Update ends the entry without
                // the callback and leaves it for End.
                this._close = true;
            }
        }

		bool ILoadEntry.Update(float deltaTime)
        {
            if (this._close)
            {
                if (this._trigger_in_update && this._done != null)
                {
                    this._done();
                    // Clearing _done after the call stops End from invoking it a second time.
                    this._done = null;
                }

                return false;
            }

            return true;
        }

		void ILoadEntry.End()
        {
            if (this._done != null)
            {
                this._done();
            }
        }
    }
}
