/*
 * One slot in a resource bar: icon, count, hover bubble and a color for full storage.
 * SetMaterialInfo stores the id and count and draws them. The count turns fullColor when it
 * reaches the storage limit, both at setup and whenever the optional ResourceChanger finishes a
 * change. The id equal to BossAssetClass in MainUISystemUnlock shows a localized label instead of
 * a number, which is reloaded when the localization changes.
 */
namespace ME.UI
{
    using ME;
    using ME.Entity;
    using ME.Localization;
    using System;
    using System.Collections;
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;

    public class OwnResourceItem : MonoBehaviour, IPointerEnterHandler, IEventSystemHandler, IPointerExitHandler
    {
        public Image resourceType;
        public Text resourceCount;
        public Image fullImage;
        public Color fullColor;
        public RectTransform offestTransfrom;
        public GameObject cutlineGo;
        public OwnResourceBubble bubble;
        public ResourceChanger changer;

        private void Awake()
        {
            if (this.changer != null)
            {
                this.changer.changeEndEvent += new Action<int>(this.HandleOnChangerChangeEndEvent);
            }
            StringProvider.LocalizationChanged += new EventHandler(this._OnLocalizationChanged);
            this.fullImage.gameObject.SetActive(false);
        }

        private void OnDestroy()
        {
            StringProvider.LocalizationChanged -= new EventHandler(this._OnLocalizationChanged);
        }

        private void _OnLocalizationChanged(object ob, EventArgs ar)
        {
            if (this.id == 0x1004)
            {
                this.resourceCount.text = StringProvider.LoadString("ui", "@魂石");
            }
        }

        /// <summary>
        /// Reaching the limit exactly counts as full: with a limit of 1000, a value of 1000 gets
        /// fullColor and 999 gets white.
        /// </summary>
        private void HandleOnChangerChangeEndEvent(int value)
        {
            if (value >= PlayerManager.mainPlayer.GetResourceToplimit(this.id))
            {
                this.resourceCount.color = this.fullColor;
            }
            else
            {
                this.resourceCount.color = Color.white;
            }
        }

        /// <summary>
        /// The bubble is activated first and its contents are filled one frame later by the
        /// coroutine.
        /// </summary>
        public void OnPointerEnter(PointerEventData eventData)
        {
            this.bubble.gameObject.SetActive(true);
            base.StartCoroutine(this._SetBuffBubbleImageSize());
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            this.bubble.gameObject.SetActive(false);
        }

        public void RefresFullState()
        {
            if (!this.changer.isChanging)
            {
            }
        }

        public void SetCutlineVisable(bool vision)
        {
            this.cutlineGo.SetActive(vision);
        }

        public void SetMaterialInfo(int id, int count)
        {
            this.SetMaterialInfo(id, count, true);
        }

        /// <summary>
        /// The item config supplies the icon when a record exists for the id; otherwise the id is
        /// treated as a resource. For example, a count of 5 shows "x5", or "5" when hasX is false.
        /// </summary>
        public void SetMaterialInfo(int id, int count, bool hasX)
        {
            this.id = id;
            this.count = count;
            this.resourceCount.text = (hasX ? "x" : string.Empty) + count;
            ItemBaseData data = GameData.LoadItemBaseData(id);
            this.resourceType.sprite = (data == null) ? UIUtils.GetResourceSprite(id) : AtlasFinder.LoadSprite(data.icon);
            if (id == 0x1004)
            {
                this.resourceCount.text = StringProvider.LoadString("ui", "@魂石");
            }
            else
            {
                this.HandleOnChangerChangeEndEvent(count);
            }
        }

        public void SetOffest(Vector3 offest)
        {
            RectTransform offestTransfrom = this.offestTransfrom;
            offestTransfrom.localPosition += offest;
        }

        /// <summary>
        /// Yielding 1 waits a single frame. The bubble is then placed 145 units left of this item's
        /// local position and filled for the current id.
        /// </summary>
        private IEnumerator _SetBuffBubbleImageSize()
        {
            yield return 1;
            this.bubble.transform.localPosition = base.transform.localPosition + new Vector3(-145f, 0f, 0f);
            this.bubble.SetResourceInfo(this.id);
        }

        public int id { get; set; }

        public int count { get; set; }
    }
}
