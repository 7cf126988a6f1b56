using System.Collections.Generic;

namespace ME.Entity
{
    // 临时任务NPC的气泡: 可接任务显示"!", 可交任务显示"?"
    public class PlanetSoldierBubbleMission : PlanetSoldierBubble
    {
        private List<int> _acceptTaskIDs = new List<int>();
        private List<int> _handinTaskIDs = new List<int>();

        /// <summary>
        /// One bubble per NPC: an accept call sets the tasks it gives, a hand-in call the tasks it
        /// takes back. Hand-in shows first when the NPC has both.
        /// </summary>
        public static PlanetSoldierBubbleMission SetupMissionBubble(PlanetSoldier who, List<int> taskIDs, bool accept)
        {
            if (who == null)
            {
                return null;
            }
            var bubble = Setup<PlanetSoldierBubbleMission>(who);
            if (accept)
            {
                bubble._acceptTaskIDs = taskIDs;
            }
            else
            {
                bubble._handinTaskIDs = taskIDs;
            }
            bubble.RefreshBubble();
            return bubble;
        }

        protected override void RegisterEvents()
        {
            available = true;
        }

        public override bool DoAction()
        {
            return true;
        }

        protected override bool NeedShow()
        {
            bubbleName = "气泡4";
            spriteName = string.Empty;
            if (_handinTaskIDs.Count > 0)
            {
                bubbleText = "?";
                return true;
            }
            bubbleText = "!";
            return _acceptTaskIDs.Count > 0;
        }
    }
}
