/*
 * Result screen after a skirmish playback. Start takes the current SkirmishPlaySession and closes
 * any open confirmation frame found by name. The buttons restore normal time scale, then either
 * replay the same report from its digest or return home. Close destroys the enclosing UIProxy
 * object when there is one, otherwise this object.
 */
using UnityEngine;
using ME.Entity;

namespace ME.UI
{
    public class SkirmishPlayResultUI : Frame
    {
        private SkirmishPlaySession _ss;

        protected override void Start()
        {
            base.Start();

            _ss = GameStory.GetSession<SkirmishPlaySession>();
            if (_ss != null)
            {
                SetSkirmishPlayInfo(_ss);
            }
            IFrame frame = UIManager.Find("二级确认界面");
            if (frame != null)
            {
                TwoConfirmUI tcu = frame.gameObject.GetComponent<TwoConfirmUI>();
                if (tcu != null)
                {
                    tcu.Close();
                }
            }
        }

        private void SetSkirmishPlayInfo(SkirmishPlaySession session)
        {

        }

        public void OnReplayButton()
        {
            Close();
            GameTime.SetTimeScale(1);
            // _ss is set only in Start when a session exists; replay rebuilds a reader from its
            // report's digest.
            GameStory.StartSkirmishPlay(Entity.SkirmishReport.CreateReader(_ss.report.GetDigest()));
        }

        public void OnQuitButton()
        {
            Close();
            GameTime.SetTimeScale(1);
            GameStory.StartHome();
        }

        public override void Close()
        {
            base.Close();
            UIProxy uip = this.gameObject.GetComponentInParent<UIProxy>();
            if (uip != null)
            {
                Object.DestroyImmediate(uip.gameObject);
            }
            else
            {
                Object.DestroyImmediate(this.gameObject);
            }
        }
    }
}
