/*
 * Shows the text and optional image of a stele scene object and records the object as unlocked
 * when closed. InitUI loads SceneObjectData by the soldier's id, localizes the text with data.text
 * as the key, and hides the image when the sprite path is empty. CloseUI must follow InitUI,
 * because the save step reads the stored object's id.
 */
using ME.Assets;
using ME.Data;
using ME.Entity;
using ME.Localization;
using ME.UI;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace ME.UI
{
    public class SteleUI : Frame
    {
        public RawImage steleImage;
        public Text steleText;

        private PlanetSoldier _sceneObj;

        // Use this for initialization
        protected override void Awake()
        {
            // Clears the image and text so nothing from the prefab shows before InitUI fills them.
            base.Awake();

            steleImage.texture = null;
            steleText.text = String.Empty;
        }

        public void InitUI(PlanetSoldier _sceneObj)
        {
			int id = _sceneObj.id;
            this._sceneObj = _sceneObj;

            //设置文本和图片
            SceneObjectData data = GameData.LoadSceneObjectData(id);
            // With no data for the id, the text stays empty and the image keeps no texture, as
            // Awake left them.
            if (data != null)
            {
                steleText.text = StringProvider.LoadString("scene_object", "content", data.text.ToString());
                string spritePath = data.spritePath;
                if (!string.IsNullOrEmpty(spritePath))
                {
                    // The texture is requested with PriorityValue(true) and cast right away.
                    Asset asset = RequestActivity.CreateAsset<Texture>(spritePath, Asset.PriorityValue(true));
                    steleImage.texture = asset.Cast<Texture>();
                    steleImage.SetNativeSize();
                    steleImage.gameObject.SetActive(true);
                }
                else 
                {
                    steleImage.gameObject.SetActive(false);
                }
            }
        }

        public void CloseUI()
        {
            // The unlock is saved before DestoryUI runs.
            UpdateSceneObjectSaveData();
            DestoryUI();
        }

        protected void UpdateSceneObjectSaveData()
        {
            LocalSaveDataUtils.SetUnlockedSceneObjectSave(_sceneObj.id);
        }
    }
}
