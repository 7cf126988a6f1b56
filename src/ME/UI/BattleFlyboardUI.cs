/*
 * Shows buff notices that rise up the screen, drawing on a fixed pool of items. BattleFlyboardUI
 * clones itemCount items in Awake and queues the buff ids passed to Show. A repeating GetItem call
 * takes the oldest queued id whenever a free item exists, moves every item already in use up one
 * slot, and shows the new notice at slot 0. Each item fades and scales in and climbs 50 units per
 * slot. In this code isUse is cleared only by CanUse, which hides the item; while every item is in
 * use, ids wait in the queue.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace ME.UI
{
    using Localization = ME.Localization;

    public class BattleFlyboardItem : MonoBehaviour
    {
        /// <summary>
        /// GetItem picks the first item in list order whose flag is false.
        /// </summary>
        public bool isUse = false;
        public UguiTweenAlpha tweenAlpha;
        public TweenScale tweenScale;
        public UguiTweenPosition tweenPosition;
        public Image iconImage;
        public Text contentText;
        /// <summary>
        /// Slot number; 0 is the newest notice, and higher slots sit 50 units apart.
        /// </summary>
        int _index = 0;

        public void Show(int id,int index)
        {
            var data = GameData.LoadBuffData(id);
            if (data == null)
            {
                // An unknown id returns before isUse is set, so the item stays free.
                return;
            }
            _index = index;
            isUse = true;

            this.gameObject.SetActive(true);
            this.transform.localPosition = Vector3.zero;
            tweenAlpha.ResetToBeginning();
            tweenAlpha.PlayForward();
            tweenScale.ResetToBeginning();
            tweenScale.PlayForward();

            this.iconImage.sprite = AtlasFinder.LoadSprite(data.icon);
            // The title is wrapped in a rich-text colour tag and followed by a colon and the
            // description.
            contentText.text = string.Format("<color=#FDC933>{0}</color>:{1}",Strings.GetBuffVars(id,"text"),Strings.GetBuffVars(id,"desc"));
        }

        public void CanUse()
        {
            this.gameObject.SetActive(false);
            isUse = false;
            tweenAlpha.enabled = false;
            tweenScale.enabled = false;
            tweenPosition.enabled = false;
        }

        public void ChangeIndex()
        {
            // Moves one slot up: going from slot 1 to slot 2 tweens y from 50 to 100.
            _index ++;
            tweenPosition.from = new Vector3(0,50 * (_index - 1),0);
            tweenPosition.to = new Vector3(0, 50 * _index, 0);
            tweenPosition.ResetToBeginning();
            tweenPosition.PlayForward();
        }
    }

    public class BattleFlyboardUI : MonoBehaviour
    {
        List<BattleFlyboardItem> _itemList = new List<BattleFlyboardItem>();
        List<int> _show = new List<int>();
        public BattleFlyboardItem template;
        public Transform templateParent;
        public int itemCount = 3;

        void Awake()
        {
            for (int i = 0; i < itemCount;i++)
            {
                var noteItem = Object.Instantiate<BattleFlyboardItem>(template);
                noteItem.transform.SetParent(templateParent);
                noteItem.transform.localScale = Vector3.one;
                noteItem.transform.localPosition = Vector3.zero;
                noteItem.gameObject.SetActive(false);
                _itemList.Add(noteItem);
            }
            // Polls the queue from the first frame on, at the frame time measured during Awake.
            InvokeRepeating("GetItem",0,Time.deltaTime);
        }

        public void Show(int id)
        {
            _show.Add(id);
        }

        void GetItem()
        {
            if(_show.Count > 0)
            {
                BattleFlyboardItem item = null;
                for(int i = 0,count = _itemList.Count;i < count;i ++)
                {
                    if(!_itemList[i].isUse)
                    {
                        item = _itemList[i];
                        break;
                    }
                }

                if (item != null)
                {
                    // Existing notices are shifted before the new one is shown, so the new one
                    // takes slot 0 below them.
                    for (int i = 0, count = _itemList.Count; i < count; i++)
                    {
                        if(_itemList[i].isUse)
                        {
                            _itemList[i].ChangeIndex();
                        }
                    }
                    item.Show(_show[0],0);
                    // Dequeued only after a free item was found, so no id is lost while all items
                    // are busy.
                    _show.RemoveAt(0);
                }
            }
        }
    }
}
