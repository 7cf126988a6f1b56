/*
 * Settlement panel shown after an EVP fight. It takes the current EVP from PlayerManager on start
 * and on each refresh. It splits the boss damage into the other players' share and the local
 * player's share, then shows the portrait and the player's own percentage. A coroutine slides the
 * trailing HP bar down, zooms in the info panel and shakes the panel. Close hides it and returns
 * home.
 */
using System.Collections;
using ME.Entity;
using ME.Localization;
using UnityEngine;
using UnityEngine.UI;

namespace ME.UI
{
    public class EVPSettlementUI : MonoBehaviour
    {
        public Text titleText;
        public Image bossPortraitImage;
        public Slider bossOriginalHPSlider;
        public Slider bossHPSlider;
        public Text bossHPText;
        public Text nameText;
        public Text percentText;
        public GameObject infoGo;

        // Unity
        private void Start()
        {
            PlayerManager.EVPRefreshEvent += OnEVPInfoRefresh;
            OnEVPInfoRefresh();
        }

        private void OnDestroy()
        {
            PlayerManager.EVPRefreshEvent -= OnEVPInfoRefresh;
        }

        private void OnEVPInfoRefresh()
        {
            SetInfo(PlayerManager.GetCurrentEVPInfo());
        }

        public void SetInfo(pelvavio.battle.BasicEVPInfo info)
        {
            if (info == null)
            {
                return;
            }

            // Fractions of boss HP. original is the damage from everyone except the local player,
            // current is everyone's damage, and self is the local player's alone.
            float originalProgress = 0f;
            float currentProgress = 0f;
            float selfProgress = 0f;
            for (int i = 0, imax = info.players.Count; i < imax; i++)
            {
                if (info.players[i].id != PlayerManager.mainPlayer.guid)
                {
                    // Multiplying by 0.0001 turns hundredths of a percent into fractions. Others
                    // at 3000 and 2000 with self at 1500 give original 0.5, current 0.65 and self
                    // 0.15.
                    originalProgress += 0.0001f * info.players[i].percent;
                }
                else
                {
                    selfProgress = 0.0001f * info.players[i].percent;
                }
                currentProgress += 0.0001f * info.players[i].percent;
            }
            // The sliders show remaining HP, so in that example they start at 0.5 and 0.35.
            bossOriginalHPSlider.value = 1f - originalProgress;
            bossHPSlider.value = 1f - currentProgress;
            // This label shows the local player's share (15% in the example), not the remaining
            // HP.
            bossHPText.text = (100f * selfProgress) + "%";

            EVPMissionData evpMissionData = GameData.LoadEVPMissionData(info.EVP_type);
            if (evpMissionData == null)
            {
                return;
            }
            SoldierData bossData = GameData.LoadSoldierData(evpMissionData.bossID);
            if (bossData != null)
            {
                bossPortraitImage.sprite = AtlasFinder.LoadSprite(bossData.icon);
            }
            nameText.text = PlayerManager.mainPlayer.name;
            percentText.text = (100f * selfProgress) + "%";

            // A refresh restarts the animation instead of running a second one alongside it.
            StopAllCoroutines();
            StartCoroutine(_PlayAnimation(originalProgress, currentProgress));
        }

        #region Animation
        /// <summary>
        /// Runs three phases in order. The trailing bar slides to the current HP over 0.5 s. infoGo
        /// shrinks from 10x to normal size over 0.5 s. The panel then jitters by up to one unit for
        /// 0.3 s. Each phase snaps to its final value, because the last lerp stops short of 1.
        /// </summary>
        private IEnumerator _PlayAnimation(float originalProgress, float currentProgress)
        {
            bossOriginalHPSlider.value = 1f - originalProgress;
            bossHPSlider.value = 1f - currentProgress;
            float duration = 0.5f;
            float elapsedTime = 0f;
            while (elapsedTime < duration)
            {
                bossOriginalHPSlider.value = Mathf.Lerp(1f - originalProgress, 1f - currentProgress, elapsedTime / duration);
                // Yielding any value waits one frame.
                yield return 1;
                elapsedTime += Time.deltaTime;
            }
            bossOriginalHPSlider.value = 1f - currentProgress;

            infoGo.SetActive(true);
            infoGo.transform.localScale = Vector3.one * 10f;
            elapsedTime = 0f;
            while (elapsedTime < duration)
            {
                infoGo.transform.localScale = Vector3.one * Mathf.Lerp(10f, 1f, elapsedTime / duration);
                yield return 1;
                elapsedTime += Time.deltaTime;
            }
            infoGo.transform.localScale = Vector3.one;

            // Shake
            duration = 0.3f;
            elapsedTime = 0f;
            // The start position is saved so the jitter can be undone exactly.
            var originalPosition = transform.localPosition;
            while (elapsedTime < duration)
            {
                transform.localPosition = originalPosition + new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0f);
                yield return 1;
                elapsedTime += Time.deltaTime;
            }
            transform.localPosition = originalPosition;
        }
        #endregion

        public void Close()
        {
            gameObject.SetActive(false);
            GameStory.StartHome();
        }
    }
}
