/*
 * Presents an atlas of bosses and ordinary monsters in one shared list. Start creates one item per
 * boss and per monster under the same parent. The tab toggles show only one set at a time and
 * auto-select its first item. Selecting an item highlights it, fills in the name, experience bar
 * and skill icons, and replaces the 3D actor preview. The detail button opens the boss or monster
 * info panel and fills it with the current selection once that panel exists.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;

using pelvavio.game;
using ME;
using ME.UI;
using ME.Entity;
using ME.Scene;
using ME.Media.Actor;
using ME.Media.Fx;
using pelvavio;


namespace ME.UI
{
    public class MonsterAtlasUI : Frame
    {
        public List<Toggle> toggles;

        public Text titleText;

        //! @右侧
        //! @Boss展示
        public DevelopBossItem monsterItem;
        public Transform monsterParent;
        public Text nameText;
        public Slider expSlider;
        public GameObject bossGo;
        public Image[] skillImage;
        public Transform actorParent;
        public DragProxy dragProxy;
        public GameObject actorEffectGo;
        

        /// <summary>
        /// The tab handled last, so repeated on-events for the same tab do nothing.
        /// </summary>
        private Toggle _toggle;
        /// <summary>
        /// The single preview actor, replaced on every selection.
        /// </summary>
        private ActorProxy _actorProxy;
        /// <summary>
        /// The highlighted item; null until the first selection.
        /// </summary>
        private DevelopBossItem _monsterSelect;
        private List<DevelopBossItem> _bossItems;
        private List<DevelopBossItem> _jokerItems;
        /// <summary>
        /// Replays the level-up animation. Turning the effect object off and on restarts whatever
        /// it plays on enable.
        /// </summary>
        public void OnClickProxy()
        {
            if (_actorProxy != null)
            {
                _actorProxy.CrossFade(AnimationHelper.Levelup(Profession.enmProfession_None), null);
                actorEffectGo.SetActive(false);
                actorEffectGo.SetActive(true);
            }
        }

        protected override void Start()
        {
            base.Start();

            InstanceAllBossItem();
            InstanceAllJokerItem();
            // Invoking the listeners directly runs the first tab's setup without a click. The item
            // lists must exist first, so they are built above.
            toggles[0].onValueChanged.Invoke(true);
        }

        private void InstanceAllBossItem()
        {
            _bossItems = new List<DevelopBossItem>();
            for (int i = 0, imax = GameData.GetBossCount(); i < imax; ++i)
            {
                _bossItems.Add(_InstanceItem(GameData.GetBossAt(i).id));
            }
        }

        private void InstanceAllJokerItem()
        {
            _jokerItems = new List<DevelopBossItem>();
            for (int i = 0, imax = GameData.GetMonsterCount(); i < imax; ++i)
            {
                _jokerItems.Add(_InstanceItem(GameData.GetMonsterAt(i).id));
            }
        }

        private DevelopBossItem _InstanceItem(int id)
        {
            DevelopBossItem item = Instantiate(monsterItem);
            item.transform.localScale = Vector3.one;
            // Passing false keeps the template's local layout under the new parent.
            item.transform.SetParent(monsterParent, false);
            item.gameObject.SetActive(true);

            item.SetBossInfo(id);
            // Every item reports its clicks to ClickItem, the single selection path.
            item.clickHandle += ClickItem;

            return item;
        }

        private void ClickItem(object ob, System.EventArgs ar)
        {
            DevelopBossItem item = ob as DevelopBossItem;
            if (item == null)
            { return; }

            // Clicking the current selection again does nothing, so the actor is not rebuilt.
            if (item == _monsterSelect)
            { return; }

            if (_monsterSelect != null)
            { _monsterSelect.SetSelectGoActive(false); }
            _monsterSelect = item;
            _monsterSelect.SetSelectGoActive(true);
            SetMonsterInfo(_monsterSelect.bossId);
            // Monsters the player has no record of preview at level 0.
            SetMonsterActor(_monsterSelect.bossId, _monsterSelect.boss == null ? 0 : _monsterSelect.boss.level);
        }

        private void SetMonsterInfo(int id)
        {
            nameText.text = Strings.GetSoldierVars(id, "text");
            // Reset first so that a monster the player lacks shows an empty bar.
            expSlider.value = 0;

            SoldierData soldierData = GameData.LoadSoldierData(id);
            //! 经验条
            PlayerBoss pboss = PlayerManager.mainPlayer.roster.GetBoss(id);
            if (soldierData != null && pboss != null)
            {
                SoldierLevelData data = soldierData.GetLevelData(pboss.level);
                if (data != null && data.exp != 0)
                {
                    // Shows progress within the level: exp 30 out of 120 gives 0.25. A zero
                    // requirement leaves the bar empty.
                    expSlider.value = (float)(pboss.exp) / (float)(data.exp);
                }
            }

            //! @技能信息
            int index = 0;
            SkillData skillData = null;
            if (soldierData != null && soldierData.spells != null)
            {
                for (int i = 0, imax = soldierData.spells.Length; i < imax; ++i)
                {
                    skillData = GameData.LoadSkillData(soldierData.spells[i]);
                    if (skillData == null)
                    { continue; }

                    // Skills flagged Hidden get no icon.
                    if ((skillData.mode & ESkillMode.Hidden) != 0)
                    { continue; }

                    // Icons left over from an earlier selection with more skills are switched off
                    // after the loop.
                    if (index < skillImage.Length)
                    {
                        // Only the first skillImage.Length visible skills get icons; any beyond
                        // that are dropped.
                        skillImage[index].gameObject.SetActive(true);
                        skillImage[index].sprite = UIUtils.GetSkillModeSprite(skillData.showMode);
                        ++index;
                    }
                }
            }
            for (int i = index; i < skillImage.Length; ++i)
            {
                skillImage[i].gameObject.SetActive(false);
            }
        }

        //! @Boss层人物，特效，动作
        private void SetMonsterActor(int id, int level)
        {
            // The previous actor is removed first, even if the new one then fails to load, which
            // leaves the preview empty.
            DestroyActorProxy();

            SoldierData soldierData = GameData.LoadSoldierData(id);
            if (soldierData == null)
            { return; }

            ActorData data = soldierData.GetActorData(level);
            if (data == null)
            { return; }

            _actorProxy = ActorProxyUtils.Create(data);
            if (_actorProxy == null)
            { return; }

            // Copying the parent's layer puts the actor on the same layer as actorParent.
            _actorProxy.gameObject.layer = actorParent.gameObject.layer;
            Transform trans = _actorProxy.transform;
            trans.parent = actorParent;
            // Fixed values fit the actor into the UI: 200 times in x and y, at offset (0, -62,
            // -2).
            trans.localScale = new Vector3(200, 200, 1);
            trans.localPosition = new Vector3(0, -62, -2);

            _actorProxy.localPosition = data.positionOffset;
            _actorProxy.localRotation = Quaternion.Euler(0, 154, 0);
            // A scale2d of 0 is treated as 1.
            _actorProxy.scale = data.scale2d != 0 ? data.scale2d : 1f;

            _actorProxy.enabled = true;
            _actorProxy.CrossFade("ready", null);
            // Swaps the entity shader for the no-fog variant before applying.
            _actorProxy.AddFilter(new ShaderReplacement(ShaderProg.Entity, ShaderProg.EntityNoFog));
            _actorProxy.ApplyFilter();
        }

        private void DestroyActorProxy()
        {
            if (_actorProxy != null)
            {
                MonoBehaviour.DestroyImmediate(_actorProxy.gameObject);
                _actorProxy = null;
            }
        }

        public void OnToggleValueChange(Toggle toggle)
        {
            // Unchecking also fires onValueChanged, so only the toggle that turns on does any
            // work.
            if (!toggle.isOn)
                return;

            if (_toggle == toggle)
                return;

            _toggle = toggle;

            int index = toggles.IndexOf(_toggle);
            // Index 0 shows bosses and 1 shows monsters; any other index changes nothing.
            switch (index)
            {
                case 0://! Boss
                    titleText.text = Localization.StringProvider.LoadString("ui", "养成Boss界面", "@魔卫抬头");
                    //! @Boss
                    SetBossItemState(true);
                    SetJokerItemState(false);
                    bossGo.SetActive(true);
                    if (_bossItems.Count > 0)
                    { _bossItems[0].ClickItem();}
                    break;
                case 1://! Joker
                    titleText.text = Localization.StringProvider.LoadString("ui", "养成Boss界面", "@小怪抬头");
                    //! @Joker
                    SetBossItemState(false);
                    SetJokerItemState(true);
                    bossGo.SetActive(false);
                    if (_jokerItems.Count > 0)
                    { _jokerItems[0].ClickItem();}
                    break;
            }
        }

        private void SetBossItemState(bool isShow)
        {
            for (int i = 0, imax = _bossItems.Count; i < imax; ++i)
            {
                _bossItems[i].gameObject.SetActive(isShow);
            }
        }

        private void SetJokerItemState(bool isShow)
        {
            for (int i = 0, imax = _jokerItems.Count; i < imax; ++i)
            {
                _jokerItems[i].gameObject.SetActive(isShow);
            }
        }

        public void OnBossDetailClick()
        {
            // Which panel opens depends on the first tab, not on the selected item.
            if (toggles[0].isOn)
            {
                UIProxy proxy = UIManager.LoadProxy("信息Boss界面");
                //! @proxy时间
                if (proxy.isInstanced)
                {
                    SetMonsterDetailInfo(proxy, System.EventArgs.Empty);
                }
                else
                {
                    proxy.AssetInstanced += SetMonsterDetailInfo;
                }
            }
            else
            {
                UIProxy proxy = UIManager.LoadProxy("信息小怪界面");
                if (proxy.isInstanced)
                {
                    SetMonsterDetailInfo(proxy, System.EventArgs.Empty);
                }
                else
                {
                    proxy.AssetInstanced += SetMonsterDetailInfo;
                }
            }
        }

        private void SetMonsterDetailInfo(object ob, System.EventArgs ar)
        {
            UIProxy proxy = ob as UIProxy;
            if (proxy == null)
            { return; }

            // Only the info component found in the loaded panel is filled, using whatever item is
            // selected when this runs.
            BossInformationUI bossUI = proxy.gameObject.GetComponentInChildren<BossInformationUI>();
            if (bossUI != null)
            { bossUI.SetBossInfo(_monsterSelect.bossId); }

            JokerInformationUI jokerUI = proxy.gameObject.GetComponentInChildren<JokerInformationUI>();
            if (jokerUI != null)
            { jokerUI.SetBossInfo(_monsterSelect.bossId); }
        }
    }

}
