/*
 * Tracks one scene objective as a counter toward a target, with an enabled bit kept inside the
 * hint flags. Start and Stop toggle that bit and raise Changed only on a real transition. Commit
 * counts one step and raises Changed, then raises Achieved once the target is met. AddTasks copies
 * every task of an episode into a scene as new instances.
 */
using UnityEngine;
using System;
using LuaInterface;

namespace ME.Scene
{
    [LuaBind]
    public class PlanetTask
    {
        public ETaskType type;
        public EBattleResult result;
        public ETaskHint hint;
        public int x;
        public int y;
        public int objective;
        public int achieved;

        public PlanetTask(ETaskType type, EBattleResult result, ETaskHint hint) : this(type, result, hint, 0, 0, 0)
        {
        }

        public PlanetTask(ETaskType type, EBattleResult result, ETaskHint hint, int a, int b, int objective)
        {
            this.type = type;
            this.result = result;
            this.hint = hint;
            this.x = a;
            this.y = b;
            // A target below 1 is raised to 1, so a task built by the three-argument constructor
            // completes on its first Commit.
            this.objective = Mathf.Max(1, objective);
            this.Achieved = null;
        }

        public event EventHandler Changed;
        public event EventHandler Achieved;

        /// <summary>
        /// Reads and writes the RT_Enabled bit of hint. Setting it goes through Start or Stop so
        /// that listeners hear of the change.
        /// </summary>
        public bool enabled
        {
            get { return (hint & ETaskHint.RT_Enabled) != 0; }
            set
            {
                if (value) Start();
                else Stop();
            }
        }

        public void Start()
        {
            if ((hint & ETaskHint.RT_Enabled) == 0)
            {
                this.hint |= ETaskHint.RT_Enabled;
                OnChanged();
            }
        }

        public void Stop()
        {
            if ((hint & ETaskHint.RT_Enabled) != 0)
            {
                this.hint &= ~ETaskHint.RT_Enabled;
                OnChanged();
            }
        }

        /// <summary>
        /// Counts one step only while enabled. Once the target is met, further commits are ignored
        /// unless the Repeat hint is set; with Repeat, achieved keeps rising and Achieved fires on
        /// each commit. Example: with objective 3, three commits bring achieved to 3 and fire
        /// Achieved on the third.
        /// </summary>
        public void Commit()
        {
            if ((hint & ETaskHint.RT_Enabled) == 0)
            {
                return;
            }
            if ((achieved >= objective) && (hint & ETaskHint.Repeat) == 0)
            {
                return;
            }
            this.achieved += 1;
            OnChanged();
            if (achieved >= objective)
            {
                OnAchieved();
            }
        }

        public void OnChanged()
        {
            if (Changed != null)
            {
                Changed(this, EventArgs.Empty);
            }
        }

        public void OnAchieved()
        {
            if (Achieved != null)
            {
                Achieved(this, EventArgs.Empty);
            }
        }

        public override string ToString()
        {
            return string.Format("<{0}/{1}:{2}:{3}/{4}>", type, x, y, objective, result);
        }

        public static void AddTasks(PlanetScene scene, EpisodeData episode)
        {
            // A missing episode or scene adds nothing.
            if (episode == null || scene == null)
            {
                return;
            }
            var cnt = episode.GetTaskCount();
            for (int i = 0; i < cnt; i++)
            {
                var task = episode.GetTaskByIndex(i);
                scene.AddTask(new PlanetTask(task.type, task.result, task.hint, task.a, task.b, task.objective));
            }
        }
    }
}
