/*
 * Lets the player browse planet scenes by kind, preview each one in the home editor's scene, and
 * then buy it or apply it to the current star. Awake subscribes to player events, builds a map
 * from scene kind to scene ids and selects the first toggle, which shows entry 0 of that kind.
 * Next and Previous move `_selectIndex` within the current kind's list. SetSceneInfo then fills
 * the texts and cost, switches between the apply and buy panels, reloads `_scene` and starts an
 * effect that blocks navigation until it ends. Buying either sends the open request at once or
 * first opens a rich UI whose confirm sends the same request.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using ME.Scene;
using ME.Entity;
using ME.Localization;

namespace ME.UI
{
    public class DeputyStarChangeSceneUI : ME.UI.Frame
    {
        public Text sceneNameText;// 星球名称
        public Text starNameText;// 星球名称
        public Text sceneDesText;//星球描述
        public Image nextImage;
        public Image previousImage;
        public List<Toggle> toggles;
        public GameObject applyGo;
        public GameObject buyGo;
        public Text costText;//开启场景消耗
        public Outline costOutline;
        public Image costImage;
        public GameObject screenGo;
        public GameObject effectGo;
        public Image itemCostImage;
        public Text itemCostText;
        public Text gemText;
        public ResourceChanger itemChanger;
        public ResourceChanger gemChanger;
        public DeputyStarSceneItemBubble bubble;

        /// <summary>
        /// Scene ids for each kind, in the order ForeachStarSceneData yields them; `_selectIndex`
        /// indexes the list of `_selectKind`.
        /// </summary>
        Dictionary<ESceneKind, List<int>> _sceneID;
        /// <summary>
        /// Shortfall list passed to the rich UI; SetSceneInfo leaves it empty or with one entry
        /// holding the cost item id and the missing amount.
        /// </summary>
        private List<pelvavio.ClientKeyValue> _source=new List<pelvavio.ClientKeyValue>();

        Toggle _toggle;
        ESceneKind _selectKind;
        int _selectIndex;
        PlanetScene _scene;
        PlayerStar _star;
        /// <summary>
        /// Written only in SetSceneInfo, for an unopened scene that has cost data;
        /// OnOpenStarSceneButton reads it to choose between a direct request and the rich UI.
        /// </summary>
        bool _sourceEnough;
        /// <summary>
        /// True when the selected opened scene is already held by some star;
        /// OnChangeStarSceneButton refuses to apply it then.
        /// </summary>
        bool used = false;//星球场景已经被使用
        /// <summary>
        /// True while PlayChangeSceneEffect runs; Next and Previous ignore clicks meanwhile.
        /// </summary>
        bool isLoading = false;//scene正在加载
        /// <summary>
        /// Baseline for the gem animation; each change animates from here and then replaces it, so
        /// the next animation starts from the last shown value.
        /// </summary>
        int _originalGem;//动画播放前的原始钻石数量
        int _originalItem;//动画播放前的原始材料数量
        Player _player;
        CanvasGroup _freeze;
        UIProxy _richProxy;
        RichUI _rich;

        protected override void Awake()
        {
            base.Awake();
            // Its interactable flag is cleared during the scene change effect to block input.
            _freeze = GetComponent<CanvasGroup>();
            _player = PlayerManager.mainPlayer;
            _player.openSceneHandler += OnOpenSceneHandler;
            _player.changeSceneHandler += OnChangeSceneHandler;
            // `_scene` is the preview scene every selection is loaded into; `_star` is the star
            // holding it, or null when no star does.
            _scene = GameStory.GetSession<HomeEditorSession>().GetScene();
            _star = _player.GetStarBySceneID(_scene.id);
            // Must come before the toggle call, which reads `_sceneID`.
            LoadAllSceneData();
            // 修改想要开启的场景类型
            OnToggleValueChange(toggles[0]);
            _originalGem = _player.GetInteger("钻石数量");
            gemText.text = _originalGem.ToString();
            _player.properties.GetIntegerRef("钻石数量").ValueChanged += gem_ValueChanged;
            _player.Register1("RemoveItem", itemCost_ValueChanged,false);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            _player.openSceneHandler -= OnOpenSceneHandler;
            _player.changeSceneHandler -= OnChangeSceneHandler;
            _player.properties.GetIntegerRef("钻石数量").ValueChanged -= gem_ValueChanged;
            _player.Unregister1("RemoveItem", itemCost_ValueChanged);
            if (_richProxy != null)
                _richProxy.AssetInstanced -= SetRichUIInfo;
            if (_rich != null)
                _rich.ConfirmHandle -= ConfirmOpenStarScene;
        }

        /// <summary>
        /// Example: `_originalGem` 100 and the property drops to 80, so ResourceChange(100, 80)
        /// runs and 80 becomes the new baseline.
        /// </summary>
        void gem_ValueChanged(object sender, EventArgs e)
        {
            Utils.RefProperties.IntegerRef refInt = sender as Utils.RefProperties.IntegerRef;
            if (refInt == null)
                return;
            int newValue = refInt.value;
            gemChanger.ResourceChange(_originalGem,newValue);
            _originalGem = newValue;
        }

        /// <summary>
        /// Runs on each RemoveItem notification; it re-reads the count for the removed item's id
        /// and animates from `_originalItem`, which SetSceneInfo sets from the cost item.
        /// </summary>
        void itemCost_ValueChanged(object ob)
        {
            PlayerItemBase item = ob as PlayerItemBase;
            if (item == null)
                return;
            int newValue = _player.GetItemCount(item.id);
            itemChanger.ResourceChange(_originalItem,newValue);
            _originalItem = newValue;
        }

        /// <summary>
        /// After an open succeeds, the selected scene can be applied; no star holds it yet, so
        /// `used` is reset.
        /// </summary>
        void OnOpenSceneHandler(object ob, EventArgs ar)
        {
            applyGo.SetActive(true);
            buyGo.SetActive(false);
            used = false;
        }

        void OnChangeSceneHandler(object ob, EventArgs ar)
        {
            // Uses the selection at the time the event arrives.
            PlayerManager.mainPlayer.ChangeScene(false, _sceneID[_selectKind][_selectIndex]);
        }

        /// <summary>
        /// Kinds with no scene data get no key; OnNextButton and OnPreviousButton check for that.
        /// </summary>
        void LoadAllSceneData()
        {
            _sceneID = new Dictionary<ESceneKind, List<int>>();
            GameData.ForeachStarSceneData(data =>
            {
                ESceneKind kind = data.kind;
                if (!_sceneID.ContainsKey(kind))
                {
                    _sceneID.Add(kind, new List<int>());
                }
                _sceneID[kind].Add(data.id);
            });
        }

        public void OnToggleValueChange(Toggle toggle)
        {
            // Ignores toggles turning off and a repeat selection of the current toggle, so the
            // list is not reset.
            if (!toggle.isOn)
                return;
            if (_toggle == toggle)
                return;
            _toggle = toggle;
            int index = toggles.IndexOf(toggle);
            if (index >= 0)
            {
                // The kind is the toggle's position plus one: `toggles[0]` gives kind 1 and
                // `toggles[2]` gives kind 3.
                _selectKind = (ESceneKind)(index + 1);
                // Reset to -1 so the following OnNextButton advances to entry 0 and fills the
                // panel.
                _selectIndex = -1;
                // 更换场景类型后展示第一张星球场景
                OnNextButton();
            }
        }

        public void OnNextButton()
        {
            if (isLoading)
                return;
            if (!_sceneID.ContainsKey(_selectKind))
                return;
            // Stops at the last entry: with Count 3 and index 2, 2+1 >= 3 returns.
            if (_selectIndex + 1 >= _sceneID[_selectKind].Count)
                return;
            _selectIndex += 1;
            SetButtonState();
            SetSceneInfo();
        }

        public void OnPreviousButton()
        {
            if (isLoading)
                return;
            if (!_sceneID.ContainsKey(_selectKind))
                return;
            // Stops at the first entry: index 0 gives -1 < 0 and returns.
            if (_selectIndex - 1 < 0)
                return;
            _selectIndex -= 1;
            SetButtonState();
            SetSceneInfo();
        }

        void SetSceneInfo()
        {
            int sceneID = _sceneID[_selectKind][_selectIndex];
            StarSceneData starSceneData = GameData.LoadStarSceneData(sceneID);
            SceneData sceneData = GameData.LoadSceneData(sceneID);
            sceneNameText.text = Strings.GetStarSceneVars(starSceneData, "text");
            sceneDesText.text = Strings.GetStarSceneVars(starSceneData, "desc");

            // The item named by costType supplies the icon for both cost images, the owned count,
            // and the bubble's tooltip text.
            ItemBaseData costData = GameData.LoadItemBaseData(starSceneData.costType);
            if(costData!=null)
            {
                itemCostImage.sprite = costImage.sprite = AtlasFinder.LoadSprite(costData.icon);
                _originalItem = _player.GetItemCount(costData.id);
                itemCostText.text = _originalItem.ToString();
                bubble.SetInfo(costData);
            }
            if (_player.CheckSceneOpen(sceneID))
            {
                applyGo.SetActive(true);
                buyGo.SetActive(false);
                PlayerStar star = _player.GetStarBySceneID(sceneID);
                // This includes the scene of the current star itself, so reselecting it also
                // counts as used.
                used = star != null;
                if (used)
                {
                    starNameText.text = "(" + Strings.GetStarVars(star.data, "text") +")";
                }
                else
                {
                    starNameText.text = string.Empty;
                }
            }
            else
            {
                applyGo.SetActive(false);
                buyGo.SetActive(true);
                starNameText.text = string.Empty;
                int count = _player.GetSceneCountByKind(starSceneData.kind);
                // The price depends on how many scenes of this kind are already open: with 2 open,
                // the row for count 3 is loaded.
                StarSceneCostData costData2 = GameData.LoadStarSceneCostData((int)starSceneData.kind, count + 1);
                if (costData2 != null)
                {
                    _sourceEnough = true;
                    int cost = costData2.cost;
                    int itemCount = ME.Entity.PlayerManager.mainPlayer.GetItemCount(starSceneData.costType);
                    _source.Clear();
                    if (itemCount < cost)
                    {
                        _sourceEnough = false;
                        // Example: cost 50 and 30 owned add an entry with value 20 and mark
                        // resources as short.
                        _source.Add(new pelvavio.ClientKeyValue() { key = starSceneData.costType, value = cost-itemCount });
                    }
                    costText.text = cost.ToString();
                    costText.color = _sourceEnough ? UIUtils.EnoughTextColor : UIUtils.LackTextColor;
                    costOutline.effectColor = _sourceEnough ? UIUtils.EnoughEffectColor : UIUtils.LackEffectColor;
                }
            }
            // 需要注意的是_scene需要被销毁掉
            if (sceneData != null)
            {
                // The previous preview is cleared before loading; the coroutine then waits for
                // this load to finish.
                _scene.Clear();
                _scene.Load(sceneData);
                StartCoroutine(PlayChangeSceneEffect());
            }
            else
            {
                _scene.Clear();
                // With no scene data, the preview stays empty and no effect starts, so `isLoading`
                // is not set.
                Messages.Show(StringProvider.LoadString("ui", "副星地形界面", "@场景不存在"));
            }
        }

        void SetButtonState()
        {
            // Cyan marks a direction with no further entry; with Count 1 and index 0, both arrows
            // are cyan.
            nextImage.color = _selectIndex + 1 >= _sceneID[_selectKind].Count ? Color.cyan : Color.white;
            previousImage.color = _selectIndex - 1 < 0 ? Color.cyan : Color.white;
        }

        /// <summary>
        /// Blocks input, polls each frame until `_scene` stops deferring, then waits 0.5 s and
        /// hides the screen. It restarts the effect and unblocks input 1.5 s later.
        /// </summary>
        IEnumerator PlayChangeSceneEffect()
        {
            isLoading = true;
            screenGo.SetActive(true);
            _freeze.interactable = false;
            while (true)
            {
                yield return null;
                if (!_scene.isDeferred)
                    break;
            }
            yield return new UnityEngine.WaitForSeconds(0.5f);
            screenGo.SetActive(false);
            effectGo.SetActive(false);
            // Turning the effect off and on re-runs its enable logic even when it was already
            // active.
            effectGo.SetActive(true);
            yield return new UnityEngine.WaitForSeconds(1.5f);
            isLoading = false;
            _freeze.interactable = true;
        }

        public void OnBackToPlanetButton()
        {
            // The home planet (no child star holds its scene, as MainUI reads it) goes back to its home session, a
            // deputy one to its planet session, as Player.ChangeScene does.
            if (_star == null || _star.data.isMainPlanet)
                GameStory.StartHome();
            else
                GameStory.StartPlanet();
        }

        /// <summary>
        /// When resources are short, this loads the rich UI instead of sending a request.
        /// </summary>
        public void OnOpenStarSceneButton()
        {
            if (!_sourceEnough)
            {
                UIProxy pr = UIManager.LoadProxy("秒钻界面");
                _richProxy = pr;
                // An already instanced proxy is filled at once; otherwise filling waits for
                // AssetInstanced.
                if(pr.isInstanced)
                {
                    SetRichUIInfo(pr,EventArgs.Empty);
                }
                else
                {
                    // Removing before adding keeps repeated clicks from subscribing the handler
                    // twice.
                    pr.AssetInstanced -= SetRichUIInfo;
                    pr.AssetInstanced += SetRichUIInfo;
                }
                return;
            }
            ConfirmOpenStarScene(null,null);
        }

        void SetRichUIInfo(object ob, EventArgs ar)
        {
            UIProxy pr = ob as UIProxy;
            if (pr == null)
                return;
            // Unsubscribes itself so the fill runs once for each load.
            pr.AssetInstanced -= SetRichUIInfo;
            RichUI rich = pr.gameObject.GetComponentInChildren<RichUI>();
            if (rich != null)
            {
                rich.SetLackSourceInfo(_source);
                rich._content = StringProvider.LoadString("ui", "秒钻界面", "@秒合成装备资源");
                _rich = rich;
                rich.ConfirmHandle -= ConfirmOpenStarScene;
                // Confirming in the rich UI sends the same open request as the direct path.
                rich.ConfirmHandle += ConfirmOpenStarScene;
            }
        }

        void ConfirmOpenStarScene(object ob, EventArgs ar)
        {
            // Sends the selection current at confirm time; success comes back through
            // OnOpenSceneHandler.
            _player.SC_OpenStarScene(_sceneID[_selectKind][_selectIndex]);
        }

        public void OnChangeStarSceneButton()
        {
            if (used)
            {
                Messages.Show(StringProvider.LoadString("ui", "副星地形界面", "@场景已被使用"));
                return;
            }
            // Asks to assign the selected scene to the star holding the previewed scene.
            _player.SC_ChangeStarScene(_star.id, _sceneID[_selectKind][_selectIndex]);
        }
    }
}
