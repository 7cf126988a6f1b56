/*
 * Shows a deputy star's production panel: star name, hourly output, storage sliders, a warning
 * flag, and a 3D actor preview. Start finds the star holding the current scene, subscribes to its
 * status changes and fills the panel. Each status change destroys the created items and sliders
 * and builds them again. The star id chooses the resource types and the two science level entries
 * that are read. Init rebuilds the actor preview independently of the resource panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using ME.Entity;
using ME.Media.Actor;
using System;
using ME.Media.Fx;

namespace ME.UI
{
    public class DeputyStarResourceUI : BuildingUI
    {
        public Transform actorParent;
        public Text starName;
        public ResourceItem resourceItem;
        public Transform resourceItemParent;
        public Text produceSpeed;
        public GameObject warningGo;
        public ResourceSlider resourceSlider;
        public Transform resourceSliderParent;
        /// <summary>
        /// Production percentage: 100 in normal status, otherwise the star data's downValue.
        /// </summary>
        int _slow;
        PlayerStar _star;
        ActorProxy _actorProxy;
        /// <summary>
        /// With no scene the panel stays empty; with no star holding the scene, SetStarResourceInfo
        /// returns at once.
        /// </summary>
        protected override void Start()
        {
            base.Start();
            ME.Scene.PlanetScene scene = GameStory.GetScene();
            if (scene != null)
            {
                _star = PlayerManager.mainPlayer.GetStarBySceneID(scene.id);
                if (_star != null)
                {
                    _star.statusChangeHandler += StatusChange;
                }
                SetStarResourceInfo();
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (_star != null)
            {
                _star.statusChangeHandler -= StatusChange;
            }
        }

        // actor仍然需要mask这一层，所以用layerName
        public override void Init()
        {
            if (_actorProxy != null)
            {
                // Destroying the previous actor at once keeps repeated Init calls from stacking
                // actors.
                GameObject.DestroyImmediate(_actorProxy.gameObject);
            }
            ActorData data = soldier.data.GetActorData(soldier.level);

            _actorProxy = ActorProxyUtils.Create(data);
            ActorHelper.ReplaceShaders(_actorProxy);
            _actorProxy.AddFilter(new ParticleSystemFilter(50f)); //ui上的特效调整resolution
            _actorProxy.localPosition = data.positionOffset;
            _actorProxy.localRotation = Quaternion.Euler(new Vector3(-24, 0, 0));
            _actorProxy.layerName = "UI";
            // A scale2d of 0 is treated as unset and gives 1.
            _actorProxy.scale = data.scale2d != 0 ? data.scale2d : 1.0f;

            Transform tr = _actorProxy.transform;
            tr.parent = actorParent;
            tr.localScale = new Vector3(50f, 50f, 0.5f);
            tr.localPosition = new Vector3(0f, -56, -3.0f); //position使用世界坐标，GameStory使用的是building View的局部坐标
            _actorProxy.enabled = true;
            _actorProxy.CrossFade("idle");
        }

        void SetStarResourceInfo()
        {
            if (_star == null)
                return;
            // Example: downValue 60 and a base output of 7 give 7*60/100 = 4 after integer
            // division.
            _slow = _star.status == pelvavio.game.ClientProduceStatus.enmClientProduceStatus_Normal ? 100 : _star.data.downValue;
            // For ids 2, 3 and 4, the first science level id gives output and the second gives the
            // storage cap. Any other id sets neither name nor items, only the warning.
            switch (_star.id)
            {
                case 2:
                    starName.text = Strings.GetStarVars(_star.data, "text");
                    InstanceProductItem(301);
                    Scene.StarScienceLevelData data1 = _star.GetScienceLevelData(80010001);
                    Scene.StarScienceLevelData data2 = _star.GetScienceLevelData(80010004);
                    if (data1 != null && data2 != null)
                    {
                        produceSpeed.text = (data1.goldProduce * _slow / 100).ToString() + "/h";
                        long own = PlayerManager.mainPlayer.GetStarResource(301);
                        InstaceProductSlider(301, own, data2.goldStore);
                    }
                    break;
                case 3:
                    starName.text = Strings.GetStarVars(_star.data, "text");
                    InstanceProductItem(305);//设备材料
                    Scene.StarScienceLevelData data3 = _star.GetScienceLevelData(80010003);
                    Scene.StarScienceLevelData data4 = _star.GetScienceLevelData(80010006);
                    if (data3 != null && data4 != null)
                    {
                        produceSpeed.text = (data3.equipmentMaterialProduce * _slow / 100).ToString() + "/h";
                        long own = PlayerManager.mainPlayer.GetStarResource(305);
                        InstaceProductSlider(305, own, data4.equipmentMaterialStore);
                    }
                    break;
                case 4:
                    starName.text = Strings.GetStarVars(_star.data, "text");
                    Scene.StarScienceLevelData data5 = _star.GetScienceLevelData(80010002);
                    Scene.StarScienceLevelData data6 = _star.GetScienceLevelData(80010005);
                    if (data5 != null && data6 != null)
                    {
                        produceSpeed.text = (data5.bossMaterialProduce * _slow / 100).ToString() + "/h";
                        // One item and one slider for each enum value in this contiguous range,
                        // all sharing the same storage cap.
                        for (pelvavio.AttrType i = pelvavio.AttrType.enmAttrType_BossAssetKongJu; i <= pelvavio.AttrType.enmAttrType_BossAssetFuChou; i++)
                        {
                            InstanceProductItem((int)i);
                            long own = PlayerManager.mainPlayer.GetStarResource((int)i);
                            InstaceProductSlider((int)i, own, data6.bossMaterialStore);
                        }
                    }
                    break;
            }
            // Only Slow status shows the warning, while any non-normal status uses downValue.
            warningGo.SetActive(_star.status == pelvavio.game.ClientProduceStatus.enmClientProduceStatus_Slow);
        }

        /// <summary>
        /// Advances the slider by one every 3600/speed seconds until value passes all; speed 120
        /// steps every 30 s.
        /// </summary>
        IEnumerator UpdataResourceValue(ResourceSlider slider, long value, int speed, int all)
        {
            while (value <= all)
            {
                slider.SetSliderValue(value++, all);
                yield return new WaitForSeconds(3600f / speed);
            }
        }

        void InstanceProductItem(int type)
        {
            ResourceItem clone = GameObject.Instantiate<ResourceItem>(resourceItem);
            clone.gameObject.SetActive(true);
            // SetParent keeps the world position, so local position and scale are reset
            // afterwards.
            clone.transform.SetParent(resourceItemParent);
            clone.transform.localPosition = Vector3.zero;
            clone.transform.localScale = Vector3.one;
            clone.SetResourceInfo(type);
        }

        ResourceSlider InstaceProductSlider(int type, long own, long all)
        {
            ResourceSlider clone = GameObject.Instantiate<ResourceSlider>(resourceSlider);
            clone.gameObject.SetActive(true);
            clone.transform.SetParent(resourceSliderParent);
            clone.transform.localPosition = Vector3.zero;
            clone.transform.localScale = Vector3.one;
            clone.SetResourceInfo(type, own, all);
            return clone;
        }

        /// <summary>
        /// DestroyImmediate removes the child at once, so childCount drops and index 0 moves to the
        /// next child.
        /// </summary>
        void ClearGameObject()
        {
            StopAllCoroutines();
            while (resourceItemParent.childCount > 0)
            {
                Transform child = resourceItemParent.GetChild(0);
                GameObject.DestroyImmediate(child.gameObject);
            }
            while (resourceSliderParent.childCount > 0)
            {
                Transform child = resourceSliderParent.GetChild(0);
                GameObject.DestroyImmediate(child.gameObject);
            }
        }

        /// <summary>
        /// Rebuilds from scratch so items and sliders from the previous status are not duplicated.
        /// </summary>
        void StatusChange(object ob, EventArgs ar)
        {
            ClearGameObject();
            SetStarResourceInfo();
        }

        public void OnSlowDownButton()
        {
            // The resulting status change returns through statusChangeHandler and rebuilds the
            // panel.
            if (_star != null)
                _star.SC_ResetStatus();
        }
    }
}
