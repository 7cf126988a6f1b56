/*
 * Shows one participant row of the EVP battle HUD: initiator mark, profession icon, name and
 * damage percent. For the local player's row it also polls once a second for the show-head boss
 * while the scene is in Run, then shows how much HitPointProgress the boss has lost since that
 * moment and, when it dies, the whole progress it had then. OnDestroy detaches both subscriptions.
 */
using System;
using System.Collections;

using UnityEngine;
using UnityEngine.UI;

using pelvavio.battle;
using ME.Utils;
using ME.Entity;
using ME.Scene;

namespace ME.UI
{
    public class EVPBattleUIParticipant : MonoBehaviour
    {
        public GameObject initiatorGo;
        public Image professionImage;
        public Text nameText;
        public Text percentText;

        private PlanetSoldier _boss;
        private RefProperties.FloatRef _bossHp;
        private float _bossOriginalHpProgress;

        void OnDestroy()
        {
            if (_bossHp != null) _bossHp.ValueChanged -= OnBossHpChange;
            if (_boss != null)
            {
                _boss.Unregister0("Die", OnBossDie);
            }
        }

        /// <summary>
        /// Other players' icons are hidden when their profession value is 0 or less. The percent
        /// arrives in hundredths, so 1234 shows as "12.34%".
        /// </summary>
        public void SetInfo(EVPPlayerInfo info, bool isInitiator)
        {
            initiatorGo.SetActive(isInitiator);
            bool isMe = info.id == PlayerManager.mainPlayer.guid;
            if (isMe)
            {
                professionImage.gameObject.SetActive(true);
                professionImage.sprite = UIUtils.GetProfessionSprite( PlayerManager.mainPlayer.professionType );

                StartCoroutine(_GetBoss());
            }
            else
            {
                professionImage.gameObject.SetActive(info.profession > 0);
                professionImage.sprite = UIUtils.GetProfessionSprite( (pelvavio.Profession)info.profession );
            }
            nameText.text = info.name;
            percentText.text = info.percent / 100.0f + "%";
        }

        /// <summary>
        /// Polls until the boss is found. Die is unregistered before registering so a second
        /// SetInfo does not add it twice, and the loop still yields once more after finding.
        /// </summary>
        IEnumerator _GetBoss()
        {
            var wfs = new WaitForSeconds(1.0f);
            bool isFound = false;
            while (!isFound)
            {
                var scene = GameStory.GetScene();
                if (scene != null && scene.state == EBattleState.Run)
                {
                    _boss = scene.FindSoldierByShowHead(true);
                    if (_boss != null)
                    {
                        _bossHp = _boss.properties.GetFloatRef("HitPointProgress");
                        _bossOriginalHpProgress = _bossHp.value;
                        _bossHp.ValueChanged += OnBossHpChange;
                        _boss.Unregister0("Die", OnBossDie);
                        _boss.Register0("Die", OnBossDie, true);
                        isFound = true;
                    }
                }
                
                yield return wfs;
            }
        }

        private void OnBossHpChange(object sender, EventArgs e)
        {
            // E.g. a starting progress of 0.8 and a current 0.65 show "15.00%".
            percentText.text = string.Format("{0:N2}%", (_bossOriginalHpProgress - _bossHp.value) * 100);
        }

        private void OnBossDie()
        {
            // Shows the whole starting progress as damage, e.g. 0.8 gives "80.00%".
            percentText.text = string.Format("{0:N2}%", _bossOriginalHpProgress * 100);
        }
    }
}
