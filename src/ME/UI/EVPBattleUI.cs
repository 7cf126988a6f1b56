/*
 * Drives the battle HUD for an EVP encounter: the own soldier's HP and MP bars, skill slots, SP
 * skill, buff icons, the boss panel, participant rows, the countdown and the exit flow. OnEnable
 * subscribes to the scene events MainSoldierChanged, Tick and StateChanged and to
 * PlayerManager.EVPRefreshEvent, and OnDisable removes them together with the soldier,
 * property-ref and boss subscriptions made later. A main-soldier change caches the soldier's
 * property refs, wires them to the sliders and starts GetBoss, which polls once a second for a
 * living boss whose HP and spell refs then feed the boss panel. The Ready state arms the countdown
 * from the scene's time task, and each Tick redraws the clock and fires warnings at fixed
 * remaining seconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using pelvavio;
using pelvavio.battle;
using ME.Utils;
using ME.Entity;
using ME.Scene;

namespace ME.UI
{
    /// <summary>
    /// Needs its inspector references assigned, and _UpdateBossDirection also needs a CanvasScaler
    /// on a parent object.
    /// </summary>
    public class EVPBattleUI : MonoBehaviour
    {
        #region 脚本工具生成的代码
        public Image portraitImage;
        public Text levelText;

        public SliderChanger hpSlider;
        public SliderChanger mpSlider;
        public Image mpFill;
        public Text leftTimeText;

        public GameObject startButtonGo;

        public GameObject skillGo;
        /// <summary>
        /// Not serialized: OnEnable fills it from skillGo's children, and slot i is later given
        /// spell i of the main soldier's shapes.
        /// </summary>
        [NonSerializedAttribute]
        public BattleUISkillItem[] skillItems;
        public BattleUISPSkillItem spSkillItem;

        public UITweener[] tweeners;
        public UITweener[] prepareTweeners;
        public UITweener[] startBattleTweeners;

        public BattleBuffTemplate buffTemplate;
        public RectTransform buffParent;

        public GameObject bossGo;
        public Image bossPortraitImage;
        public Text bossLevelText;
        public Slider bossHpSlider;
        public Slider bossSpellSlider;
        public Image bossDirectionImage;

        /// <summary>
        /// Row i shows info.players[i]; players past the array length get no row.
        /// </summary>
        public EVPBattleUIParticipant[] participants;

        public GameObject hintGo;
        public Text hintText;


        public GameObject timeWarningGo;
        public TweenScale timeWarningTween;
        public BeautifulNumber timeWarningNum;
        public AudioClip timeWarningAudio_1;
        public AudioClip timeWarningAudio_2;
        public AudioClip timeWarningAudio_3;

        public UITweener tweener; //右侧tween
        #endregion

        private ME.Scene.PlanetScene _scene;
        private ME.Entity.InsaneController _insaneController;
        private ME.Entity.PlanetPlayer _ownPlanetPlayer;
        private ME.Entity.PlanetSoldier _ownPlanetSoldier;

        /// <summary>
        /// Property refs of the current main soldier, assigned in OnOwnPlanetSoldierChange and
        /// detached in OnDisable.
        /// </summary>
        private ME.Utils.RefProperties.FloatRef _hp;
        private ME.Utils.RefProperties.FloatRef _hpMax;
        private ME.Utils.RefProperties.FloatRef _mp;
        private ME.Utils.RefProperties.FloatRef _mpMax;
        private ME.Utils.RefProperties.FloatRef _sp;

        /// <summary>
        /// Refs of the boss currently shown; GetBoss detaches them before searching again.
        /// </summary>
        private ME.Utils.RefProperties.FloatRef _bossHp;
        private ME.Utils.RefProperties.FloatRef _bossSpell;

        /// <summary>
        /// Scene time, in seconds, at which the countdown reaches zero; while it is 0 or less
        /// OnBattleTick shows no countdown.
        /// </summary>
        private int _battleTotalTime = 0;
        private List<BattleBuffTemplate> _buffs;

        /// <summary>
        /// Remaining-second values that open the warning popup and play a sound; a tick matches
        /// only on an exact value.
        /// </summary>
        private List<int> _timeWarningPoints = new List<int>() { 1, 2, 3, 10, 20, 30 };

        /// <summary>
        /// Used for leftTimeText once 30 or fewer seconds remain.
        /// </summary>
        private Color leftTimeRedColor = new Color32(255, 40, 10, 255);

        void OnEnable()
        {
            _scene = GameStory.GetScene();
            _scene.RegisterEvt("MainSoldierChanged", OnOwnPlanetSoldierChange);
            _scene.RegisterEvt("Tick", OnBattleTick);
            _scene.RegisterEvt("StateChanged", OnSceneStateChange);

            PlayerManager.EVPRefreshEvent += OnEVPInfoRefresh;

            _insaneController = GameStory.GetController<ME.Entity.InsaneController>();
            // The true argument includes inactive children, so hidden slots are collected too.
            skillItems = skillGo.GetComponentsInChildren<BattleUISkillItem>(true);

            portraitImage.sprite = AtlasFinder.LoadSprite( ME.Entity.PlayerManager.mainSoldier.GetPortraitIcon() );

            pelvavio.Profession pro = ME.Entity.PlayerManager.mainPlayer.professionType;
            // Picks the MP fill color per profession; any profession not listed keeps the Image's
            // current color.
            switch (pro)
            {
                case pelvavio.Profession.enmProfession_Warrior:
                    mpFill.color = new Color32(239, 61, 1, 255);
                    break;
                case pelvavio.Profession.enmProfession_Mage:
                    mpFill.color = new Color32(41, 184, 255, 255);
                    break;
                case pelvavio.Profession.enmProfession_Thieves:
                    mpFill.color = new Color32(240, 195, 50, 255);
                    break;
            }

            // If the switch is already on the planet, the right panel plays in at once; otherwise
            // it waits for OnNebulaeStateChange. With no switch the panel is not played here.
            if (ME.Entity.Controller.nebulaeSwitch != null)
            {
                if (ME.Entity.Controller.nebulaeSwitch.state == ME.Entity.SwitchBase.EState.OnPlanet)
                {
                    tweener.PlayForward();
                }
                else
                {
                    ME.Entity.Controller.nebulaeSwitch.StateChangeHandler += OnNebulaeStateChange;
                }
            }
            
            // Fills the panel from the current EVP info without waiting for the refresh event.
            OnEVPInfoRefresh();
        }

        void OnDisable()
        {
            if (_scene != null)
            {
                _scene.UnregisterEvt("MainSoldierChanged", OnOwnPlanetSoldierChange);
                _scene.UnregisterEvt("Tick", OnBattleTick);
                _scene.UnregisterEvt("StateChanged", OnSceneStateChange);

                // Detaches the visibility handler from every LegendaryLeader soldier in the scene,
                // skipping null entries.
                List<PlanetSoldier> soldiers = _scene.FindSoldiersByCat(ESoldierCat.LegendaryLeader);
                for (int i = 0, length = soldiers.Count; i < length; i++)
                {
                    if (soldiers[i] == null) continue;
                    soldiers[i].Unregister1("VisibilityChanged", OnBossVisibilityChanged);
                }
            }

            PlayerManager.EVPRefreshEvent -= OnEVPInfoRefresh;

            if (_ownPlanetSoldier != null)
            {
                _ownPlanetSoldier.Unregister2("ShapeChanged", OnSoldierShapeChange);
                _ownPlanetSoldier.Unregister2("AddBuff", OnSoldierBuffAdd);
                _ownPlanetSoldier.Unregister2("RemoveBuff", OnSoldierBuffRemove);
            }

            if (_hp != null) _hp.ValueChanged -= OnHPChange;
            if (_hpMax != null) _hpMax.ValueChanged -= OnHPChange;
            if (_mp != null) _mp.ValueChanged -= OnMPChange;
            if (_mpMax != null) _mpMax.ValueChanged -= OnMPChange;
            // Removes the single subscription that OnSoldierShapeChange keeps on the current SP ref.
            if (_sp != null) _sp.ValueChanged -= spSkillItem.OnSPChange;

            if (_bossHp != null) _bossHp.ValueChanged -= OnBossHpChange;
            if (_bossSpell != null) _bossSpell.ValueChanged -= OnBossSpellChange;

            // Removing a handler that was never added leaves the delegate unchanged, so this runs
            // whichever branch OnEnable took.
            if (ME.Entity.Controller.nebulaeSwitch != null)
            {
                ME.Entity.Controller.nebulaeSwitch.StateChangeHandler -= OnNebulaeStateChange;
            }            
        }

        /// <summary>
        /// ToGalaxy plays the right panel out; ToPlanet plays it in only once progress reaches 0.7,
        /// so a transition reporting 0.5 leaves it hidden and 0.7 shows it. InGalaxy and other
        /// states change nothing.
        /// </summary>
        private void OnNebulaeStateChange(ME.Entity.SwitchBase.EState state, float progress)
        {
            switch (state)
            {
                case ME.Entity.SwitchBase.EState.ToGalaxy:
                    tweener.PlayReverse();
                    break;
                case ME.Entity.SwitchBase.EState.ToPlanet:
                    if (progress >= 0.7f)
                    {
                        tweener.PlayForward();
                    }
                    break;
                case ME.Entity.SwitchBase.EState.InGalaxy:                                            
                    break;                
            }
        }

        /// <summary>
        /// With null info it shows the preparation view for PlayerManager.curEVPMissionID (boss
        /// portrait and a hint with that mission's remaining time) and returns before touching
        /// participants or the boss slider. With info it fills participant rows, the boss portrait
        /// and HP progress, and picks the hint by scene state.
        /// </summary>
        private void SetInfo(BasicEVPInfo info)
        {            
            // Shows mainPlayer.level; OnOwnPlanetSoldierChange later writes mainSoldier.level into
            // the same text.
            levelText.text = UIUtils.FormatLevel( PlayerManager.mainPlayer.level );

            EVPMissionData data ;
            if (info == null)
            {
                data = GameData.LoadEVPMissionData(PlayerManager.curEVPMissionID);
                if (data != null)
                {
                    SoldierData sData = GameData.LoadSoldierData(data.bossID);
                    if (sData != null)
                    {
                        bossPortraitImage.sprite = AtlasFinder.LoadSprite(sData.icon);
                    }
                    hintText.text = string.Format(ME.Localization.StringProvider.LoadString("ui", "EVP战斗", "@准备界面提示"), UIUtils.GetWrapedTime(PlayerManager.GetEVPLeftTime(PlayerManager.curEVPMissionID)));
                }             
                return;
            }
            
            for (int i = 0, length = info.players.Count; i < length; i++)
            {                
                if(i >= participants.Length)continue;
                // The second argument marks the row whose player id equals info.id as the
                // initiator.
                participants[i].SetInfo(info.players[i], info.players[i].id == info.id);
            }
            
            data = GameData.LoadEVPMissionData(info.EVP_type);
            if (data != null)
            {
                SoldierData sData = GameData.LoadSoldierData(data.bossID);
                if (sData != null)
                {
                    bossPortraitImage.sprite = AtlasFinder.LoadSprite(sData.icon);
                }

                bossHpSlider.value = PlayerManager.curEVPBossHPProcess;                                
                // Ready and Run show the battle hint; any other state shows the preparation hint
                // filled with the remaining time for info.EVP_type.
                if (_scene.state == EBattleState.Ready || _scene.state == EBattleState.Run)
                {
                    hintText.text = ME.Localization.StringProvider.LoadString("ui", "EVP战斗", "@战斗界面提示");
                }
                else
                {
                    hintText.text = string.Format(ME.Localization.StringProvider.LoadString("ui", "EVP战斗", "@准备界面提示"), UIUtils.GetWrapedTime(PlayerManager.GetEVPLeftTime(info.EVP_type)));
                }
                
            }
        }

        /// <summary>
        /// Focuses the controller's current main soldier; does nothing if the controller or soldier
        /// is missing.
        /// </summary>
        public void FocusHero()
        {
            if (_insaneController != null)
            {
                PlanetSoldier soldier = _insaneController.GetMainSoldier();
                if (soldier != null)
                {
                    soldier.Focus(false);
                }
            }
        }

        /// <summary>
        /// Same as FocusHero, for the scene's active boss.
        /// </summary>
        public void FocusBoss()
        {
            if (_scene != null)
            {
                PlanetSoldier soldier = _scene.GetActiveBoss();
                if (soldier != null)
                {
                    soldier.Focus(false);
                }
            }
        }

        /// <summary>
        /// Starts a fresh boss search through GetBoss.
        /// </summary>
        public void UpdataBoss()
        {
            StartCoroutine(GetBoss());
        }

        /// <summary>
        /// Hides the boss panel and detaches the previous boss refs first, so the old boss no
        /// longer drives the sliders. Candidates are the LegendaryLeader soldiers plus show-head
        /// soldiers not already listed. The loop stops in Harvest after pointing the indicator at
        /// the Home soldier, stops with the panel hidden if there are no candidates, and otherwise
        /// waits a second and scans again until a living candidate is found.
        /// </summary>
        IEnumerator GetBoss()
        {
            bossGo.SetActive(false);
            if (_bossHp != null) _bossHp.ValueChanged -= OnBossHpChange;
            if (_bossSpell != null) _bossSpell.ValueChanged -= OnBossSpellChange;
   
            List<PlanetSoldier> boss = _scene.FindSoldiersByCat(ESoldierCat.LegendaryLeader);
            List<PlanetSoldier> showHeadBoss = _scene.FindSoldiersByShowHead(true);
            // IndexOf keeps a soldier that is both LegendaryLeader and show-head from being listed
            // twice.
            for (int i = 0, icount = showHeadBoss.Count; i < icount; i++)
            {
                int index = boss.IndexOf(showHeadBoss[i]);
                if(index < 0)
                {
                    boss.Add(showHeadBoss[i]);
                }
            }

            while (true)
            {
                if (_scene.state == EBattleState.Harvest)
                {
                    PlanetSoldier hom = _scene.FindSoldierByKind(ESoldierKind.Home);
                    if (hom != null)
                    {
                        _insaneController.SetPlanetIndicatorTarget(hom);
                    }
                    break;
                }
                else
                {
                    if (boss.Count == 0)
                    {
                        break;
                    }             

                    yield return new WaitForSeconds(1f);
                    
                    bool isfind = false;                    
                    // The scan does not stop at the first match: each living, non-deactivated
                    // candidate is wired in turn, so the refs, portrait and indicator end on the
                    // last one in list order.
                    for (int i = 0, length = boss.Count; i < length; i++)
                    {
                        if (boss[i] != null)
                        {
                            // Dead soldiers and those with the Deactived flag set are passed over.
                            if (!boss[i].isAlive || (boss[i].volatileState & EVolatileState.Deactived) != EVolatileState.None) continue;

                            boss[i].Register1("VisibilityChanged", OnBossVisibilityChanged);
                            OnBossVisibilityChanged(boss[i]);
                            var pro = boss[i].properties;
                            bossPortraitImage.sprite = AtlasFinder.LoadSprite(boss[i].data.icon);
                            bossLevelText.text = UIUtils.FormatLevel( boss[i].level );
                            _bossHp = pro.GetFloatRef("HitPointProgress");
                            _bossSpell = pro.GetFloatRef("SpellProgress");
                            _bossHp.ValueChanged += OnBossHpChange;
                            _bossSpell.ValueChanged += OnBossSpellChange;

                            // Pushes the current values so the sliders are right before any change
                            // event; the handlers ignore the null sender.
                            OnBossHpChange(null, EventArgs.Empty);
                            OnBossSpellChange(null, EventArgs.Empty);
                            
                            bossGo.SetActive(true);                           

                            _insaneController.SetPlanetIndicatorTarget(boss[i]);

                            isfind = true;
                        }
                    }

                    // With no live candidate the loop waits another second and scans the same list
                    // again.
                    if (isfind) break;
                }
            }
        }

        /// <summary>
        /// Both the current and maximum refs call this, so a change to either redraws the bar.
        /// </summary>
        private void OnHPChange(object sender, EventArgs e)
        {
            hpSlider.Change(_hp.value, _hpMax.value);
        }


        private void OnMPChange(object sender, EventArgs e)
        {
            mpSlider.Change(_mp.value, _mpMax.value);
        }

        /// <summary>
        /// HitPointProgress goes straight into the slider. At 0 or below, GetBoss restarts: the
        /// panel hides, this boss's refs are detached and the next living candidate is sought, e.g.
        /// a hit taking 0.12 to 0 moves the panel on.
        /// </summary>
        private void OnBossHpChange(object sender, EventArgs e)
        {            
            float prog = _bossHp.value;
            bossHpSlider.value = prog;

            if (prog <= 0)
            {
                StartCoroutine(GetBoss());
            }
        }

        /// <summary>
        /// The spell bar hides below 0.05, so 0.03 hides it and 0.05 shows it.
        /// </summary>
        private void OnBossSpellChange(object sender, EventArgs e)
        {
            float prog = _bossSpell.value;
            bossSpellSlider.value = prog;
            if (prog < 0.05)
            {
                bossSpellSlider.gameObject.SetActive(false);
            }
            else
            {
                bossSpellSlider.gameObject.SetActive(true);
            }
        }

        private void OnBossVisibilityChanged(object sender)
        {
        }

        /// <summary>
        /// Each frame, aims the arrow from the screen centre toward the boss's screen position and
        /// pins it to the screen edge. The corner angle atan2(halfHeight, halfWidth) splits
        /// directions into bottom, right, top and left sectors. The loop ends when the own soldier
        /// or the boss becomes null.
        /// </summary>
        IEnumerator _UpdateBossDirection(PlanetSoldier boss)
        {
           
            var rt = bossDirectionImage.rectTransform;
            float halfScreenWidth = 0.5f * Screen.width;
            float halfScreenHeight = 0.5f * Screen.height;
            var canvasScaler = GetComponentInParent<CanvasScaler>();
            // Converts screen pixels to canvas units from the scaler's reference height, e.g.
            // reference 720 on a 1080-pixel screen gives about 0.667.
            float scaleFactor = canvasScaler.referenceResolution.y / Screen.height; //缩放系数            
            float screenCornerAngle = Mathf.Atan2(halfScreenHeight, halfScreenWidth);
            // On 1920x1080 the half sizes are 960 and 540, so the corner is about 29.4 degrees.
            float screenCornerDegrees = screenCornerAngle / Mathf.PI * 180;
            while (true)
            {
                if (_ownPlanetSoldier == null) break;
                if (boss == null) break;                

                Vector3 bossPos = Vector3.zero;
                Vector3 bossNormal = Vector3.zero;
                _scene.represent.TranslatePositionQuickForce(boss.position2d, ref bossPos, ref bossNormal);
                
                Vector3 screenPos = _scene.planetCamera.theCamera.WorldToScreenPoint(bossPos);                
                
                float angle = Mathf.Atan2(screenPos.y - halfScreenHeight,screenPos.x - halfScreenWidth);
                float degrees = angle / Mathf.PI * 180;

                rt.localRotation = Quaternion.Euler(0,0,degrees + 90);

                // Bottom sector: y is fixed at -halfHeight and x follows from the angle, then the
                // arrow is moved inward by half its height.
                if (degrees > -180 + screenCornerDegrees && degrees <= -screenCornerDegrees)
                {                    
                    rt.anchoredPosition = new Vector2(-halfScreenHeight / Mathf.Tan(angle),-halfScreenHeight) * scaleFactor + new Vector2(rt.sizeDelta.y / Mathf.Tan(angle), rt.sizeDelta.y) * 0.5f;
                }
                else if (degrees > -screenCornerDegrees && degrees <= screenCornerDegrees)
                {                    
                    rt.anchoredPosition = new Vector2(halfScreenWidth,Mathf.Tan(angle) * halfScreenWidth) * scaleFactor - new Vector2(rt.sizeDelta.x, Mathf.Tan(angle) * rt.sizeDelta.x) * 0.5f;
                }
                else if (degrees > screenCornerDegrees && degrees <= 180 - screenCornerDegrees)
                {                    
                    rt.anchoredPosition = new Vector2(halfScreenHeight / Mathf.Tan(angle), halfScreenHeight) * scaleFactor - new Vector2(rt.sizeDelta.y / Mathf.Tan(angle), rt.sizeDelta.y) * 0.5f;                    
                }                
                else 
                {
                    rt.anchoredPosition = new Vector2(-halfScreenWidth, Mathf.Tan(angle) * -halfScreenWidth) * scaleFactor + new Vector2(rt.sizeDelta.x, Mathf.Tan(angle) * rt.sizeDelta.x) * 0.5f;                    
                }
               

                // Resumes on the next frame.
                yield return 1;
            }
        }

        /// <summary>
        /// Floors and clamps below at zero, e.g. 3.7 gives 3 and -0.5 gives 0.
        /// </summary>
        private int GetInt(float f)
        {
            return Mathf.Clamp(Mathf.FloorToInt(f),0,int.MaxValue);
        }

    

        /// <summary>
        /// Caches the controller's player and main soldier, binds the HP, MP and SP refs, starts a
        /// boss search, re-registers the soldier events, replays existing buffs and finally
        /// refreshes the skills. _ownPlanetSoldier and _sp must be set before OnSoldierShapeChange
        /// runs, since it reads both.
        /// </summary>
        private void OnOwnPlanetSoldierChange(object sender)
        {
            _ownPlanetPlayer = _insaneController.player;
            _ownPlanetSoldier = _insaneController.GetMainSoldier();
            levelText.text = ME.UI.UIUtils.FormatLevel(ME.Entity.PlayerManager.mainSoldier.level);

            RefProperties pros = _ownPlanetSoldier.properties;
            _hp = pros.GetFloatRef("@@当前生命总值");
            _hpMax = pros.GetFloatRef("@@当前生命上限");
            _mp = pros.GetFloatRef("当前能量");
            _mpMax = pros.GetFloatRef("当前能量上限");
            _sp = pros.GetFloatRef("当前SP(EX)");
            _hp.ValueChanged += OnHPChange;
            _hpMax.ValueChanged += OnHPChange;
            _mp.ValueChanged += OnMPChange;
            _mpMax.ValueChanged += OnMPChange;

            hpSlider.Change(_hp.value, _hp.value, _hpMax.value);
            mpSlider.Change(_mp.value, _mp.value, _mpMax.value);

            StartCoroutine(GetBoss());

            // Each event is unregistered before registering, so repeat calls for the same soldier
            // leave one subscription.
            _ownPlanetSoldier.Unregister2("ShapeChanged", OnSoldierShapeChange);            
            _ownPlanetSoldier.Register2("ShapeChanged", OnSoldierShapeChange);
            _ownPlanetSoldier.Unregister2("AddBuff", OnSoldierBuffAdd);
            _ownPlanetSoldier.Register2("AddBuff", OnSoldierBuffAdd);
            _ownPlanetSoldier.Unregister2("RemoveBuff", OnSoldierBuffRemove);
            _ownPlanetSoldier.Register2("RemoveBuff", OnSoldierBuffRemove);
            // Replays buffs already on the soldier through the add handler; passing
            // _ownPlanetSoldier as sender lets its sender check pass.
            _ownPlanetSoldier.ForEachBuff_unsafe(buff => OnSoldierBuffAdd(_ownPlanetSoldier, buff));

            // The handler ignores both arguments.
            OnSoldierShapeChange(null, null);
        }

        /// <summary>
        /// Slot i gets spell i of the player's main soldier shapes, and special 0 goes to the SP
        /// slot. The SP handler is removed before being added so only one subscription stays on
        /// _sp, then called once to show the current SP. With no special, the SP slot keeps its
        /// previous skill.
        /// </summary>
        private void OnSoldierShapeChange(object sender, object arg)
        {
            for (int i = 0, length = skillItems.Length; i < length; i++)
            {
                BattleUISkillItem item = skillItems[i];
                item.SetSkill(_ownPlanetPlayer.GetMainSoldier().shapes.GetSpell(i));
            }

            Skill sp = _ownPlanetSoldier.GetSpecial(0);
            if (sp != null)
            {
                spSkillItem.SetSkill(sp);
                _sp.ValueChanged -= spSkillItem.OnSPChange;
                _sp.ValueChanged += spSkillItem.OnSPChange;
                spSkillItem.OnSPChange(_sp, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Icons are pooled. An active icon already showing this buff is refreshed and nothing else
        /// happens; otherwise the first inactive icon is reused, and if there is none a new one is
        /// created under buffParent. Calls from another sender or with a non-Buff argument are
        /// ignored.
        /// </summary>
        private void OnSoldierBuffAdd(object sender, object arg)
        {
            if (sender != _ownPlanetSoldier) return;
            Buff buff = arg as Buff;
            if (buff == null) return;

            BattleBuffTemplate template = null;
            if (_buffs != null)
            {          
                for (int i = 0, length = _buffs.Count; i < length; i++)
                {
                    if (_buffs[i].gameObject.activeSelf && _buffs[i].buff == buff)
                    {                        
                        _buffs[i].Refresh();
                        return;
                    }
                }
                for (int i = 0, length = _buffs.Count; i < length; i++)
                {
                    if (!_buffs[i].gameObject.activeSelf)
                    {
                        template = _buffs[i];
                        template.gameObject.SetActive(true);
                        break;
                    }
                }
            }

            if (template == null)
            {
                template = Instantiate(buffTemplate);
                template.transform.SetParent(buffParent, false);
            }           
            template.SetBuff(buff);

            // The list is created on first use.
            if (_buffs == null)
            {
                _buffs = new List<BattleBuffTemplate>();
            }

            _buffs.Add(template);
        }

        /// <summary>
        /// Hides the first icon showing this buff; it stays in _buffs so OnSoldierBuffAdd can reuse
        /// it.
        /// </summary>
        private void OnSoldierBuffRemove(object sender, object arg)
        {
            if (_buffs == null) return;
            if (sender != _ownPlanetSoldier) return;
            Buff buff = arg as Buff;
            if (buff == null) return;

            for (int i = 0, length = _buffs.Count; i < length; i++)
            {
                if (_buffs[i].buff == buff)
                {
                    _buffs[i].gameObject.SetActive(false);
                    return;
                }
            }
        }
        
        /// <summary>
        /// Runs only for a Timer argument and a positive end time. Remaining = end - (int)now; a
        /// negative value returns and leaves the last text. E.g. end 300 and now 290.4 give 10:
        /// "00:10" in red, a warning popup and the first clip.
        /// </summary>
        private void OnBattleTick(object sender, object arg)
        {           
            Timer timer = arg as Timer;
            if (timer == null) return;
            
            if (_battleTotalTime > 0)
            {                
                int time = _battleTotalTime - (int)_scene.now;
                if (time < 0)
                {
                    return;
                }
                    

                leftTimeText.text = string.Format("{0:D2}:{1:D2}", time / 60, time % 60);
                leftTimeText.color = time > 30 ? Color.white : leftTimeRedColor;

                if (_timeWarningPoints.IndexOf(time) >= 0)
                {
                    // A coroutine started by name can be stopped by that name; this restarts the
                    // popup so an earlier one-second hide does not cut the new number short.
                    StopCoroutine("OpenTimeWarning");
                    StartCoroutine("OpenTimeWarning", time);

                    if (time == 30 || time == 20 || time == 10)
                    {
                        GameAudio.Play(timeWarningAudio_1);
                    }
                    else if (time == 3 || time == 2)
                    {
                        GameAudio.Play(timeWarningAudio_2);
                    }
                    else
                    {
                        GameAudio.Play(timeWarningAudio_3);
                    }

                }
            }
        }

        /// <summary>
        /// Shows the popup, replays its scale tween from the start, sets the number and hides it
        /// again after one second.
        /// </summary>
        IEnumerator OpenTimeWarning(int num)
        {
            timeWarningGo.SetActive(true);
            timeWarningTween.ResetToBeginning();
            timeWarningTween.PlayForward();
            timeWarningNum.InstanceNumbers(num, true);

            yield return new WaitForSeconds(1f);

            timeWarningGo.SetActive(false);
        }

        /// <summary>
        /// Only Ready is handled: the start button hides, start tweens play, and the time task's x
        /// becomes the end time compared with _scene.now. Without a time task the text shows "N/A"
        /// and _battleTotalTime keeps its value, which is 0 unless set before.
        /// </summary>
        private void OnSceneStateChange(object sender)
        {            
            if (_scene == null) return;

            EBattleState state = _scene.state;
            switch (state)
            {
                case EBattleState.Ready:

                    startButtonGo.SetActive(false);

                    for (int i = 0, length = startBattleTweeners.Length; i < length; i++)
                    {
                        startBattleTweeners[i].PlayForward();
                    }
                    PlanetTask task = _scene.FindTaskByType(ETaskType.Time);
                    if (task != null)
                    {
                        _battleTotalTime = task.x;
                    }
                    else
                    {
                        leftTimeText.text = "N/A";
                    }
                    break;
                default: break;
            }
        }

        /// <summary>
        /// In a StorySession the countdown is turned off; otherwise it ends the configured number
        /// of seconds from now.
        /// </summary>
        private void IntoHarvest(object sender)
        {
            StorySession session = GameStory.GetSession<StorySession>();
            if (session != null)
            {
                //newbei引导，不使用收获时间限制功能
                leftTimeText.text = "N/A";
                _battleTotalTime = 0;
            }
            else
            {
                // E.g. now 120.8 and a preference of 60 give an end time of 180.
                _battleTotalTime = (int)_scene.now + GameData.GetIntPref("收获时间");
            }            
        }
        
        private void OnEVPInfoRefresh()
        {
            SetInfo(PlayerManager.GetCurrentEVPInfo());
        }

        /// <summary>
        /// Plays the preparation tweens forward.
        /// </summary>
        public void EndPrepare()
        {
            for (int i = 0, length = prepareTweeners.Length; i < length; i++)
            {
                prepareTweeners[i].PlayForward();               
            }
        }

        /// <summary>
        /// Asks PlayerManager to start the EVP battle; nothing on this panel changes here.
        /// </summary>
        public void Ready()
        {
            PlayerManager.SC_StartEVPBattle();
        }

        public void StartTweenEnd()
        {
            hintGo.SetActive(true);
        }

        /// <summary>
        /// SP must be at least 100. A silenced soldier gets the silent message; otherwise special 0
        /// is used, and any result other than Pass or _NoPrompt shows the Casting message with the
        /// negative sound.
        /// </summary>
        public void UseSPSkill()
        {
            if (_ownPlanetSoldier == null)
            {
                Debug.LogError("_ownPlanetSoldier == null");
                return;
            }

            if (_ownPlanetSoldier.special >= 100f)
            {
                if (_ownPlanetSoldier.isSilent)
                {
                    Messages.Show(Strings.GetSkillUseResult(ESkillUseResult.Silent));
                    GameAudio.PlayByName("负面反馈");
                }
                else
                {
                    ESkillUseResult result = _ownPlanetSoldier.UseSpecial(0);
                    switch (result)
                    {
                        case ESkillUseResult.Pass:
                        case ESkillUseResult._NoPrompt:
                            break;
                        default:
                            Messages.Show(Strings.GetSkillUseResult(ESkillUseResult.Casting));
                            GameAudio.PlayByName("负面反馈");
                            break;
                    }
                }               
            }
            else
            {
                Messages.Show(Strings.GetSkillUseResult(ESkillUseResult.NoEnergy));
                GameAudio.PlayByName("负面反馈");
            }
        }

        /// <summary>
        /// In Prepare, a player viewing someone else's EVP goes home; with their own info or none,
        /// they go to the nebulae. In Run, an InsaneSession with drops still on the ground refuses
        /// to leave; otherwise a confirm dialog opens and is filled now or once its asset is
        /// instanced. Other states do nothing.
        /// </summary>
        public void Close()
        {
            if (_scene.state == EBattleState.Prepare)
            {
                //关闭Prepare界面
                BasicEVPInfo info = PlayerManager.GetCurrentEVPInfo();
                if (info != null && info.id != PlayerManager.mainPlayer.guid)
                {
                    GameStory.StartHome();
                }
                else
                {
                    GameStory.GetController().GotoNebulae();
                }
            }
            else if (_scene.state == EBattleState.Run)
            {
                //战斗中的退出战斗
                //pve退出
                InsaneSession session = GameStory.GetSession<InsaneSession>();
                if (session != null)
                {
                    //副本中
                    if (_scene.dropCount > 0)
                    {
                        Messages.Show(ME.Localization.StringProvider.LoadString("ui", "战斗", "@pve无法退出战斗"));
                        return;
                    }                    
                }
                
                UIProxy proxy = UIManager.LoadProxy("二级确认界面");
                if (proxy.isInstanced)
                {
                    SetTwoConfirmUIInfo(proxy, EventArgs.Empty);
                }
                else
                {
                    proxy.AssetInstanced += SetTwoConfirmUIInfo;
                }
            }
        }

        /// <summary>
        /// Picks the title by whether drops remain and hooks Quit to the confirm button.
        /// </summary>
        private void SetTwoConfirmUIInfo(object sender, EventArgs args)
        {
            UIProxy proxy = sender as UIProxy;
            if (proxy == null) return;

            TwoConfirmUI twoConfirmUI = proxy.gameObject.GetComponentInChildren<TwoConfirmUI>();
            if (twoConfirmUI != null)
            {
                if (_scene.dropCount > 0)
                {
                    twoConfirmUI._title = ME.Localization.StringProvider.LoadString("ui", "战斗", "@奖励未捡完也退出");
                }
                else
                {
                    twoConfirmUI._title = ME.Localization.StringProvider.LoadString("ui", "战斗", "@是否退出战斗");
                }

                twoConfirmUI.ConfirmHandle += Quit;
            }
        }

        /// <summary>
        /// Ends the scene only if it is still in Run when the confirm arrives.
        /// </summary>
        private void Quit(object sender, EventArgs e)
        {
            if (_scene.state == EBattleState.Run)
            {
                _scene.End();
            }
        }
    }
}
