/*
 * Shows a floating panel above a soldier's head with the current secondary star's output, hourly
 * production rate, storage cap and product icons, then removes itself after five seconds. Setup
 * attaches one panel per soldier. _Initialize loads the panel prefab, waits for the soldier's
 * model, and schedules the removal through Invoke. Two loads finish independently, the soldier's
 * model and the panel prefab, and each callback calls SetText. SetText does nothing until the
 * panel instance exists, so the values are filled by whichever load finishes last.
 * SetStarResourceInfo finds the panel's widgets by child name and writes values for star ids 2, 3
 * and 4.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using ME.Assets;
using ME.UI;
using ME.Utils;
using ME.Scene;
using pelvavio;
using LuaInterface;
using ME.Localization;

namespace ME.Entity
{
    // 产出界面
	[LuaBind]
	public class PlanetSoldierProduce : UIProxy
	{
		protected PlanetSoldier _who;
        /// <summary>
        /// Vertical offset in this component's local space; the setter moves the panel only when
        /// the value actually changes.
        /// </summary>
        private float _height;
        private string _content;
        private Text _typeText;
        private Text _speedText;
        private Text _storeText;
        private Image _resourceImage;
        private Transform _resourceParent;

        public PlanetSoldier who
        {
            get{
                return _who;
            }
        }

        public float height
        {
            get{
                return _height;
            }
            set{
                if (_height != value)
                {
                    _height = value; 
                    var lp = localPosition;
                    lp.y = _height;
                    localPosition = lp;
                }
            }
        }

        // 注册进某个单位身上，如果有重复直接返回之前的注册信息
        public static PlanetSoldierProduce Setup(PlanetSoldier who)
        {
            // A second call returns the existing component without reinitializing it or restarting
            // its five-second removal timer, which Invoke schedules by method name in _Initialize.
            var com = who.GetComponent<PlanetSoldierProduce>();
            if (com == null){
                com = who.gameObject.AddComponent<PlanetSoldierProduce>();
                com._Initialize(who);
            }
            return com;
        }

		private void _Initialize(PlanetSoldier who)
		{
			if (_who == null)
			{
				string path = Strings.GetUIPath("头顶生产");
                _who = who;
                // Starts the prefab load; the parameterless OnAssetInstanced override runs once
                // the panel instance exists.
                LoadFrom<GameObject>(path, Asset.PriorityValue(false), false);

                // If the soldier's model is already built, the head height is computed right away;
                // otherwise it waits for the AssetInstanced event, which OnDestroy unhooks.
                if (!_who.actorProxy.isInstanced)
                    _who.actorProxy.AssetInstanced += OnAssetInstanced;
                else
                    OnAssetInstanced(_who, EventArgs.Empty);

                localScale = new Vector3(0.015f, 0.015f, 0.015f);
            }

            // 五秒之后自动销毁
            Invoke("Destroy", 5);
        }

		private void OnAssetInstanced(object ob, EventArgs ar)
		{
			// Only the bone named head_0 is used. Without it, _height keeps its current value (0
			// on a new panel) and the panel sits at the soldier's origin.
			var bone = TransformEx.Find(_who.actorProxy.transform, "head_0");
			if (bone != null){
				GameObject container = GameObjectEx.Create();
				container.transform.SetParent(bone);
				container.transform.localPosition = Vector3.zero;
				
				// SetParent keeps the world position, so after reparenting, localPosition is the
				// head bone's position in this component's space; 1 is added on top of that
				// height.
				container.transform.SetParent(transform);
				_height = container.transform.localPosition.y + 1;
				
				GameObject.DestroyImmediate(container);
			}
			localPosition = new Vector3(0, _height, 0);

            SetText();
        }

        protected override void OnDestroy()
		{
			if (_who != null && _who.actorProxy != null)
				_who.actorProxy.AssetInstanced -= OnAssetInstanced;
			base.OnDestroy ();
        }

        protected override void OnAssetInstanced()
        {
            base.OnAssetInstanced();
            SetText();
        }

        public void SetText()
        {
            // _instTransform is null until the panel prefab is instanced, so an early call from
            // the model callback does nothing.
            if (_instTransform != null)
            {
                var scene = GameStory.GetScene();
                if (scene != null)
                {
                    // The star is looked up by the current scene's id among the main player's
                    // stars.
                    PlayerStar star = PlayerManager.mainPlayer.GetStarBySceneID(scene.id);

                    SetStarResourceInfo(star);
                }
            }
        }

        //设置副星资源
        private void SetStarResourceInfo(PlayerStar _star)
        {
            // With no star for this scene, nothing on the panel is written.
            if (null == _star)
            {
                return;
            }
            // Each widget is found by child name. If any field is still null after these lookups,
            // the checks below return before anything is cleared or written.
            Transform type = TransformEx.Find(_instTransform, "具体产出");
            if (null != type)
            {
                _typeText = type.GetComponent<Text>();
                if (null != _typeText)
                {
                    _typeText.text = StringProvider.LoadString("ui", "副星产量界面", "@具体产出");
                }
            }
            Transform image = TransformEx.Find(_instTransform, "产出图标");
            if (null != image)
            {
                _resourceImage = image.GetComponent<Image>();
            }
            Transform p = TransformEx.Find(_instTransform, "产出图标位置");
            if (null != p)
            {
                _resourceParent = p;
            }
            Transform speed = TransformEx.Find(_instTransform, "产生速度");
            if (null != speed)
            {
                _speedText = speed.GetComponent<Text>();
            }
            Transform store = TransformEx.Find(_instTransform, "最大库存");
            if (null != store)
            {
                _storeText = store.GetComponent<Text>();
            }
            if (null == _typeText)
            {
                return;
            }
            if (null == _resourceImage)
            {
                return;
            }
            if (null == _resourceParent)
            {
                return;
            }
            if (null == _speedText)
            {
                return;
            }
            if (null == _storeText)
            {
                return;
            }
            int value;
            // value is a percentage: 100 in the Normal state, otherwise 100 plus downValue.
            // Example: a downValue of -20 gives 80, so a base rate of 500 shows as 500 * 80 / 100
            // = 400/h.
            if (_star.status == pelvavio.game.ClientProduceStatus.enmClientProduceStatus_Normal)
            {
                value = 100;
            }
            else
            {
                value = _star.data.downValue + 100;
            }
            //移除原先的物品
            for (int i = _resourceParent.childCount; i > 0; i--)
            {
                // The loop runs childCount times but always destroys child 0; DestroyImmediate
                // detaches it at once, so the next child shifts to index 0.
                GameObject.DestroyImmediate(_resourceParent.GetChild(0).gameObject);
            }
            // Each id reads its own pair of science entries, the first for the production rate and
            // the second for the storage cap. Any other id leaves the icons cleared and the texts
            // unchanged.
            switch (_star.id)
            {
                // For ids 2 and 3 the icon is added before the data check, so it appears even when
                // the texts cannot be filled.
                case 2:
                    //资源（金币）
                    InstanceProductItem(301);
                    StarScienceLevelData currencyLevelData = _star.GetScienceLevelData(80010001);
                    StarScienceLevelData currencyLevelData2 = _star.GetScienceLevelData(80010004);
                    if (null != currencyLevelData && null != currencyLevelData2)
                    {
                        _speedText.text = string.Format("{0} {1}",
                            StringProvider.LoadString("ui", "副星产量界面", "@生产速度"),
                            (currencyLevelData.goldProduce * value / 100).ToString() + "/h");
                        _storeText.text = string.Format("{0} {1}",
                            StringProvider.LoadString("ui", "副星产量界面", "@最大库存"),
                            currencyLevelData2.goldStore.ToString());

                    }
                    break;
                case 3:
                    //装备材料
                    InstanceProductItem(305);
                    StarScienceLevelData equipmentLevelData = _star.GetScienceLevelData(80010003);
                    StarScienceLevelData equipmentLevelData2 = _star.GetScienceLevelData(80010006);
                    if (null != equipmentLevelData && null != equipmentLevelData2)
                    {
                        _speedText.text = string.Format("{0} {1}",
                            StringProvider.LoadString("ui", "副星产量界面", "@生产速度"),
                            (equipmentLevelData.equipmentMaterialProduce * value / 100).ToString() + "/h");
                        _storeText.text = string.Format("{0} {1}",
                            StringProvider.LoadString("ui", "副星产量界面", "@最大库存"),
                            equipmentLevelData2.equipmentMaterialStore.ToString());
                    }
                    break;
                case 4:
                    //boss材料
                    StarScienceLevelData bossLevelData = _star.GetScienceLevelData(80010002);
                    StarScienceLevelData bossLevelData2 = _star.GetScienceLevelData(80010005);
                    if (null != bossLevelData && null != bossLevelData2)
                    {
                        _speedText.text = string.Format("{0} {1}",
                            StringProvider.LoadString("ui", "副星产量界面", "@生产速度"),
                            (bossLevelData.bossMaterialProduce * value / 100).ToString() + "/h");
                        _storeText.text = string.Format("{0} {1}",
                            StringProvider.LoadString("ui", "副星产量界面", "@最大库存"),
                            bossLevelData2.bossMaterialStore.ToString());
                        // Adds one icon for every AttrType value from BossAssetKongJu through
                        // BossAssetFuChou inclusive; these icons appear only when both science
                        // entries exist.
                        for (AttrType i = AttrType.enmAttrType_BossAssetKongJu; i <= AttrType.enmAttrType_BossAssetFuChou; i++)
                        {
                            InstanceProductItem((int)i);
                        }
                    }
                    break;
            }
        }

        //instance产量界面生产物
        private void InstanceProductItem(int type)
        {
            // Clones the template image from the prefab, activates the copy under the icon
            // container, and resets its local transform and tint before assigning the sprite for
            // type.
            Image type1 = GameObject.Instantiate(_resourceImage);
            type1.gameObject.SetActive(true);
            type1.transform.SetParent(_resourceParent);
            type1.transform.localScale = Vector3.one;
            type1.transform.localPosition = Vector3.zero;
            type1.transform.localRotation = Quaternion.identity;
            type1.color = Color.white;
            type1.sprite = UIUtils.GetResourceSprite(type);
        }

        // 过会销毁
        private void Destroy()
        {
            // Destroys only this component; the soldier's GameObject stays.
            GameObject.Destroy(this);
        }
    }
}
