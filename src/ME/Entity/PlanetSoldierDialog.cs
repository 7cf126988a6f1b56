/*
 * Shows a line of text in a bubble over a soldier for ShowSeconds, then clears it. SetText makes
 * the bubble available and schedules _Hide. NeedShow shows the bubble only while the text is
 * non-empty.
 */
namespace ME.Entity
{
    // 建筑"弹对话"服务的对话气泡, 显示几秒后收起
    public class PlanetSoldierDialog : PlanetSoldierBubble
    {
        const float ShowSeconds = 3.0f;

        private string _text;

        public static PlanetSoldierDialog Setup(PlanetSoldier who)
        {
            return who != null ? Setup<PlanetSoldierDialog>(who) : null;
        }

        public void SetText(string text)
        {
            _text = text;
            available = true;
            RefreshBubble();
            // Cancelling first means a second SetText within the three seconds restarts the timer,
            // instead of the earlier timer hiding the new text.
            CancelInvoke("_Hide");
            Invoke("_Hide", ShowSeconds);
        }

        void _Hide()
        {
            _text = null;
            available = false;
            RefreshBubble();
        }

        protected override void RegisterEvents()
        {
        }

        public override bool DoAction()
        {
            return false;
        }

        protected override bool NeedShow()
        {
            bubbleName = "气泡4";
            spriteName = string.Empty;
            bubbleText = _text;
            return !string.IsNullOrEmpty(_text);
        }
    }
}
