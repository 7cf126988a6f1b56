/*
 * Button for the role info screen that sets its localized label from an action type and forwards
 * clicks to an assignable callback.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using ME.Localization;

namespace ME.UI
{
    public class RoleInfoActionButton : MonoBehaviour
    {
        public Text buttonText;  
        public Action clickEvent;

        /// <summary>
        /// Only DelFriend has a label key. Any other action type looks up an empty key in the "ui"
        /// table's role info section.
        /// </summary>
        public void SetButton(RoleInfoUI.ActionType actionType)
        {
            string key = string.Empty;
            switch (actionType)
            {
                case RoleInfoUI.ActionType.DelFriend:
                    key = "@删除好友";
                    break;
            }
            this.buttonText.text = StringProvider.LoadString("ui", "其他角色信息界面", key);
        }

        /// <summary>
        /// Does nothing while no callback is assigned.
        /// </summary>
        public void OnClick()
        {
            if (this.clickEvent != null)
            {
                this.clickEvent();
            }
        }
    }
}
