/*
 * Keeps the main home-screen HUD in step with the main player: integer properties such as
 * currency, protection shield and cups feed text, animated counters and fill sliders, while
 * per-type resource items mirror the player's ResourceChanged event. Awake subscribes to property,
 * message, guide, UI-manager and localization events, and OnDestroy removes the same set, so a
 * handler added in one must be removed in the other. While enabled, the scene picker's target
 * change builds and animates function buttons for the picked building. Galaxy, nebula and
 * friend-galaxy switch handlers are attached later, on the first trip or by polling. Unlock
 * display waits until the scene is running, then either forces every system open or steps to the
 * next unlockable item through the home session.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ME.Entity;
using HeneGames.DialogueSystem;
using UnityEngine.UI;
using ME.Scene;
using System;
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;
using ME.Localization;
using pelvavio;
namespace ME.UI
{
    /// <summary>
    /// Template references such as cupItem, materialItem and buildingFunItem are cloned and then
    /// activated at runtime, so the templates themselves can stay inactive in the scene.
    /// </summary>
    public class MainUI : Frame
    {
        #region Obsolete
        /// <summary>
        /// Shown only when the UseDevButtons game option is on; Awake sets its active state once.
        /// </summary>
        public GameObject testButtonGo;
        /// <summary>
        /// Still read by Awake, SetBaseInfo, OnUIClose and OnClickCharcterButton, and Awake fetches
        /// its Button component, so the reference must stay assigned.
        /// </summary>
        public Image characterImage;//角色立绘
        public Text level;
        public Slider expBar;

        #endregion
        public Text playername;
        public Text cup;
        /// <summary>
        /// Cloned once, lazily, by cup_ValueChanged into cupsParent; the clone is kept in cupsItem.
        /// </summary>
        public CupsItem cupItem;
        public Transform cupsParent;

        #region Flower & Protect Time
        public Text flower;//蛇兰
        /// <summary>
        /// Receives the previous and new counts through ResourceChange each time the property
        /// changes.
        /// </summary>
        public ResourceChanger flowerChanger;
        /// <summary>
        /// Written every second by UpdateProtectTime and emptied once the countdown reaches zero.
        /// </summary>
        public Text protectTime;
        #endregion

        public Text planetText;
        public Text frigthText;
        public Text assetText;

        #region Gold
        public ResourceChanger goldChanger;
        public Text goldValue;
        /// <summary>
        /// Holds current gold divided by the summed gold capacity of every GoldStorage soldier,
        /// animated by SliderValueChange.
        /// </summary>
        public Slider goldSlider;
        #endregion

        #region Elixir
        public ResourceChanger elixirChanger;
        public Text elixirValue;
        public Slider elixirSlider;
        #endregion

        #region Gem
        public ResourceChanger gemChanger;
        public Text gemValue;
        public Slider gemSlider;
        #endregion
        /// <summary>
        /// Parent of the OwnResourceItem clones made by InstanceResourceItem.
        /// </summary>
        public Transform resourceParent;
        public OwnResourceItem materialItem;
        /// <summary>
        /// resourceTween, maskGo and arrowDirection are driven together by OnResourceButton.
        /// </summary>
        public UguiTweenPosition resourceTween;
        public GameObject maskGo;
        public UIFlippable arrowDirection;
        public Image pveImage;
        public Image bookImage;
        public Image earImage;
        public Image galaxyImage;
        public Image nebulaeImage;

        public BuildingFunItem buildingFunItem;
        public Transform buildingFunItemParent;
        public GameObject guideHintGo;
        public Text guideHCountText;
        /// <summary>
        /// CheckIsMainStar shows exactly one of these two groups, depending on whether the current
        /// scene's star is the main planet.
        /// </summary>
        public GameObject[] mainPlanetGo;
        public GameObject[] deputyPlanetGo;

        /// <summary>
        /// Both full-state checks hide this image; the full state is shown through assestText's
        /// colour instead.
        /// </summary>
        public Image fullImage;

        /// <summary>
        /// Turns red when a tracked resource sits exactly at its cap, white otherwise.
        /// </summary>
        public Text assestText;

        public GameObject snorchTipsObj;
        public GameObject gemTipsObj;
        public TipIcon snorchTipIcon;
        public TipIcon gemTipIcon;
        /// <summary>
        /// These two flags mirror the tip objects' active state and are kept mutually exclusive by
        /// the click delegates set up in Awake.
        /// </summary>
        private bool snorchTipShow = false;
        private bool gemTipShow = false;
        /// <summary>
        /// Played forward when a switch leaves the planet and reversed on the way back once
        /// progress reaches 0.7.
        /// </summary>
        public UITweener tweener;

        /// <summary>
        /// Buttons for the currently picked building; rebuilt from scratch by OpenBuildingFunItem
        /// and destroyed by ClearBuildingFunItemList.
        /// </summary>
        private List<BuildingFunItem> buildingFunItmeList = new List<BuildingFunItem>();

        /// <summary>
        /// Stays null until the first cup update creates the clone.
        /// </summary>
        private CupsItem cupsItem;
        private Button characterButton;
        private Button pveButton;
        private Button bookButton;
        /// <summary>
        /// Scene captured once in Awake; ClickBuilding, OnEnable, OnDisable and
        /// OnDeputyEditorButton read it rather than querying again.
        /// </summary>
        private PlanetScene sence;
        /// <summary>
        /// Each _original value is the count last shown; it is passed as "before" to the matching
        /// ResourceChanger and overwritten right after, so the next change animates from it.
        /// </summary>
        private int _originalGold;
        private int _originalElixir;
        private int _originalGem;
        private int _originalFlower;
        /// <summary>
        /// Starts true; Start calls OnResourceButton once, which plays resourceTween forward and
        /// flips this to false.
        /// </summary>
        private bool _resourceOpen = true;
        private List<OwnResourceItem> _materialItems = new List<OwnResourceItem>();
        private HomeController homeController;
        /// <summary>
        /// True means the switch handler has not been attached yet; GotoGalaxy and GotoNebulae
        /// attach it once and clear the flag so later trips do not subscribe twice.
        /// </summary>
        private bool _isGalaxySwitchNull = false, _isNebulaeSwitchNull = false;
        /// <summary>
        /// Requires a CanvasGroup on the same GameObject; FreezeTouch and UnFreezeTouch toggle its
        /// interactable flag.
        /// </summary>
        private CanvasGroup _canvasGroup;
        private PopInteractList _playerPop;

        public ChatUI chatUI;
        protected override void Awake()
        {
            // The base Frame setup runs first; the rest of Awake only adds references and
            // subscriptions.
            base.Awake();
            _canvasGroup = GetComponent<CanvasGroup>();
            // Dev buttons follow the game option; this is read once, so changing the option later
            // does not update them.
            testButtonGo.SetActive(GameInstance.GetOption(EGameOptions.UseDevButtons));
            // These images must carry Button components; the buttons are disabled by the click
            // handlers and re-enabled in OnUIClose.
            characterButton = characterImage.GetComponent<Button>();
            pveButton = pveImage.GetComponent<Button>();
            bookButton = bookImage.GetComponent<Button>();
            // "OnClose" is registered twice, here with OnUIClose and below with
            // HandleOnUICloseEvent; OnDestroy unregisters both.
            UIManager.RegisterEvt("OnClose", OnUIClose);
            GameMessages.MessageReceived += GameMessage_Received;
            // Each property is looked up by its exact string key; the same six keys are unhooked
            // in OnDestroy, so a renamed key must change in both places.
            PlayerManager.mainPlayer.properties.GetIntegerRef("蛇兰").ValueChanged += snorch_ValueChanged;
            PlayerManager.mainPlayer.properties.GetIntegerRef("金币数量").ValueChanged += gold_ValueChanged;
            PlayerManager.mainPlayer.properties.GetIntegerRef("原质数量").ValueChanged += elixir_ValueChanged;
            PlayerManager.mainPlayer.properties.GetIntegerRef("钻石数量").ValueChanged += gem_ValueChanged;
            PlayerManager.mainPlayer.properties.GetIntegerRef("保护盾").ValueChanged += protecttime_ValueChanged;
            PlayerManager.mainPlayer.properties.GetIntegerRef("杯数").ValueChanged += cup_ValueChanged;
            // Per-type resource changes go to OnResourceChange, which updates the matching
            // OwnResourceItem.
            PlayerManager.mainPlayer.ResourceChanged += OnResourceChange;

            GameInstance.RegisterEvt("AddPlayerSoldier", OnAddPlayerSoldier);
            GameGuide.GuideEndHandler += UpdateGuideHintState;
      
            // Each gold storage present now calls UpdateGold when its upgrade ends, so the
            // slider's capacity is recomputed after the storage grows.
            List<PlayerSoldier> gLst = PlayerManager.mainPlayer.FindSoldiersByKind(ESoldierKind.GoldStorage);
            for (int i = 0, n = gLst.Count; i < n; ++i)
            {
                gLst[i].Register0("UpgradeEnd", UpdateGold);
            }

            List<PlayerSoldier> eLst = PlayerManager.mainPlayer.FindSoldiersByKind(ESoldierKind.ElixirStorage);
            for (int i = 0, n = eLst.Count; i < n; ++i)
            {
                eLst[i].Register0("UpgradeEnd", UpdateElixir);
            }

            // Stored before the unlock logic below, which reads sence.state.
            sence = GameStory.GetScene();
            // Called directly with nulls so that a LevelUp message already waiting before the
            // subscription still opens the level-up screen.
            GameMessage_Received(null, null);

            // Both switch handlers are attached lazily on the first trip, in GotoGalaxy and
            // GotoNebulae.
            _isGalaxySwitchNull = true;
            _isNebulaeSwitchNull = true;
            // Tip texts come from the localization tables and are loaded again in OnLanguageChange
            // when the language changes.
            snorchTipsObj.GetComponentInChildren<Text>(true).text = StringProvider.LoadString("item", "道具.描述", "304");
            gemTipsObj.GetComponentInChildren<Text>(true).text = StringProvider.LoadString("item", "道具.描述", "303");
            // Toggles the flower tip; if that leaves both tips open, the gem tip is closed.
            // Example: gem tip open, click here: snorchTipShow becomes true, both are true, so
            // gemTipShow is set false and its object hidden.
            snorchTipIcon.pointerClickEvent += delegate ()
            {
                snorchTipShow =! snorchTipShow;
                snorchTipsObj.SetActive(snorchTipShow);
                if (snorchTipShow && gemTipShow)
                {
                    gemTipShow = false;
                    gemTipsObj.SetActive(gemTipShow);
                }
            };

            // Mirror of the delegate above: opening the gem tip while the flower tip is open
            // closes the flower tip.
            gemTipIcon.pointerClickEvent += delegate ()
            {
                gemTipShow = !gemTipShow;
                gemTipsObj.SetActive(gemTipShow);
                if (snorchTipShow && gemTipShow)
                {
                    snorchTipShow = false;
                    snorchTipsObj.SetActive(snorchTipShow);
                }
            };
            
            UIManager.RegisterEvt("OnClose", HandleOnUICloseEvent);
            UIManager.RegisterEvt("OnAwake", HandleOnUIOpenEvent);
            // If the scene is not running yet, unlock display waits for "SceneBegin";
            // registerEventFlag records this so OnDestroy only unregisters when it registered.
            if (sence.state != EBattleState.Run)
            {
                GameInstance.RegisterEvt("SceneBegin", SceneLoadedDisplayUnlock);
                registerEventFlag = true;
            }
            else
            {
                SceneLoadedDisplayUnlock();
            }
            StringProvider.LocalizationChanged += OnLanguageChange;
        }

        protected override void Start()
        {
            // homeController is fetched here, so handlers that use it check for null.
            // InitResourceInfo must run before OnResourceButton, which iterates the created items.
            base.Start();
            homeController = GameStory.GetController<HomeController>();
            InitResourceInfo();
            // The friend-galaxy switch may not exist yet, so a coroutine polls for it.
            StartCoroutine(RegisterFriendGalaxyEvent());
            OnResourceButton();
        }

        protected override void OnEnable()
        {
            // The picker handler is attached only while enabled and removed in OnDisable, so
            // building taps are ignored while the HUD is hidden.
            base.OnEnable();
            if (sence != null && sence.picker != null)
                sence.picker.TargetChanged += ClickBuilding;
            CheckIsMainStar();
            // Refreshed on every enable, since values can change while the HUD is hidden.
            SetBaseInfo();
            UpdateGuideHintState();
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            if (sence != null && sence.picker != null)
                sence.picker.TargetChanged -= ClickBuilding;
        }

        protected override void OnDestroy()
        {
            // Removes every subscription made in Awake, plus any switch handlers attached later.
            base.OnDestroy();
            UIManager.UnregisterEvt("OnClose", OnUIClose);
            GameMessages.MessageReceived -= GameMessage_Received;
            PlayerManager.mainPlayer.properties.GetIntegerRef("蛇兰").ValueChanged -= snorch_ValueChanged;
            PlayerManager.mainPlayer.properties.GetIntegerRef("金币数量").ValueChanged -= gold_ValueChanged;
            PlayerManager.mainPlayer.properties.GetIntegerRef("原质数量").ValueChanged -= elixir_ValueChanged;
            PlayerManager.mainPlayer.properties.GetIntegerRef("钻石数量").ValueChanged -= gem_ValueChanged;
            PlayerManager.mainPlayer.properties.GetIntegerRef("保护盾").ValueChanged -= protecttime_ValueChanged;
            PlayerManager.mainPlayer.properties.GetIntegerRef("杯数").ValueChanged -= cup_ValueChanged;
            PlayerManager.mainPlayer.ResourceChanged -= OnResourceChange;
            GameInstance.UnregisterEvt("AddPlayerSoldier", OnAddPlayerSoldier);
            // Storage list is queried again here, before the switch checks, and used by the loop
            // below.
            List<PlayerSoldier> gLst = PlayerManager.mainPlayer.FindSoldiersByKind(ESoldierKind.GoldStorage);
            GameGuide.GuideEndHandler -= UpdateGuideHintState;
            // Unity's object-to-bool check skips switches that are null or already destroyed.
            if (Controller.galaxySwitch)
            {
                Controller.galaxySwitch.StateChangeHandler -= OnGalaxyStateChange;
            }
            if (Controller.nebulaeSwitch)
            {
                Controller.nebulaeSwitch.StateChangeHandler -= OnNebulaeStateChange;
            }
            if (Controller.friendGalaxySwitch)
            {
                Controller.friendGalaxySwitch.StateChangeHandler -= OnFriendGalaxyStateChange;
            }
            for (int i = 0, n = gLst.Count; i < n; ++i)
            {
                gLst[i].Unregister0("UpgradeEnd", UpdateGold);
            }

            List<PlayerSoldier> eLst = PlayerManager.mainPlayer.FindSoldiersByKind(ESoldierKind.ElixirStorage);
            for (int i = 0, n = eLst.Count; i < n; ++i)
            {
                eLst[i].Unregister0("UpgradeEnd", UpdateElixir);
            }
            UIManager.UnregisterEvt("OnClose", HandleOnUICloseEvent);
            UIManager.UnregisterEvt("OnAwake", HandleOnUIOpenEvent);
            // Only unregisters SceneBegin if Awake registered it.
            if (registerEventFlag)
            {
                GameInstance.UnregisterEvt("SceneBegin", SceneLoadedDisplayUnlock);
            }
            StringProvider.LocalizationChanged -= OnLanguageChange;
        }

        /// <summary>
        /// Same lookups as Awake, rerun so the tip texts follow the new language.
        /// </summary>
        private void OnLanguageChange(object ob, EventArgs ar)
        {
            snorchTipsObj.GetComponentInChildren<Text>(true).text = StringProvider.LoadString("item", "道具.描述", "304");
            gemTipsObj.GetComponentInChildren<Text>(true).text = StringProvider.LoadString("item", "道具.描述", "303");
        }
        
        /// <summary>
        /// ToGalaxy plays the tweener forward; ToPlanet reverses it only at progress 0.7 or more
        /// (0.5 does nothing, 0.7 reverses) and refreshes the main/deputy planet groups; InGalaxy
        /// loads the boss layout screen.
        /// </summary>
        private void OnGalaxyStateChange(SwitchBase.EState state, float progress)
        {
            switch (state)
            {
                case SwitchBase.EState.ToGalaxy:
                    {
                        tweener.PlayForward();
                        break;
                    }
                case SwitchBase.EState.ToPlanet:
                    {
                        if(progress >= 0.7f)
                        {
                            tweener.PlayReverse();
                        }
                        CheckIsMainStar();
                        break;
                    }
                case SwitchBase.EState.InGalaxy:
                    {
                        UIManager.Load<UIProxy>("布置Boss界面");
                        break;
                    }
            }
        }
            

        /// <summary>
        /// Same transitions as OnGalaxyStateChange, except that arriving in the galaxy loads no
        /// screen.
        /// </summary>
        private void OnFriendGalaxyStateChange(SwitchBase.EState state, float progress)
        {
            switch (state)
            {
                case SwitchBase.EState.ToGalaxy:
                    {
                        tweener.PlayForward();
                        break;
                    }
                case SwitchBase.EState.ToPlanet:
                    {
                        if (progress >= 0.7f)
                        {
                            tweener.PlayReverse();
                        }
                        CheckIsMainStar();
                        break;
                    }
                case SwitchBase.EState.InGalaxy:
                    {

                        break;
                    }
            }
        }

        /// <summary>
        /// Set only in Awake, when unlock display had to wait for "SceneBegin".
        /// </summary>
        private bool registerEventFlag;
        
        /// <summary>
        /// Like the galaxy handler but does not call CheckIsMainStar; arriving back on the planet
        /// retries the unlock display.
        /// </summary>
        private void OnNebulaeStateChange(SwitchBase.EState state, float progress)
        {
            switch (state)
            {
                case SwitchBase.EState.ToGalaxy:
                    {
                        tweener.PlayForward();
                        break;
                    }
                case SwitchBase.EState.ToPlanet:
                    {
                        if (progress >= 0.7f)
                        {
                            tweener.PlayReverse();
                        }
                        break;
                    }
                case SwitchBase.EState.OnPlanet:
                    {
                        TryDisplayMainUIUnlock();
                        break;
                    }
            }
        }

        /// <summary>
        /// Hides the whole HUD while that screen is open; HandleOnUICloseEvent shows it again. A
        /// name that is not a string becomes null and matches nothing.
        /// </summary>
        private void HandleOnUIOpenEvent(object name, object frame)
        {
            string uiName = name as string;
            if(uiName == "时装界面")
            {
                gameObject.SetActive(false);
            }
        }

        private void HandleOnUICloseEvent(object name, object frame)
        {
            string uiName = name as string;
            if (uiName == "时装界面")
            {
                gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// With no star record for the scene, or a main-planet star, the main-planet objects are
        /// shown and the deputy ones hidden; otherwise the reverse. A null scene changes nothing.
        /// </summary>
        private void CheckIsMainStar()
        {
            PlanetScene sencen = GameStory.GetScene();
            if (sencen != null)
            {
                var curStar = PlayerManager.mainPlayer.GetStarBySceneID(sencen.id);
                if(curStar == null || curStar.data.isMainPlanet)
                {
                    for (int i = 0, cnt = mainPlanetGo.Length; i < cnt; ++i)
                    {
                        mainPlanetGo[i].SetActive(true);
                    }
                    for (int i = 0, cnt = deputyPlanetGo.Length; i < cnt; ++i)
                    {
                        deputyPlanetGo[i].SetActive(false);
                    }
                }
                else
                {
                    for (int i = 0, cnt = mainPlanetGo.Length; i < cnt; ++i)
                    {
                        mainPlanetGo[i].SetActive(false);
                    }
                    for (int i = 0, cnt = deputyPlanetGo.Length; i < cnt; ++i)
                    {
                        deputyPlanetGo[i].SetActive(true);
                    }
                }
            }
        }

        /// <summary>
        /// Fills the static fields directly and runs the gold, elixir, shield and cup handlers so
        /// their counters and sliders update. Example for the bar: 150 experience of a 600 level
        /// requirement gives 0.25.
        /// </summary>
        private void SetBaseInfo()
        {
            SetImageSprite(characterImage, PlayerManager.mainSoldier.GetPortraitIcon());
            playername.text = PlayerManager.mainPlayer.name;
            level.text = UIUtils.FormatLevel(PlayerManager.mainSoldier.level);
            expBar.value = PlayerManager.mainSoldier.GetInteger("经验") / (float)PlayerManager.mainSoldier.levelData.exp;
            // Flower and gem set their _original values directly, so the next change animates from
            // the current count rather than from zero.
            _originalFlower = PlayerManager.mainPlayer.GetInteger("蛇兰");

            flower.text = _originalFlower.ToString();
            gold_ValueChanged(null, EventArgs.Empty);
            elixir_ValueChanged(null, EventArgs.Empty);
            protecttime_ValueChanged(null, EventArgs.Empty);
            cup_ValueChanged(null, EventArgs.Empty);
            _originalGem = PlayerManager.mainPlayer.GetInteger("钻石数量");
            gemValue.text = _originalGem.ToString();
        }

        /// <summary>
        /// The eased value reaches the target after half a second: t = (2·timer)³, so timer 0.25
        /// gives t = 0.125 and timer 0.5 gives t = 1. Mathf.Lerp clamps t, so the slider then
        /// holds the target and the loop ends.
        /// </summary>
        IEnumerator SliderValueChange(Slider slider, float from, float to)
        {
            float timer = 0;
            // The target is clamped to the slider's range, so a ratio above 1 (more stored than
            // the summed capacity) fills the slider to its maximum.
            to = Mathf.Clamp(to, slider.minValue, slider.maxValue);
            while (timer < 0.5f)
            {
                timer += Time.deltaTime;
                slider.value = Mathf.Lerp(from, to, Mathf.Pow(timer * 2, 3));
                // Any non-instruction value waits a single frame, so the slider updates once per
                // frame.
                yield return 1;
            }
        }
        /// <summary>
        /// Creates items for the metal prism and proto resources, type 4100 with count 0, and every
        /// AttrType value from BossAssetKongJu through BossAssetFuChou inclusive. The boss items
        /// get a 20-unit x offset and a hidden cutline, then the full state is checked once.
        /// </summary>
        private void InitResourceInfo()
        {
            Player mainPlayer = PlayerManager.mainPlayer;
            
            InstanceResourceItem((int)AttrType.enmAttrType_ResourceMetalPrism, mainPlayer.GetResource((int)AttrType.enmAttrType_ResourceMetalPrism));
            InstanceResourceItem((int)AttrType.enmAttrType_ResourceProto, mainPlayer.GetResource((int)AttrType.enmAttrType_ResourceProto));
            InstanceResourceItem(4100, 0);

            for (AttrType i = AttrType.enmAttrType_BossAssetKongJu; i <= AttrType.enmAttrType_BossAssetFuChou; ++i)
            {
                var _materialItem = InstanceResourceItem((int)i, mainPlayer.GetResource((int)i));
                var _offest = new Vector3(20, 0, 0);
                _materialItem.SetOffest(_offest);
                _materialItem.SetCutlineVisable(false);
            }
            checkAssetFullState();
        }

        private OwnResourceItem InstanceResourceItem(int type, long count)
        {
            // The template is cloned and activated, then reparented with its local position reset
            // to zero and scale to one, because SetParent keeps world placement by default.
            OwnResourceItem mItem = Instantiate(materialItem);
            mItem.gameObject.SetActive(true);
            mItem.transform.SetParent(resourceParent);
            mItem.transform.localPosition = Vector3.zero;
            mItem.transform.localScale = Vector3.one;
            mItem.SetMaterialInfo(type, (int)count);
            // Adding the item to _materialItems is what lets OnResourceChange, checkAssetFullState
            // and OnResourceButton reach it.
            _materialItems.Add(mItem);
            return mItem;
        }

        /// <summary>
        /// A resource counts as full when its safe amount plus its star amount equals the top limit
        /// exactly. Example: limit 1000, safe 600, star 400 gives 1000, so the loop stops and the
        /// text turns red.
        /// </summary>
        private void checkAssetFullState()
        {
            bool fullstate = false;
            for (int i = 0, cnt = _materialItems.Count; i < cnt; ++i)
            {
                Int32 mtype = _materialItems[i].id;
                int MaxCount = PlayerManager.mainPlayer.GetResourceToplimit(mtype);
                int CurCount = PlayerManager.mainPlayer.GetSafeResource(mtype)+PlayerManager.mainPlayer.GetStarResource(mtype);
                if (!fullstate && CurCount==MaxCount)
                {
                    fullstate = true;
                    break;
                }
            }

            this.fullImage.gameObject.SetActive(false);
            this.assestText.color = fullstate?Color.red:Color.white;
        }
        /// <summary>
        /// Forwards before and after to the changer of each item whose id matches. The colour
        /// depends only on this change: red if after equals that type's cap, otherwise white.
        /// </summary>
        private void OnResourceChange(int type, int before, int after)
        {

            bool fullstate = false;
            for (int i = 0, cnt = _materialItems.Count; i < cnt; ++i)
            {
                if (_materialItems[i].id == type)
                {
                    _materialItems[i].changer.ResourceChange(before, after);
                    if (!fullstate && after == PlayerManager.mainPlayer.GetResourceToplimit(type))
                    {
                        fullstate = true;
                    }
                }
            }

            this.fullImage.gameObject.SetActive(false);
            this.assestText.color = fullstate ? Color.red : Color.white;
        }

        /// <summary>
        /// Runs for any game message but acts only when a LevelUp message is waiting; the screen
        /// opens one second later through Invoke, which finds the method by its string name.
        /// </summary>
        private void GameMessage_Received(object sender, EventArgs e)
        {
            ME.Messages.LevelUp message = GameMessages.Get<ME.Messages.LevelUp>();
            if (message != null)
            {
                Invoke("OpenLevelUpUI", 1);
            }
        }

        /// <summary>
        /// Refreshes the level text, loads the level-up screen and discards the message so the next
        /// game message does not open it again.
        /// </summary>
        private void OpenLevelUpUI()
        {
            level.text = StringProvider.LoadString("ui", "@lv") + PlayerManager.mainSoldier.level;
            UIManager.LoadProxy("升级界面");
            ME.Messages.LevelUp message = GameMessages.Get<ME.Messages.LevelUp>();
            if (message != null)
            {
                message.Discard();
            }
        }

        /// <summary>
        /// update flower count
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void snorch_ValueChanged(object sender, EventArgs e)
        {
            // Animates from the last shown count, then stores the new count for the next change.
            int _newFlower = PlayerManager.mainPlayer.GetInteger("蛇兰");
            flowerChanger.ResourceChange(_originalFlower, _newFlower);
            _originalFlower = _newFlower;

            // The unlock display is retried unless both the main-UI unlock id 2 is recorded and
            // the newbie task guide has passed. Example: id 2 recorded but guide not passed leads
            // to a retry.
            bool idFinished = GameGuide.IsGuideIDPassed((int)Success.ID.StartNewbieTask);

            // if already unlock the main ui, try to see whether the sufficient condition is reached
            bool mainUIAlreadyUnlocked = PlayerManager.systemUnlockIDs.Contains(2);
            if (!mainUIAlreadyUnlocked || !idFinished)
            {
                TryDisplayMainUIUnlock();
            }
        }
        private void gold_ValueChanged(object sender, EventArgs e)
        {
            UpdateGold();
        }

        /// <summary>
        /// The slider ratio is current gold over the summed capacity of all gold storages. Example:
        /// 3000 gold with two storages of 5000 gives 3000/10000 = 0.3. With no storages the divisor
        /// stays at float.Epsilon and the clamped slider fills completely.
        /// </summary>
        private void UpdateGold()
        {
            var cur = PlayerManager.mainPlayer.GetInteger("金币数量");
            var max = float.Epsilon; //防止最大值0除错

            List<PlayerSoldier> gLst = PlayerManager.mainPlayer.FindSoldiersByKind(ESoldierKind.GoldStorage);
            for (int i = 0, n = gLst.Count; i < n; ++i)
            {
                max += gLst[i].levelData.gold;
            }

            goldChanger.ResourceChange(_originalGold, cur);
            // A new coroutine starts from the slider's current value, so a change that arrives
            // mid-animation restarts the animation from wherever the slider is.
            StartCoroutine(SliderValueChange(goldSlider, goldSlider.value, cur / max));
            _originalGold = cur;
        }

        private void elixir_ValueChanged(object sender, EventArgs e)
        {
            UpdateElixir();
        }

        /// <summary>
        /// Same calculation as UpdateGold, using the elixir property and the elixir capacity of
        /// ElixirStorage soldiers.
        /// </summary>
        private void UpdateElixir()
        {
            var cur = PlayerManager.mainPlayer.GetInteger("原质数量");
            var max = float.Epsilon;

            List<PlayerSoldier> eLst = PlayerManager.mainPlayer.FindSoldiersByKind(ESoldierKind.ElixirStorage);
            for (int i = 0, n = eLst.Count; i < n; ++i)
            {
                max += eLst[i].levelData.elixir;
            }

            elixirChanger.ResourceChange(_originalElixir, cur);
            StartCoroutine(SliderValueChange(elixirSlider, elixirSlider.value, cur / max));
            _originalElixir = cur;
        }

        private void gem_ValueChanged(object sender, EventArgs e)
        {
            // Reads the new value from the sender, so this handler relies on being raised by the
            // property's IntegerRef; SetBaseInfo sets the gem text directly instead of calling it.
            Utils.RefProperties.IntegerRef _value = sender as Utils.RefProperties.IntegerRef;
            gemChanger.ResourceChange(_originalGem, _value.value);
            _originalGem = _value.value;
        }

        private void protecttime_ValueChanged(object sender, EventArgs e)
        {
            // Start and stop both use the method name, so only the countdown started here can be
            // stopped and restarted. Remaining time is the shield end value minus
            // GameTime.seconds, for example 1000 - 940 = 60.
            StopCoroutine("UpdateProtectTime");
            StartCoroutine("UpdateProtectTime", PlayerManager.mainPlayer.GetInteger("保护盾") - GameTime.seconds);
        }

        /// <summary>
        /// The counter is decremented before it is displayed, so 60 shows 59 first and then ticks
        /// once per second; zero or a negative input clears the text immediately.
        /// </summary>
        IEnumerator UpdateProtectTime(int lefttime)
        {
            while (lefttime > 0)
            {
                lefttime--;
                protectTime.text = GameTime.TimeToString(lefttime);
                yield return new WaitForSeconds(1);
            }
            protectTime.text = string.Empty;
        }

        private void cup_ValueChanged(object sender, EventArgs e)
        {
            int _value = PlayerManager.mainPlayer.GetInteger("杯数");
            cup.text = _value.ToString();
            // The cup item is created on the first call, normally reached through SetBaseInfo when
            // the HUD is first enabled.
            if (cupsItem == null)
            {
                cupsItem = Instantiate(cupItem);
                cupsItem.gameObject.SetActive(true);
                cupsItem.transform.SetParent(cupsParent);
                cupsItem.transform.localPosition = Vector3.zero;
                cupsItem.transform.localScale = Vector3.one;
            }
            cupsItem.SetCupsInfo(_value);
        }
        #region Button Event

        private void OnAddPlayerSoldier()
        {
            UpdateGuideHintState();
        }

        /// <summary>
        /// 引导任务相关    活跃度
        /// </summary>
        private void UpdateGuideHintState()
        {
            int cnt = GameGuide.GetAvailableActiveCount();

            guideHintGo.SetActive(cnt > 0);
            guideHCountText.text = cnt.ToString();
        }

        /// <summary>
        /// Restores the default sprite and re-enables the button that the matching click handler
        /// disabled. For the battle-select screen it also shows the HUD again, which OpenPVEUI hid.
        /// </summary>
        private void OnUIClose(object name, object frame)
        {
            string uiName = name as string;
            if (uiName == "角色信息界面")
            {
                if (PlayerManager.mainSoldier.socket == Sex.enmSex_Female)
                    SetImageSprite(characterImage, "女主角");
                else
                    SetImageSprite(characterImage, "男主角");
                characterButton.interactable = true;
            }
            if (uiName == "战斗选择界面")
            {
                SetImageSprite(pveImage, "战斗副本_1");
                pveButton.interactable = true;
                gameObject.SetActive(true);
            }
            if (uiName == "设置界面")
            {
                SetImageSprite(bookImage, "行者之书图标_1");
                bookButton.interactable = true;
            }
            if (uiName == "邮箱界面")
            {
            }
        }

        /// <summary>
        /// A picked building restarts the opening coroutine by name, replacing any run still in
        /// progress; an empty pick starts the closing animation.
        /// </summary>
        private void ClickBuilding(object o, EventArgs e)
        {
            PlanetSoldier soldier = null;
            if (sence != null) soldier = sence.picker.target;
            if (soldier != null)
            {
                CloseEarButton();
                StopCoroutine("OpenBuildingFunItem");
                StartCoroutine("OpenBuildingFunItem", soldier);
            }
            else
            {
                StartCoroutine("CloseBuildingFunItem");
            }
        }

        /// <summary>
        /// Stops any close run and destroys the previous buttons, then adds one button per service
        /// that passes the id filters. Services 19 and 20 need an active cooling upgrade; 3 needs
        /// none and a next level to exist; a level-0 building keeps only 13, 19 and 20.
        /// </summary>
        IEnumerator OpenBuildingFunItem(PlanetSoldier soldier)
        {
            StopCoroutine("CloseBuildingFunItem");
            ClearBuildingFunItemList();
            var CoolingInfo = PlayerManager.mainPlayer.FindCoolingUpgrade(soldier.prototype);

            for (int i = 0, count = soldier.GetServiceCount(); i < count; i++)
            {
                Service service = soldier.GetService(i);
                //冷却CD
                if (service.id==19 && CoolingInfo==null)
                {
                    continue;
                }

                //免费升级
                if (service.id == 3 && (CoolingInfo != null|| !soldier.data.HasLevel(soldier.level + 1) ) )
                {
                    continue;
                }

                //升级cd
                if (service.id == 20 && CoolingInfo == null)
                {
                    continue;
                }
                //0级建筑只摆放\取消\技能CD 
                if (soldier.level == 0 && service.id != 13 && service.id != 19 && service.id!=20)
                {
                    continue;
                }
                BuildingFunItem _buildingFunItem = Instantiate(buildingFunItem);
                _buildingFunItem.gameObject.SetActive(true);
                // Passing false keeps the button's local layout instead of its world placement
                // under the new parent.
                _buildingFunItem.transform.SetParent(buildingFunItemParent, false) ;
                _buildingFunItem.SetBuildingFunItemInfo(soldier, service);
                buildingFunItmeList.Add(_buildingFunItem);
            }
            // Open animations are staggered by 0.1 s each, so with four buttons the last one
            // starts at 0.4 s.
            for (int i = 0, count = buildingFunItmeList.Count; i < count; i++)
            {
                yield return new WaitForSeconds(0.1f);
                buildingFunItmeList[i].PlayOpenAnimation();
            }
        }

        /// <summary>
        /// Stops any opening run and plays the close animations with the same 0.1 s stagger; the
        /// buttons themselves remain until the next open clears them.
        /// </summary>
        IEnumerator CloseBuildingFunItem()
        {
            StopCoroutine("OpenBuildingFunItem");
            for (int i = 0, count = buildingFunItmeList.Count; i < count; i++)
            {
                yield return new WaitForSeconds(0.1f);
                buildingFunItmeList[i].PlayCloseAnimation();
            }
        }

        private void ClearBuildingFunItemList()
        {
            for (int i = 0, n = buildingFunItmeList.Count; i < n; ++i)
            {
                // DestroyImmediate removes the old buttons within the same frame, before the new
                // ones are added to the same parent.
                DestroyImmediate(buildingFunItmeList[i].gameObject);
            }
            buildingFunItmeList.Clear();
        }

        /// <summary>
        /// Shows the pressed sprite, disables the button one frame later and opens the character
        /// screen after 0.2 s; OnUIClose restores the sprite and the button.
        /// </summary>
        public void OnClickCharcterButton()
        {
            CloseEarButton();
            StartCoroutine("_DelayDisableButton", characterButton);
            if (PlayerManager.mainSoldier.socket == Sex.enmSex_Female)
                SetImageSprite(characterImage, "女主角_2");
            else
                SetImageSprite(characterImage, "男主角_2");
            StartCoroutine(OpenCharacterUI());
        }

        IEnumerator OpenCharacterUI()
        {
            yield return new WaitForSeconds(0.2f);
            UIManager.LoadProxy("角色信息界面");
        }

        public void OnClickPVEButton()
        {
            CloseEarButton();
            StartCoroutine("_DelayDisableButton", pveButton);
            SetImageSprite(pveImage, "战斗副本_2");
            StartCoroutine(OpenPVEUI());
        }

        /// <summary>
        /// After 0.3 s loads the battle-select proxy and hides the HUD once its asset exists,
        /// immediately if already instanced, otherwise through AssetInstanced.
        /// </summary>
        IEnumerator OpenPVEUI()
        {
            yield return new WaitForSeconds(0.3f);
            UIProxy _PVEUI = UIManager.LoadProxy("战斗选择界面");
            if (_PVEUI.isInstanced)
            {
                CloseSelf(_PVEUI, EventArgs.Empty);
            }
            else
            {
                _PVEUI.AssetInstanced += CloseSelf;
            }
        }

        public void OnClickEarButton()
        {
        }

        private void CloseEarButton()
        {
        }

        /// <summary>
        /// Only switches the sprite and disables the button; the OnUIClose branch for the settings
        /// screen restores them.
        /// </summary>
        public void OnClickBookButton()
        {
            CloseEarButton();
            StartCoroutine("_DelayDisableButton", bookButton);
            SetImageSprite(bookImage, "行者之书图标_2");
        }

        /// <summary>
        /// The button is disabled on the frame after the click rather than during it.
        /// </summary>
        IEnumerator _DelayDisableButton(Button button)
        {
            yield return 1;
            button.interactable = false;
        }

        /// <summary>
        /// If the shop's asset already exists its BuildingUI is set up now; otherwise
        /// SetBuildingUIInfo runs when AssetInstanced fires.
        /// </summary>
        public void OnClickShopButton()
        {
            CloseEarButton();

            GameAudio.PlayByName("打开界面");
            UIProxy _shopUI = UIManager.LoadProxy("商店界面");
            if (_shopUI.isInstanced)
            {
                SetBuildingUIInfo(_shopUI, EventArgs.Empty);
            }
            else
            {
                _shopUI.AssetInstanced += SetBuildingUIInfo;
            }
        }

        /// <summary>
        /// The sender must be the UIProxy; any other sender returns early. The BuildingUI found
        /// among its children receives two nulls.
        /// </summary>
        private void SetBuildingUIInfo(object sender, EventArgs args)
        {
            UIProxy _shopUI = sender as UIProxy;

            if (_shopUI == null)
            {
                return;
            }

            BuildingUI _buildingUI = _shopUI.gameObject.GetComponentInChildren<BuildingUI>();
            if(_buildingUI != null)
            {
                _buildingUI.SetBuildingInfo(null, null);
            }
        }

        public void OnClickRankingButton()
        {
            UIManager.LoadProxy("排行界面");
        }

        #region 信箱
        public void OpenMailbox()
        {
            CloseEarButton();

            UIManager.LoadProxy("邮箱界面");
        }
        #endregion
        
        public void OpenFriends()
        {
            UIManager.LoadProxy("好友界面");
        }

        public void OpenCyclopedia()
        {
        }

        /// <summary>
        /// Blocked with a message while the bag is full. When TryGotoGalaxy accepts, touch is
        /// frozen; its callback starts GotoNebulae, which unfreezes after 0.4 + 0.2 + 1 = 1.6 s.
        /// </summary>
        public void OnBattleButton()
        {
            if(PlayerManager.mainPlayer.isBagFull)
            {
                Messages.Show(StringProvider.LoadString("ui", "@不让进星空提示"));
                return;
            }

            StopMainSoldier();
            if (homeController != null && homeController.TryGotoGalaxy(() =>
            {
                SetImageSprite(nebulaeImage, "战斗入口_2");
                StartCoroutine("GotoNebulae");
            }))
            {
                FreezeTouch();
            }
        }

        /// <summary>
        /// Attaches the nebula switch handler on the first trip once the switch exists, then starts
        /// the trip and restores the button sprite 0.2 s later.
        /// </summary>
        IEnumerator GotoNebulae()
        {
            yield return new WaitForSeconds(0.4f);
            if (_isNebulaeSwitchNull && Controller.nebulaeSwitch != null)
            {
                Controller.nebulaeSwitch.StateChangeHandler += OnNebulaeStateChange;
                _isNebulaeSwitchNull = false;
            }
            homeController.GotoNebulae();
            yield return new WaitForSeconds(0.2f);
            SetImageSprite(nebulaeImage, "战斗入口_1");

            yield return new WaitForSeconds(1);
            UnFreezeTouch();
        }

        /// <summary>
        /// A non-interactable CanvasGroup blocks every selectable under it, freezing all HUD
        /// buttons at once.
        /// </summary>
        void FreezeTouch()
        {
            _canvasGroup.interactable = false;
        }

        void UnFreezeTouch()
        {
            _canvasGroup.interactable = true;
        }

        /// <summary>
        /// Needs homeController; swaps the sprite, starts GotoGalaxy and stops the main soldier so
        /// it does not keep moving during the trip.
        /// </summary>
        public void OnColonyButton()
        {
            if (homeController != null)
            {
                SetImageSprite(galaxyImage, "战斗副本_2");
                StartCoroutine("GotoGalaxy");
                StopMainSoldier();
            }
        }

        /// <summary>
        /// Same pattern as GotoNebulae without freezing touch: lazy handler attachment, the trip,
        /// then the sprite restore.
        /// </summary>
        IEnumerator GotoGalaxy()
        {
            yield return new WaitForSeconds(0.4f);
            if (_isGalaxySwitchNull && Controller.galaxySwitch != null)
            {
                Controller.galaxySwitch.StateChangeHandler += OnGalaxyStateChange;
                _isGalaxySwitchNull = false;
            }
            homeController.GotoGalaxy();
            yield return new WaitForSeconds(0.2f);
            SetImageSprite(galaxyImage, "战斗副本_1");
        }

        /// <summary>
        /// Polls once a second until the friend-galaxy switch exists, then subscribes once and
        /// ends.
        /// </summary>
        IEnumerator RegisterFriendGalaxyEvent()
        {
            bool registered = false;
            while (!registered)
            {
                yield return new WaitForSeconds(1);
                if (Controller.friendGalaxySwitch)
                {
                    Controller.friendGalaxySwitch.StateChangeHandler += OnFriendGalaxyStateChange;
                    registered = true;
                }
            }
        }


        public void OpenSettings()
        {
            UIManager.LoadProxy("设置界面");
        }

        public void OpenFiction()
        {
        }
        #endregion

        #region 新建筑部署
        /// <summary>
        /// Returns while the scene is in a deferred state; otherwise clears the scene before
        /// starting the home editor.
        /// </summary>
        public void OnDeputyEditorButton()
        {
            // 处于缠绕等异步
            if(sence != null && sence.isDeferred)
            {
                return;
            }

            sence.Clear();
            GameStory.StartHomeEditor();
        }
        #endregion

        #region 资源相关
        /// <summary>
        /// When open, hides the mask after 0.3 s and plays the tween forward. When closed, shows
        /// the mask, plays it in reverse, refreshes the player's resources and each item's full
        /// state, and hides items for locked resources. The arrow takes the old flag before the
        /// flag flips.
        /// </summary>
        public void OnResourceButton()
        {
            if (_resourceOpen)
            {
                StartCoroutine("_HideMask");
                resourceTween.PlayForward();
            }
            else
            {
                maskGo.SetActive(true);
                resourceTween.PlayReverse();
                //被攻击后资源回来才更新界面显示
                PlayerManager.mainPlayer.UpdataResource();
                for (int i = 0, count = _materialItems.Count; i < count; ++i)
                {
                    _materialItems[i].RefresFullState();
                    _materialItems[i].gameObject.SetActive(!PlayerManager.IsLockedResource(_materialItems[i].id));
                }
            }
            arrowDirection.vertical = _resourceOpen;
            _resourceOpen = !_resourceOpen;
        }

        /// <summary>
        /// The mask is hidden after the same 0.3 s delay that OnResourceButton uses.
        /// </summary>
        IEnumerator _HideMask()
        {
            yield return new WaitForSeconds(0.3f);
            maskGo.SetActive(false);
        }

        /// <summary>
        /// After 10 s plays the resource tween forward and flips the arrow and flag like
        /// OnResourceButton's first branch, without touching the mask.
        /// </summary>
        IEnumerator closeResourceTween()
        {
            yield return new WaitForSeconds(10);
            resourceTween.PlayForward();
            arrowDirection.vertical = _resourceOpen;
            _resourceOpen = !_resourceOpen;
        }
        #endregion

        #region chat

        public void OnChatButton()
        {
            chatUI.OpenClose();
        }
        #endregion

        public void ClickGuideHint()
        {
            GameGuide.StartActive();
        }
        #region 引导走流程用的按钮
        public void GetRandomEquip()
        {
            GameTrace.GetEquip();
        }

        /// <summary>
        /// After issuing the batch command for the main soldier's class, records "success" under
        /// the "onekey" PlayerPrefs key.
        /// </summary>
        public void OneKey()
        {
            GameTrace.BatchCommand(PlayerManager.mainSoldier.clazz);
            PlayerPrefs.SetString("onekey", "success");
        }

        public void GetRandomRune()
        {
            GameTrace.GetRune();
        }
        public void OnKeyCardBook()
        {
            GameStory.StartPlayground();
        }

        public void OnKeySandbox()
        {
            GameStory.StartSandbox();
        }

        public void OnPlayBattle()
        {
            GameStory.StartSkirmishPlay();
        }

        public void OnBattleOthers()
        {
            UIManager.LoadProxy("挑战对手界面");
        }
        #endregion
        public void BuySnorch()
        {
            Messages.Show(StringProvider.LoadString("ui", "@功能未开放"));
        }

        public void BuyGem()
        {
            UIManager.LoadProxy("充值界面");
            StopMainSoldier();
        }

        /// <summary>
        /// Clears any soldier the main soldier intends to reach, then sets its intent point to its
        /// own position; the second argument is true unless Left Shift is held.
        /// </summary>
        public void StopMainSoldier()
        {
            PlanetSoldier mainSoldier = GameStory.GetMainSoldier();
            if (mainSoldier == null)
            {
                return;
            }

            if (mainSoldier.shapes.GetIntentSoldier() != null)
            {
                mainSoldier.shapes.ClearIntention();
            }

            mainSoldier.SetIntentPoint(mainSoldier.position2d, !Input.GetKey(KeyCode.LeftShift));
        }

        /// <summary>
        /// Looks the sprite up by name in the atlas and assigns it to the image.
        /// </summary>
        void SetImageSprite(Image image, string spritename)
        {
            image.sprite = AtlasFinder.LoadSprite(spritename);
        }

        /// <summary>
        /// Has the EventArgs signature so it can be attached to a proxy's AssetInstanced event.
        /// </summary>
        private void CloseSelf(object sender, EventArgs e)
        {
            gameObject.SetActive(false);
        }


        public void RefreshPlayerName()
        {
            playername.text = PlayerManager.mainPlayer.name;
        }

        #region UI解锁相关的逻辑修改

        /// <summary>
        /// 尝试解锁
        /// </summary>
        private void TryDisplayMainUIUnlock()
        {
            // Each call starts a separate DisplayMainUIUnlock coroutine.
            StartCoroutine(DisplayMainUIUnlock());
        }

        private void ForceSetUnlockedUIElement()
        {
            // Requires a MainUISystemUnlock component on the same GameObject.
            MainUISystemUnlock mainUnlock = gameObject.GetComponent<MainUISystemUnlock>();
            mainUnlock.SetUIElements();
        }

        /// <summary>
        /// With the force flag set, unlocks every system, updates the UI elements and scene NPCs,
        /// then clears the flag so this branch runs only once; otherwise falls back to the stepwise
        /// display.
        /// </summary>
        private void SceneLoadedDisplayUnlock()
        {
            if (PlayerManager.forceIngore)
            {
                //open all unlocker 
                PlayerManager.ForceSystemUnlock();
                ForceSetUnlockedUIElement();

                //仅在这个位置调用
                HomeSession homeSession = GameStory.GetSession<HomeSession>();
                if (homeSession != null)
                {
                    homeSession.ForceUnlockSceneNPCs();
                }
                PlayerManager.SetIngoreFlag(false);
            }
            else
            {
                TryDisplayMainUIUnlock();
            }
        }

        /// <summary>
        /// With a home session, starts the stepwise event and checks unlocks, then waits 1 s. If no
        /// stepwise screen is open by then, the first unlock item decides: type 2 or 3 ends the
        /// scene event and loads the stepwise screen, other types unlock a scene function, and -1
        /// ends the event. Without a session nothing happens.
        /// </summary>
        private IEnumerator DisplayMainUIUnlock()
        {
            if (!PlayerManager.forceIngore)
            {
                // check whether the NPCs have been unlocked 
                // this flag is used to determine whether we
                // should wait for the scene session delegate 
                // to start the system reveal function
                HomeSession homeSession = GameStory.GetSession<HomeSession>();

                if (homeSession != null)
                {
                    homeSession.StartStepwiseUnlockEvent();
                    PlayerManager.CheckSystemUnlock();

                    yield return new WaitForSeconds(1);

                    StepwiseUnlockUI stepUI = UIManager.Find("逐步解锁") as StepwiseUnlockUI;

                    if (stepUI == null && homeSession != null)
                    {
                        // there still exists a new unlocked system,
                        // stepwise unlock should be called.
                        int firstItem = PlayerManager.GetFirstUnlockItem(false);
                        if (firstItem != -1)
                        {
                            StepwiseUnlockData data = GameData.LoadStepwiseUnlockData(firstItem);
                            if (data.type == 2 || data.type == 3)
                            {
                                Debug.Log("执行UI解锁");
                                //end scene unlock first
                                homeSession.EndStepwiseUnlockEvent();
                                //here will call end function
                                UIManager.LoadProxy("逐步解锁");
                            }
                            else
                            {
                                //call the unlocking item
                                homeSession.TryUnlockSceneFunction();
                            }
                        }
                        else
                        {
                            Debug.Log("xxxxx无需要解锁的！");

                            homeSession.EndStepwiseUnlockEvent();
                        }
                    }
                }
            }
        }

        #endregion

        #region Development Button

        /// <summary>
        /// Dev buttons start story battle 0 at indexes 0 through 3.
        /// </summary>
        public void Battle1()
        {
            GameStory.StartStoryBattle(0, 0);
        }

        public void Battle2()
        {
            GameStory.StartStoryBattle(0, 1);
        }

        public void Battle3()
        {
            GameStory.StartStoryBattle(0, 2);
        }

        public void Battle4()
        {
            GameStory.StartStoryBattle(0, 3);
        }
        #endregion

    }
}
