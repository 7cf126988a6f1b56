/*
 * Shows a task NPC's bubble only while a current epic task exists and its state is Finished,
 * rechecking on each mission refresh. A tap opens the task screen proxy.
 */
using System;
using ME.UI;

namespace ME.Entity
{
    // 任务NPC的气泡: 有可交任务时显示
    public class PlanetSoldierBubbleMissionFinished : PlanetSoldierBubble
    {
        protected override void RegisterEvents()
        {
            available = true;
            PlayerManager.MissionRefreshEvent += RefreshBubble;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            PlayerManager.MissionRefreshEvent -= RefreshBubble;
        }

        protected override bool NeedShow()
        {
            // The processing bubble runs the same check with Accepted instead, so for one task the
            // two bubbles never show together.
            return PlayerManager.curEpicTask != null && PlayerManager.curEpicTask.State == PlayerManager.TaskState.Finished;
        }

        public override bool DoAction()
        {
            UIManager.LoadProxy("任务界面");
            return true;
        }
    }
}
