using System.Collections.Generic;
using ME.Localization;

namespace ME.Entity
{
    /// <summary>
    /// Bubble over an NPC that has temporary tasks to hand out or to take back. An NPC may carry
    /// one bubble of each kind.
    /// </summary>
    public class PlanetSoldierBubbleMission : PlanetSoldierBubble
    {
        private List<int> _taskIds = new List<int>();
        private bool _accept;

        public bool isAccept { get { return _accept; } }
        public List<int> taskIds { get { return _taskIds; } }

        /// <summary>
        /// Reuses the bubble of the same kind when the NPC already has one and only replaces its
        /// task list.
        /// </summary>
        public static PlanetSoldierBubbleMission SetupMissionBubble(PlanetSoldier who, List<int> taskIds, bool accept)
        {
            if (who == null)
            {
                return null;
            }

            PlanetSoldierBubbleMission bubble = null;
            var bubbles = who.GetComponents<PlanetSoldierBubbleMission>();
            for (int i = 0; i < bubbles.Length; ++i)
            {
                if (bubbles[i]._accept == accept)
                {
                    bubble = bubbles[i];
                    break;
                }
            }

            if (bubble == null)
            {
                bubble = who.gameObject.AddComponent<PlanetSoldierBubbleMission>();
                bubble._accept = accept;
                bubble._SetTasks(taskIds);
                bubble._Initialize(who);
            }
            else
            {
                bubble._SetTasks(taskIds);
                bubble.available = bubble._taskIds.Count > 0;
                bubble.RefreshBubble();
            }
            return bubble;
        }

        private void _SetTasks(List<int> taskIds)
        {
            _taskIds.Clear();
            if (taskIds != null)
            {
                _taskIds.AddRange(taskIds);
            }
        }

        protected override void RegisterEvents()
        {
            bubbleName = "气泡1";
            spriteName = _accept ? "任务_可接" : "任务_完成";
            bubbleText = string.Empty;
            available = _taskIds.Count > 0;
        }

        protected override bool NeedShow()
        {
            return _taskIds.Count > 0;
        }

        /// <summary>
        /// Tasks are taken and handed in by walking to the NPC, so the bubble has no action of
        /// its own.
        /// </summary>
        public override bool DoAction()
        {
            return false;
        }
    }
}
