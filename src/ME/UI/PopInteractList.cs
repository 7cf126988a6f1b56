/*
 * Shows a popup bubble of interaction buttons for one target id. Init stores the id, the button
 * types and the parallel action list. It then calls Redraw, which builds or reuses button objects
 * through UIUtils.ShowGrid and resizes the bubble and its shadow to the button count. Last, Init
 * shifts the bubble, shadow and button root up by adaptHeight times offsetRate. A click finds the
 * button's index in cachedBtnList and runs the action at that same index.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ME.Localization;
using ME.Entity;
using System;

namespace ME.UI
{
    public class PopInteractList : MonoBehaviour
    {
        public enum ButtonType
        {
            Inspector = 0,
            VisitHome = 1,
            AddFriend = 2,
        }
        /// <summary>
        /// Stays -1 until Init is called.
        /// </summary>
        protected int interactItemID = -1;
        /// <summary>
        /// 存储交互按钮的事件
        /// </summary>
        protected List<Action> todoList = new List<Action>();

        protected List<ButtonType> btnTypeList;

        public GameObject buttonTemplate;
        public Transform btnRoot;
        public SelfAdaptBubble bgBubble;
        public SelfAdaptBubble bgBubbleShadow;

        /// <summary>
        /// Reused across Init calls; its order gives the index that OnClickInteractButton uses to
        /// look up the action.
        /// </summary>
        private List<GameObject> cachedBtnList = new List<GameObject>();

        public void Init(int id, List<ButtonType> btnList, List<Action> todoList, float offsetRate)
        {
            interactItemID = id;
            this.todoList = todoList;
            btnTypeList = btnList;

            // Redraw must come first, because SetButtonAmount recomputes the adaptHeight read
            // below.
            Redraw();

            // With adaptHeight 150 and offsetRate 0.33, the bubble, shadow and buttons move to y
            // 49.5.
            float offsetHeight = bgBubble.adaptHeight * offsetRate;

            Vector2 offsetPos = this.bgBubble.GetComponent<RectTransform>().anchoredPosition;
            offsetPos.y = offsetHeight;
            this.bgBubble.GetComponent<RectTransform>().anchoredPosition = offsetPos;
            this.bgBubbleShadow.GetComponent<RectTransform>().anchoredPosition = offsetPos;
            this.btnRoot.GetComponent<RectTransform>().anchoredPosition = offsetPos;
        }

        protected virtual void Redraw()
        {
            // A null or empty list leaves the previous buttons and bubble size as they were.
            if (btnTypeList != null && btnTypeList.Count > 0)
            {
                // Sets each button's label from its type; a type with no case gets an empty label.
                Action<GameObject, ButtonType> modifyAction = delegate (GameObject obj, ButtonType btnType)
                {
                    string btnName = string.Empty;
                    switch (btnType)
                    {
                        case ButtonType.Inspector:
                            btnName = StringProvider.LoadString("ui", "交互列表选项", "@查看");
                            break;
                        case ButtonType.VisitHome:
                            btnName = StringProvider.LoadString("ui", "交互列表选项", "@访问");
                            break;
                        case ButtonType.AddFriend:
                            btnName = StringProvider.LoadString("ui", "交互列表选项", "@加好友");
                            break;
                    }

                    obj.GetComponent<PopInteractButton>().curText.text = btnName;
                    obj.SetActive(true);
                };

                UIUtils.ShowGrid<ButtonType>(btnTypeList, btnRoot, cachedBtnList, buttonTemplate, null, modifyAction);
                bgBubble.SetButtonAmount(btnTypeList.Count);
                bgBubbleShadow.SetButtonAmount(btnTypeList.Count);
            }
        }

        public void OnClickInteractButton(GameObject btnObj)
        {
            int index = cachedBtnList.IndexOf(btnObj);
            Action todoFunction = todoList[index];
            if (todoFunction != null)
            {
                todoFunction();
            }
        }
    }
}
