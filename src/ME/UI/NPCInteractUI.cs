/*
 * Shows the interaction panel for one PlanetSoldier. Init stores the NPC and Redraw fills in its
 * name, portrait and dialog, then shows either a purchase panel or a list of service buttons.
 * Service buttons are pooled in cachedBtnList and reused on each redraw. A pooled button's click
 * goes to OnClickBtn with the button's slot index, which checks the required level, closes this
 * panel and opens the service's UI or URL. For NPC ids 73 and 79 a purchase panel can replace the
 * buttons, and OnClickBuySystem and BuySystem carry out the purchase. openChildUIFlag decides
 * which tween group OnEnable plays when the panel is shown again.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ME.Entity;
using ME;
using ME.Localization;
using ME.Utils;
using ME.Scene;
using pelvavio;
using pelvavio.game;

namespace ME.UI
{
    public class NPCInteractUI : Frame
    {
        /// <summary>
        /// Speaker widgets. Redraw writes the same portrait sprite to both portrait images.
        /// </summary>
        public Text npcNameText;
        public Text dialogText;
        public Image npcPortrait;
        public Image npcPortraitBG;

        /// <summary>
        /// Parent for the pooled service buttons and for the task button. Redraw hides the whole
        /// root when the purchase panel is shown.
        /// </summary>
        public Transform interactBtnRoot;
        /// <summary>
        /// Cloned once per service slot by getCachedBtnObj.
        /// </summary>
        public InteractButtonItem interactBtnTemplate;
        /// <summary>
        /// Not cloned. The template object itself is moved under interactBtnRoot and shown, so at
        /// most one task button exists, and it is not part of cachedBtnList.
        /// </summary>
        public InteractButtonItem taskBtnTemplate;
        public DialogResourceItem resourceItemTemplate;
        public GameObject dialogResourceRoot;
        public GameObject dialogResourceGrid;
        public Text speedText;
        public Text storeText;

        public GameObject buySystemRoot;
        public MaterialItem buySystemBtn;

        /// <summary>
        /// Set only by Init. Redraw and every click handler read it, so Init must run before any of
        /// them.
        /// </summary>
        private PlanetSoldier interactedNPC;
        /// <summary>
        /// Set only in OnClickTaskBtn and never cleared here, so every later OnEnable takes the
        /// group 1 branch.
        /// </summary>
        private bool openChildUIFlag;

        /// <summary>
        /// Button pool indexed by service slot. It grows through getCachedBtnObj and is never
        /// shrunk; unused entries are only deactivated.
        /// </summary>
        private List<GameObject> cachedBtnList = new List<GameObject>();
        /// <summary>
        /// Reuse list handed to UIUtils.ShowGrid for the production resource items.
        /// </summary>
        private List<GameObject> cachedResourceList = new List<GameObject>();

        /// <summary>
        /// On a first showing, plays tween group 0 and sets the alpha of each active child
        /// CanvasGroup to 0. After a child UI has been opened, it plays group 1 instead.
        /// </summary>
        protected override void OnEnable()
        {
            if (!openChildUIFlag)
            {
                PlayTweenAnimation(0);
                var cgArray = gameObject.GetComponentsInChildren<CanvasGroup>();
                for (int i = 0, imax = cgArray.Length; i < imax; i++)
                {
                    cgArray[i].alpha = 0;
                }

            }
            else
            {
                PlayTweenAnimation(1);
            }
        }
        public void PlayTweenAnimationEx(GameObject obj)
        {
            // The object's name must parse as an integer. An object named "1" plays group 1, null
            // plays group 0, and a non-numeric name throws FormatException.
            int tweenType = obj == null ? 0 : int.Parse(obj.name);
            PlayTweenAnimation(tweenType);
        }
        public void PlayTweenAnimation(int groupID)
        {
            // Searches only active children, and searches again on every call.
            UIPlayTween[] tweenArray = gameObject.GetComponentsInChildren<UIPlayTween>();
            for (int i = 0, imax = tweenArray.Length; i < imax; i++)
            {
                if (tweenArray[i].tweenGroup == groupID)
                {
                    tweenArray[i].Play(true);
                }
            }
        }

        /// <summary>
        /// Must be called before the panel is used, because every other member depends on
        /// interactedNPC.
        /// </summary>
        public void Init(PlanetSoldier npc)
        {
            interactedNPC = npc;
            Redraw();
        }

        public void CloseUI()
        {
            DestoryUI();
        }
        
        /// <summary>
        /// If the NPC id has no SoldierData, returns before touching any widget, so the portrait
        /// also stays unchanged.
        /// </summary>
        void Redraw()
        {
            SoldierData data = GameData.GetNPCDataByID(interactedNPC.id);
            if (data == null)
            {
                return;
            }
            string portrait = data.portrait;
            npcNameText.text = Strings.GetSoldierVars(data, -1, "text");
            string dialogStr = Strings.GetSoldierVars(data, -1, "dialog");

            // ProductionDialog mode swaps the plain dialog text for the production resource panel.
            bool needChange = interactedNPC.HasMode(ESoldierMode.ProductionDialog);
            dialogResourceRoot.gameObject.SetActive(needChange);
            dialogText.gameObject.SetActive(!needChange);

            // Purchase path. It shows only the first cost entry of the dictionary, so the
            // dictionary needs at least one entry or keyList[0] throws.
            if (CanBuySystem())
            {
                interactBtnRoot.gameObject.SetActive(false);
                buySystemRoot.SetActive(true);
                BuySystemData buySystemData = GetBuySystemData();
                dialogText.text = StringProvider.LoadString("dialog", buySystemData.dialog.ToString());
                Dictionary<int, int> buySystemCostDic = buySystemData.buySystemCostDic;
                List<int> keyList = new List<int>(buySystemCostDic.Keys);
                buySystemBtn.SetMaterialInfo(keyList[0], buySystemCostDic[keyList[0]], false, false);
            }
            else
            {
                interactBtnRoot.gameObject.SetActive(true);
                buySystemRoot.SetActive(false);
                // Declared outside the loop so that afterwards it equals the service count, where
                // the pool-hiding loop starts.
                int i = 0;
                for (int imax=interactedNPC.GetServiceCount(); i < imax; i++)
                {
                    GameObject btnGameObj = getCachedBtnObj (i);
                    Service service = interactedNPC.GetService (i);
                    string serviceName = StringProvider.LoadString("service", "名字", service.data.id.ToString());
                    InteractButtonItem btnItem = btnGameObj.GetComponent<InteractButtonItem>();
                    if (service.CheckMode(EServiceMode.Question))
                    {
                        btnItem.SetRedButton(serviceName, service.openLevel);
                        // Starts true, and the callback clears it on any questionnaire that is not
                        // done and whose level is at most the player's level. Example: one undone
                        // questionnaire at level 5 with the player at level 10 gives false, so the
                        // button is shown.
                        bool isDone = true;
                        GameData.ForEachQuestionnaireData((QuestionnaireData _data) =>
                            {
                                if (PlayerManager.IsQuestionDone(_data.id))
                                {
                                    return true;
                                }
                                if (_data.level > PlayerManager.mainPlayer.level)
                                {
                                    return true;
                                }
                                isDone = false;
                                return true;
                            }
                        );
                        btnGameObj.SetActive(!isDone);
                    }
                    else
                    {
                        btnItem.SetButton(serviceName, service.openLevel);
                        btnGameObj.SetActive(true);
                    }
                    // Updates the button's red point for this service. This runs whether or not
                    // the button ended up visible.
                    RedPointControl(btnItem.gameObject, service);
                }

                // The task button appears when this NPC is the acceptor and the epic task is
                // unaccepted, or when it is the hand-in NPC and the task is in any other state.
                Mission mainMission = PlayerManager.curEpicTask;
                if (mainMission != null)
                {//创建主线任务的验收按钮
                    ME.Entity.TaskData mainTaskData = GameData.LoadTaskData (mainMission.ID);
                    int accetpNPCID = interactedNPC.id;
                    if ((mainTaskData.acceptNPC == accetpNPCID && mainMission.State == PlayerManager.TaskState.UnAccepted) ||
                        (mainTaskData.handinNPC == accetpNPCID && mainMission.State != PlayerManager.TaskState.UnAccepted))
                    {
                        GameObject goTaskBtn = taskBtnTemplate.gameObject;
                        goTaskBtn.transform.SetParent (interactBtnRoot.transform, false);
                        List<ServiceData> serviceDatas = GameData.LoadServiceDatas (EServiceMode.EpicTask);
                        // Uses only the first EpicTask service data, so the list must not be
                        // empty.
                        ServiceData serviceData = serviceDatas [0];
                        Service service = Service.CreateService (interactedNPC, serviceData);
                        string serviceName = StringProvider.LoadString ("service", "名字", service.id.ToString ());
                        InteractButtonItem btnItem = goTaskBtn.GetComponent<InteractButtonItem>();
                        btnItem.SetButton (serviceName, service.openLevel);
                        goTaskBtn.SetActive(true);
                    }
                }
                // Hides pooled buttons past the service count. For example, 5 cached buttons and 3
                // services leave indices 3 and 4 inactive.
                for (int j = i, jmax = cachedBtnList.Count; j < jmax; j++)
                {
                    cachedBtnList[j].SetActive (false);
                }

                if (needChange)
                {
                    ReplaceWithProdution();
                }
                else
                {
                    dialogText.text = dialogStr;
                }
            }

            // Runs after both branches, so the portrait is refreshed whether the purchase panel or
            // the buttons are shown.
            Sprite sp = AtlasFinder.LoadSprite (portrait);
            npcPortrait.sprite = sp;
            npcPortraitBG.sprite = sp;
            npcPortrait.SetNativeSize();
            npcPortraitBG.SetNativeSize();
        }

        /// <summary>
        /// Redraw asks for indices in order from 0, so each miss appends exactly one button at that
        /// index. The click lambda captures index, which binds the button permanently to that
        /// service slot.
        /// </summary>
        private GameObject getCachedBtnObj(int index)
        {
            if (index >= cachedBtnList.Count)
            {
                InteractButtonItem newBtnGameObj = Instantiate(interactBtnTemplate);
                newBtnGameObj.gameObject.SetActive(false);
                newBtnGameObj.transform.SetParent(interactBtnRoot);
                newBtnGameObj.clickEvent += () =>
                {
                    OnClickBtn(index);
                };
                cachedBtnList.Add(newBtnGameObj.gameObject);

                newBtnGameObj.gameObject.name = "交互按钮_" + index;
            }

            return cachedBtnList[index];
        }

        /// <summary>
        /// Refuses when the player has no available missions and no epic task, or is below the
        /// EpicTask service's open level. Otherwise it hides this panel, marks that a child UI is
        /// open and registers an OnClose handler that reactivates the panel, which then runs
        /// OnEnable's group 1 branch.
        /// </summary>
        public void OnClickTaskBtn()
        {
            //没有可接任务
            if (PlayerManager.availableMissions.Count == 0 && PlayerManager.curEpicTask == null)
            {
                Messages.Show(string.Format(StringProvider.LoadString("ui", "@无可接取任务")));
                GameAudio.PlayByName ("负面反馈");
                return;
            }
            List<ServiceData> serviceDatas = GameData.LoadServiceDatas (EServiceMode.EpicTask);
            ServiceData serviceData = serviceDatas [0];
            Service service = Service.CreateService (interactedNPC, serviceData);
            if (service.openLevel > PlayerManager.mainPlayer.level)
            {
                Messages.Show(string.Format(StringProvider.LoadString("ui", "@需要英雄多少级"), service.openLevel));
                GameAudio.PlayByName ("负面反馈");
                return;
            }
            SetUIShow(false);
            openChildUIFlag = true;
            UIManager.RegisterEvt ("OnClose", () => {
                SetUIShow(true);
            }, true);

            UIManager.LoadProxy ("任务界面");
        }

        public void OnClickBuySystem()
        {
            BuySystemData buySystemData = GetBuySystemData();
            // Key 303 must exist in the cost dictionary or the lookup throws. That cost is
            // compared against the player's integer value read just below.
            int costDiamNum = buySystemData.buySystemCostDic[303];
            int ownDiamNum = PlayerManager.mainPlayer.GetInteger("钻石数量");
            if (ownDiamNum < costDiamNum)
            {
                Messages.Show(StringProvider.LoadString("ui", "@资源不足"));
                GameAudio.PlayByName ("负面反馈");
                return;
            }
            // On success the sound plays first; BuySystem then sends the purchase and closes the
            // panel.
            GameAudio.PlayByName ("按键/豆豆");

            BuySystem();
        }

        /// <summary>
        /// index is the pooled button's slot, which matches the NPC's service index. A null service
        /// does nothing.
        /// </summary>
        void OnClickBtn(int index)
        {
            Service service = interactedNPC.GetService(index);
            if (service == null)
            {
                return;
            }
            if (service.openLevel > PlayerManager.mainPlayer.level)
            {
                Messages.Show(string.Format(StringProvider.LoadString("ui", "@需要英雄多少级"), service.openLevel));
                GameAudio.PlayByName ("负面反馈");
                return;
            }
            // The panel closes before the special case below, so for NPC 63, slot 1, without a
            // PlanetSoldierNewTask component, the click only closes the panel.
            CloseUI();

            if (interactedNPC.id == 63 && 
                index == 1 && interactedNPC.GetComponent<PlanetSoldierNewTask>() == null)
            {
                return;
            }

            // A UI path takes priority over a URL, and a service with neither only closes the
            // panel.
            if (!string.IsNullOrEmpty(service.uiPath))
            {
                UIProxy uiProxy = UIManager.LoadProxy(service.uiPath);
                if (uiProxy == null)
                {
                    return;
                }

                // If the proxy's asset already exists, its BuildingUI is filled in at once.
                // Otherwise the handler waits for AssetInstanced.
                if (uiProxy.isInstanced)
                {
                    SetBuildingUIInfo(uiProxy, EventArgs.Empty);
                }
                else
                {
                    uiProxy.AssetInstanced += SetBuildingUIInfo;
                }
            }
            else if (!string.IsNullOrEmpty(service.url))
            {
                Application.OpenURL (service.url);
            }
        }

        /// <summary>
        /// Finds a BuildingUI under the proxy and passes it the NPC and the service at index 0, not
        /// the clicked index. Senders that are not a UIProxy are ignored.
        /// </summary>
        private void SetBuildingUIInfo(object sender, EventArgs args)
        {
            UIProxy proxy = sender as UIProxy;
            if (proxy == null)
            {
                return;
            }
            BuildingUI buildingUI = proxy.gameObject.GetComponentInChildren<BuildingUI>();
            if (buildingUI != null)
            {
                buildingUI.SetBuildingInfo(interactedNPC, interactedNPC.GetService(0));
            }
        }

        private void SetUIShow(bool showFlag)
        {
            gameObject.SetActive(showFlag);
        }

        /// <summary>
        /// downRate is 100 for the Normal status and otherwise 100 plus the star's downValue. With
        /// downValue -30 and a produce value of 200, the speed shown is 200 * 70 / 100 = 140, using
        /// integer division.
        /// </summary>
        private void ReplaceWithProdution()
        {
            int sceneID = PlayerManager.mainPlayer.scene;
            PlayerStar pStar = PlayerManager.mainPlayer.GetStarBySceneID(sceneID);
            int downRate = pStar.status == ClientProduceStatus.enmClientProduceStatus_Normal ? 100 : 100 + pStar.data.downValue;
            string speedValueStr = string.Empty;
            string storeValueStr = string.Empty;
            List<int> resourceIDList = new List<int>();
            // The star id picks the science entries and the resource ids. Any other id leaves both
            // strings empty and the grid empty.
            switch(pStar.id)
            {
                case 2:
                    StarScienceLevelData goldNormalLevelData = pStar.GetScienceLevelData(80010001);
                    StarScienceLevelData goldNormalLevelData2 = pStar.GetScienceLevelData(80010004);
                    if (goldNormalLevelData != null && goldNormalLevelData2 != null)
                    {
                        speedValueStr = (goldNormalLevelData.goldProduce * downRate / 100).ToString();
                        storeValueStr = goldNormalLevelData2.goldStore.ToString();
                    }
                    resourceIDList.Add(301);
                    break;
                case 3:
                    StarScienceLevelData normalScienceLevelData = pStar.GetScienceLevelData(80010003);
                    StarScienceLevelData normalScienceData2 = pStar.GetScienceLevelData(80010006);
                    if (normalScienceLevelData != null && normalScienceData2 != null)
                    {
                        speedValueStr = (normalScienceLevelData.equipmentMaterialProduce * downRate / 100).ToString();
                        storeValueStr = normalScienceData2.equipmentMaterialStore.ToString();
                    }
                    resourceIDList.Add(305);
                    break;
                case 4:
                    StarScienceLevelData normalBossScienceLevelData = pStar.GetScienceLevelData(80010002);
                    StarScienceLevelData normalBossScienceData2 = pStar.GetScienceLevelData(80010005);
                    if (normalBossScienceLevelData != null && normalBossScienceData2 != null)
                    {
                        speedValueStr = (normalBossScienceLevelData.bossMaterialProduce * downRate / 100).ToString();
                        storeValueStr = normalBossScienceData2.bossMaterialStore.ToString();
                    }
                    //展示血线至赋仇碎片
                    for (AttrType type = AttrType.enmAttrType_BossAssetKongJu; type <= AttrType.enmAttrType_BossAssetFuChou; ++type)
                    {
                        resourceIDList.Add((int)type);
                    }
                    break;
            }
            // Called by ShowGrid for each grid item with its resource id.
            Action<GameObject, int> action = (GameObject obj, int item) =>
            {
                obj.GetComponent<DialogResourceItem>().SetResourceItem(item);
            };
            UIUtils.ShowGrid<int>(resourceIDList, dialogResourceGrid.transform, cachedResourceList, resourceItemTemplate.gameObject, null, action, 0);
            // Each value is wrapped in a rich-text color tag. If the science data was missing, the
            // tag is empty.
            speedText.text = StringProvider.LoadString("ui", "交互界面", "@产量速率") + "<color=#307BA6FF>" + speedValueStr + "</color>";
            storeText.text = StringProvider.LoadString("ui", "交互界面", "@仓库储量") + "<color=#307BA6FF>" + storeValueStr + "</color>";
        }

        /// <summary>
        /// Same rate and storage numbers as ReplaceWithProdution, but formatted into the dialog
        /// string: {0} is the star name, {1} the resource name, {2} the speed and {3} the storage.
        /// </summary>
        private string ReplaceText(string dialogStr)
        {
            int sceneID = PlayerManager.mainPlayer.scene;
            PlayerStar pStar = PlayerManager.mainPlayer.GetStarBySceneID(sceneID);
            int downRate = pStar.status == ClientProduceStatus.enmClientProduceStatus_Normal ? 100 : 100 + pStar.data.downValue;
            string resourceNameStr = string.Empty;
            string speedValueStr = string.Empty;
            string storeValueStr = string.Empty;
            switch(pStar.id)
            {
                case 2:
                    resourceNameStr = StringProvider.LoadString("ui", UIUtils.GetResourceName(301));
                    StarScienceLevelData goldNormalLevelData = pStar.GetScienceLevelData(80010001);
                    StarScienceLevelData goldNormalLevelData2 = pStar.GetScienceLevelData(80010004);
                    if (goldNormalLevelData != null && goldNormalLevelData2 != null)
                    {
                        speedValueStr = (goldNormalLevelData.goldProduce * downRate / 100).ToString();
                        storeValueStr = goldNormalLevelData2.goldStore.ToString();
                    }
                    break;
                case 3:
                    resourceNameStr = StringProvider.LoadString("ui", UIUtils.GetResourceName(305));
                    StarScienceLevelData normalScienceLevelData = pStar.GetScienceLevelData(80010003);
                    StarScienceLevelData normalScienceData2 = pStar.GetScienceLevelData(80010006);
                    if (normalScienceLevelData != null && normalScienceData2 != null)
                    {
                        speedValueStr = (normalScienceLevelData.equipmentMaterialProduce * downRate / 100).ToString();
                        storeValueStr = normalScienceData2.equipmentMaterialStore.ToString();
                    }
                    break;
                case 4:
                    resourceNameStr = StringProvider.LoadString("ui", UIUtils.GetResourceName(4100));
                    StarScienceLevelData normalBossScienceLevelData = pStar.GetScienceLevelData(80010002);
                    StarScienceLevelData normalBossScienceData2 = pStar.GetScienceLevelData(80010005);
                    if (normalBossScienceLevelData != null && normalBossScienceData2 != null)
                    {
                        speedValueStr = (normalBossScienceLevelData.bossMaterialProduce * downRate / 100).ToString();
                        storeValueStr = normalBossScienceData2.bossMaterialStore.ToString();
                    }
                    break;
            }
            string starName = Strings.GetStarVars(pStar.data, "text");
            dialogStr = string.Format(dialogStr, starName, resourceNameStr, speedValueStr, storeValueStr);
            return dialogStr;
        }

        /// <summary>
        /// Does nothing when the button has no InteractButtonItemRedPoint. Otherwise the boss check
        /// runs first, and the star science check runs only if the boss check left the state false.
        /// A missing star leaves the state false.
        /// </summary>
        private void RedPointControl(GameObject obj, Service service)
        {
            InteractButtonItemRedPoint redItem = obj.GetComponent<InteractButtonItemRedPoint>();
            if (redItem != null)
            {
                bool redPointState = false;
                if (!redPointState && service.CheckMode(EServiceMode.BossRedPoint))
                {
                    bool bossRedPointState = RedPointUtils.CanUnlockAnyBoss();
                    redPointState |= bossRedPointState;
                }

                if (!redPointState && service.CheckMode(EServiceMode.StarScienceRedPoint))
                {
                    int sceneID = PlayerManager.mainPlayer.scene;
                    PlayerStar pStar = PlayerManager.mainPlayer.GetStarBySceneID(sceneID);
                    if (pStar != null)
                    {
                        bool starScienceRedPointState = RedPointUtils.AnyNewScienceLevel(pStar);
                        redPointState |= starScienceRedPointState;
                    }
                }
                redItem.InitRedPoint(redPointState);
            }
        }

        /// <summary>
        /// True only for NPC 73 with an equipShopCount of at most 1, or NPC 79 with a maxBossSlot
        /// of at most 1. Every other id gives false.
        /// </summary>
        private bool CanBuySystem()
        {
            bool state = false;
            switch(interactedNPC.id)
            {
                case 73:
                    int buyCount = PlayerManager.mainPlayer.forge.equipShopCount;
                    if (buyCount <= 1)
                    {
                        state = true;
                    }
                    break;
                case 79:
                    int slotCount = PlayerManager.mainPlayer.roster.maxBossSlot;
                    if (slotCount <= 1)
                    {
                        state = true;
                    }
                    break;
            }
            return state;
        }

        /// <summary>
        /// For 73, it sends the extra-shop purchase and refreshes the shop count, then shows the
        /// effect object named by a preference under home NPC 2 and plays the Ready animation. For
        /// 79, it opens a slot, marks NPC 79 unclickable and calls _DieDelayed on it with 7
        /// seconds. Both cases then close the panel.
        /// </summary>
        private void BuySystem ()
        {
            switch (interactedNPC.id)
            {
                case 73:
                    PlayerManager.mainPlayer.forge.SC_BuyExtraEquipShop();
                    //更新铁匠铺数量
                    PlayerManager.mainPlayer.forge.SC_GetShopCount();
                    HomeController homeController = GameStory.GetController<HomeController>();
                    PlanetSoldier blackHammerNPC = homeController.GetPlanetSoldier(2);
                    string activeObjName = GameData.GetStrPref("建筑激活特效名");
                    Transform activeObjOfAnim = TransformEx.DeepFind(blackHammerNPC.transform, activeObjName);
                    if (activeObjOfAnim != null)
                    {
                        activeObjOfAnim.gameObject.SetActive(true);
                    }
                    AnimationSpec spec = AnimationHelper.Ready(EWeaponType.None);
                    blackHammerNPC.PlayAnim(spec);
                    break;
                case 79:
                    PlayerManager.mainPlayer.roster.SC_OpenSlot();
                    HomeController hController = GameStory.GetController<HomeController>();
                    PlanetSoldier slotNPC = hController.GetPlanetSoldier(79);
                    AnimationSpec spec2 = AnimationHelper.Ready(EWeaponType.None);
                    slotNPC.PlayAnim(spec2);
                    slotNPC.SetInternalTags(ESoldierInternalTags.Unclickable);
                    slotNPC._DieDelayed(7f, true);
                    break;
            }
            CloseUI();
        }

        /// <summary>
        /// Returns null for any id other than 73 or 79, so callers need CanBuySystem to have been
        /// true first.
        /// </summary>
        private BuySystemData GetBuySystemData()
        {
            BuySystemData buySystemData = null;
            switch (interactedNPC.id)
            {
                case 73:
                    buySystemData = GameData.LoadBuySystemData(1);
                    break;
                case 79:
                    buySystemData = GameData.LoadBuySystemData(2);
                    break;
            }
            return buySystemData;
        }
    }
}
