/*
 * Shows one queued hero in the battle roster and tracks it through the fight. SetSoldier looks the
 * hero up in the main player's roster by slot id, fills icon and level, and subscribes to the
 * controller's spawn and revive-count events and the scene's SoldierDie event. Once the matching
 * soldier spawns, its current and max HP FloatRefs drive the slider and low-HP prompt, and its
 * death unsubscribes them. The toggle and the low-HP click spend the controller's shared
 * reviveCount, which the handlers read to decide whether prompts still appear.
 */
using UnityEngine;
using UnityEngine.UI;
using ME.Entity;
using ME.Scene;
using static ME.Utils.RefProperties;

namespace ME.UI
{
    public class BattleUISoldierItem : MonoBehaviour
    {
        public UnityEngine.UI.Image qualityImage;
        public UnityEngine.UI.Image iconImage;
        public UnityEngine.UI.Image levelBackgroundImage;
        public UnityEngine.UI.Text levelText;
        public UnityEngine.UI.Image costBackgroundImage;
        public UnityEngine.UI.Image costResourceImage;
        public UnityEngine.UI.Text costText;

        public UnityEngine.UI.Toggle toggle;

        public GameObject lowHPGo;
        public UnityEngine.UI.Slider hpSlider;

        //以下ID都是PlayerQueueSlot.id，通过这个ID去找PlayerMonster
        //之后通过BattleController.reviveCount来显示ReHP

        private PlayerQueueSlot _slot;

        private BattleController _battleController;
        private PlanetScene _scene;
        private PlanetSoldier _soldier;
        private FloatRef _hp;
        private FloatRef _hpMax;
        /// <summary>
        /// The first toggle-on is free; each later one costs a revive. It also gates the revive
        /// check in OnSpawn.
        /// </summary>
        private bool _firstTime = true;

        //为了适应瓷砖图集，做临时修改
        private bool isArtVersion = true;

        void OnDestroy()
        {
            if (_battleController != null)
            {
                _battleController.soldierSpawnHandler -= OnSpawn;
                _battleController.reviveCountHandler -= OnRecive;
            }
            if (_scene != null)
            {
                _scene.UnregisterEvt("SoldierDie", OnSoldierDie);
            }
        }

        public void SetSoldier(PlayerQueueSlot slot)
        {
            if (slot == null)
            {
                gameObject.SetActive(false);
                return;
            }
            _slot = slot;

            // A slot whose id has no roster monster hides the whole item.
            PlayerMonster pm = PlayerManager.mainPlayer.roster.GetMonster(slot.id);

            if (pm == null)
            {
                gameObject.SetActive(false);
                return;
            }

            iconImage.sprite = AtlasFinder.LoadSprite(pm.data.icon);

            if (pm != null)
            {
                iconImage.color = Color.white;
                qualityImage.color = Color.white;

                levelBackgroundImage.gameObject.SetActive(true);
                levelText.text = UIUtils.FormatLevel(pm.level + 1);
            }
            else
            {
                iconImage.color = Color.cyan;
                qualityImage.color = Color.cyan;

                levelBackgroundImage.gameObject.SetActive(false);
                levelText.text = string.Empty;

                costBackgroundImage.gameObject.SetActive(false);
                costResourceImage.gameObject.SetActive(false);
                costText.text = string.Empty;
            }

            // These subscriptions are removed again in OnDestroy.
            _battleController = GameStory.GetController<BattleController>();
            if (_battleController != null)
            {
                _battleController.soldierSpawnHandler += OnSpawn;
                _battleController.reviveCountHandler += OnRecive;
            }

            _scene = GameStory.GetScene();
            if (_scene != null)
            {
                _scene.RegisterEvt("SoldierDie", OnSoldierDie);
            }
            lowHPGo.SetActive(false);
            if (hpSlider != null)
            {
                hpSlider.gameObject.SetActive(false);
            }
                
        }

        /// <summary>
        /// Only the switch to on counts. With reviveCount 2, turning the toggle on twice leaves 1,
        /// because the first time is free.
        /// </summary>
        public void ToggleValueChange()
        {
            if (_battleController == null)
            {
                return;
            }

            if (toggle.isOn == false)
            {
                return;
            }

            if (_firstTime == true)
            {
                _firstTime = false;
            }
            else
            {
                _battleController.reviveCount--;
            }
        }

        /// <summary>
        /// On any spawn, a toggle that is on is switched off and locked. If it is off, it is locked
        /// once revives are used up after the first toggle. The HP binding happens only when the
        /// spawned id matches this slot.
        /// </summary>
        private void OnSpawn(PlanetSoldier ps)
        {
            if (ps == null)
            {
                return;
            }

            if (toggle.isOn == true)
            {
                toggle.isOn = false;
                toggle.interactable = false;
                iconImage.color = (isArtVersion == true) ? Color.white : Color.cyan;
            }
            else if (!_firstTime && _battleController.reviveCount <= 0)
            {
                toggle.interactable = false;
                iconImage.color = (isArtVersion == true) ? Color.white : Color.cyan;
            }

            //如果出生的是当前英雄

            if (ps.id == this._slot.id)
            {
                _soldier = ps;
                _hp = _soldier.properties.GetFloatRef("@@当前生命总值");
                _hpMax = _soldier.properties.GetFloatRef("@@当前生命上限");
                if (_hp != null)
                {
                    _hp.ValueChanged += OnHpChange;
                }
                if (_hpMax != null)
                {
                    _hpMax.ValueChanged += OnHpChange;
                }
                lowHPGo.SetActive(false);
                if (hpSlider != null)
                {
                    hpSlider.gameObject.SetActive(true);
                }
            }
        }

        //征召勾选的选项还剩0个触发
        private void OnRecive()
        {
            // With no revives left, the low-HP prompt is hidden.
            if (_battleController.reviveCount <= 0)
            {
                lowHPGo.SetActive(false);
            }
        }

        //如果上阵英雄改变血量触发
        //当低血量为true时准备触发低血量界面
        private void OnHpChange(object sender, System.EventArgs e)
        {
            if (hpSlider != null)
            {
                // The ratio is guarded against a zero maximum. The slider keeps updating even
                // after revives run out; only the prompt is skipped then.
                hpSlider.value = (_hpMax.value == 0) ? 0 : (_hp.value / _hpMax.value);
            }

            if (_battleController.reviveCount <= 0)
            {
                return;
            }

            float rate = (_hpMax.value == 0) ? 0 : (_hp.value / _hpMax.value);
            // With hp 80 of max 100, the rate is 0.8, which is below 0.9, so the prompt shows.
            bool isFall = rate < ((isArtVersion == true) ? 0.9f : 0.5f);
            lowHPGo.SetActive(isFall);
        }

        //如果上阵的英雄死亡触发
        private void OnSoldierDie(object obj1, object obj2)
        {
            PlanetSoldier ps = obj2 as PlanetSoldier;

            if (ps == null)
            {
                return;
            }

            // Only deaths of soldiers with forceId 0 are considered, and then only this slot's own
            // soldier.
            if (ps.forceId != 0)
            {
                return;
            }

            //应该是已出生的战斗英雄死亡触发

            if (ps == _soldier)
            {
                if (_hp != null)
                {
                    _hp.ValueChanged -= OnHpChange;
                }
                if (_hpMax != null)
                {
                    _hpMax.ValueChanged -= OnHpChange;
                }
                _soldier = null;
                if (hpSlider != null)
                {
                    hpSlider.gameObject.SetActive(false);
                }

                // With isArtVersion true this always hides the prompt on death.
                lowHPGo.SetActive(!isArtVersion && _battleController.reviveCount > 0);
                iconImage.color = Color.cyan;
            }
        }

        //如果低血量的随机选项被点击触发
        public void OnLowHpClick()
        {
            //英雄已上阵
            if (_soldier != null && _hpMax != null)
            {
                // The art version adds artAddHitpoint to current HP; otherwise HP is restored to
                // the maximum. Both branches spend one revive.
                _soldier.SetHitPoint_Internal((isArtVersion == true) ? (_hp.value + _battleController.artAddHitpoint) : _hpMax.value);

                _battleController.reviveCount -= 1;
            }

            //应该属于lowHP为true但英雄未出战（未死亡）的情况
            else
            {
                _battleController.reviveCount -= 1;
            }
        }
    }
}
