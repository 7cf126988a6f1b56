/*
 * Starts the next skirmish step as soon as the matching screen wakes, then closes it one second
 * later. When no SkirmishSession exists, it closes at once and starts home instead. Close also
 * destroys the hosting UIProxy object, or this object when there is none.
 */
using UnityEngine;
using System.Collections;
using ME.Entity;

namespace ME.UI
{
    using Localization = ME.Localization;

    /// <summary>
    /// 匹配UI
    /// </summary>
    public class BattleMatchingUI : Frame
    {
        protected override void Awake()
        {
            base.Awake();
            StartCoroutine(StartSkirmish());
        }

        IEnumerator StartSkirmish()
        {
            var session = GameStory.GetSession<SkirmishSession>();
            if (session != null)
            {
                session.Next();
                yield return new WaitForSeconds(1f);
                this.Close();
            }
            else
            {
                this.Close();
                GameStory.StartHome();
            }
        }

        public override void Close()
        {
            base.Close();
            // Searches this object and its parents, so the whole loaded proxy is removed along
            // with this frame.
            UIProxy proxy = this.gameObject.GetComponentInParent<UIProxy>();
            if(proxy != null){
                Object.DestroyImmediate(proxy.gameObject);
            }else{
                Object.DestroyImmediate(this.gameObject);
            }
        }
    }
}
