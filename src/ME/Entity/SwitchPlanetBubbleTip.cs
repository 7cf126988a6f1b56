/*
 * Drives a planet tip bubble that shows either an upgrade prompt or a new-science marker, and
 * hides itself when neither applies. Awake hooks localisation changes, boss assignment and the
 * main soldier's level-up, and Init adds the planet's status changes. Each of these events calls
 * RefreshBubble, which recomputes the state, redraws background, icon and text, and keeps the
 * object active only for a state worth reporting. UnRegister removes the same hooks and runs from
 * OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.EventSystems;
using ME;
using ME.UI;
using pelvavio.game;
using ME.Localization;

namespace ME.Entity
{
    public class SwitchPlanetBubbleTip: MonoBehaviour
    {
        public Image bubbleBg;
        public Image bubbleImg;
        public Text bubbleText;

        public enum PlanetState
        {
            NothingReport,  //啥都不做
            Upgrade,    //星球升级
            NewScience,   //发现新科技
        }

        /// <summary>
        /// Every refresh overwrites this before it is read.
        /// </summary>
        private PlanetState curState = PlanetState.Upgrade;

        public System.Action ClickEvent;

        private GalaxySwitch galaxySwitch;

        private Boolean assignBoss = false;

        private SwitchPlanet _planet;

        private string _bgName;
        private string _spriteName;
        private string _text;

        void Awake()
        {
            galaxySwitch = Controller.galaxySwitch;
            StringProvider.LocalizationChanged += HandleOnLocalizationChanged;
            Register();
        }

        void OnDestroy()
        {
            StringProvider.LocalizationChanged -= HandleOnLocalizationChanged;
            UnRegister();
        }

        public void Register()
        {
            if (galaxySwitch != null)
            {
                galaxySwitch.AssignBossHandler += OnAssignBossHandler;
            }
            PlayerManager.mainSoldier.Register0("Levelup", RefreshBubble, false);
        }

        public void UnRegister()
        {

            if (galaxySwitch != null)
            {
                galaxySwitch.AssignBossHandler -= OnAssignBossHandler;
            }
            if (_planet != null)
            {
                _planet._playerStar.statusChangeHandler -= OnStatusChangeHandler;
            }
            PlayerManager.mainSoldier.Unregister0("Levelup", RefreshBubble);
        }

        //初始化数据
        public void Init(GalaxySwitchPlanet planet)
        {
            // Stores the GalaxySwitchPlanet as its SwitchPlanet base and subscribes to its star's
            // status.
            _planet = planet;
            if (_planet != null)
            {
                _planet._playerStar.statusChangeHandler += OnStatusChangeHandler;
            }
        }

        public void OnclickButton()
        {
            if (ClickEvent != null)
            {
                ClickEvent();
            }
        }

        /// <summary>
        /// 刷新状态
        /// </summary>
        protected void UpdateBubbleState()
        {
            var state = PlanetState.NothingReport;
 
            // Tips appear only while the star's status is not Normal; with no planet bound, the
            // state stays NothingReport.
            bool star = _planet == null ? false : _planet._playerStar.status != ClientProduceStatus.enmClientProduceStatus_Normal;
            bool HaveScienceLvup = _planet != null && RedPointUtils.AnyNewScienceLevel(_planet._playerStar);
            if (star)
            {
                // New science takes priority over an upgrade, and a boss assignment suppresses
                // both.
                if (HaveScienceLvup && !assignBoss)
                {
                    state = PlanetState.NewScience;
                }
                //可以升级
                else
                {
                    // An upgrade tip needs no planet upgrade cooling down on the player, enough
                    // resources for some science on this star, and no boss assignment.
                    bool cooling = PlayerManager.mainPlayer.IsAnyStarPlanetUpgradeCooling();
                    bool Enough = _planet == null ? false : _planet._playerStar.EnoughUpgradeAnyScience();
                    if (!cooling && Enough && !assignBoss)
                    {
                        state = PlanetState.Upgrade;
                    }
                }
            }
            curState = state;
        }

        public void  RefreshBubble()
        {
            UpdateBubbleState();
            switch (curState)
            {
                case PlanetState.Upgrade:
                    _bgName = "气泡4";
                    // The upgrade bubble has no icon, only the localised text.
                    _spriteName = string.Empty;
                   _text = StringProvider.LoadString("ui", "@升级");
                    break;
                case PlanetState.NewScience:
                    _bgName = "气泡1";
                    _spriteName = "红点提示图标";
                    _text = string.Empty;
                    break;
            }

            _RedrawBubble();
            // For NothingReport the previous names are redrawn, but the whole bubble is then
            // hidden.
            gameObject.SetActive(curState != PlanetState.NothingReport);
        }

        private void _RedrawBubble()
        {
            // An empty name hides its image instead of loading a sprite.
            if (!string.IsNullOrEmpty(_bgName))
            {
                bubbleBg.overrideSprite = AtlasFinder.LoadSprite(_bgName);
                bubbleBg.SetNativeSize();
                bubbleBg.gameObject.SetActive(true);
            }
            else
            {
                bubbleBg.gameObject.SetActive(false);
            }

            if (!string.IsNullOrEmpty(_spriteName))
            {
                bubbleImg.overrideSprite = AtlasFinder.LoadSprite(_spriteName);
                bubbleImg.SetNativeSize();
                bubbleImg.gameObject.SetActive(true);

            }
            else
            {
                bubbleImg.gameObject.SetActive(false);
            }
            bubbleText.text = _text;
            
        }

        private void OnAssignBossHandler(object ob, EventArgs ar)
        {
            if (galaxySwitch != null)
            {
                // The boss flag is stored before the refresh, because UpdateBubbleState reads it.
                assignBoss = galaxySwitch.isAssignBoss;
            }
            RefreshBubble();
        }

        private void OnStatusChangeHandler(object ob, EventArgs ar)
        {
            RefreshBubble();
        }   
     
        protected void HandleOnLocalizationChanged(object sender, EventArgs e)
        {
            RefreshBubble();
        }
    }
}
