/*
 * Bubble of the warehouse NPC. It is always available, subscribes to no event, and a tap opens the
 * warehouse screen proxy.
 */
using System;
using ME.UI;

namespace ME.Entity
{
    // 仓库NPC的气泡: 点击打开仓库界面
    public class PlanetSoldierBubbleWareHourse : PlanetSoldierBubble
    {
        protected override void RegisterEvents()
        {
            available = true;

        }

        public override bool DoAction()
        {
            UIManager.LoadProxy("仓库界面");
            return true;
        }
    }
}
