/*
 * Bubble of the science NPC. It is always available, subscribes to no event, and a tap opens the
 * science screen proxy.
 */
using System;
using ME.UI;

namespace ME.Entity
{
    // 科技NPC的气泡: 点击打开科技界面
    public class PlanetSoldierBubbleScience : PlanetSoldierBubble
    {
        protected override void RegisterEvents()
        {
            available = true;

        }

        public override bool DoAction()
        {
            UIManager.LoadProxy("科技界面");
            return true;
        }
    }
}
