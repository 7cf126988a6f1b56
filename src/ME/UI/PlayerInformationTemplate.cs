/*
 * A player info popup that stores a character id and scales itself in or out with a tween.
 */
using UnityEngine;
using UnityEngine.UI;
using ME.Entity;

namespace ME.UI
{
    public class PlayerInformationTemplate : MonoBehaviour
    {
        /// <summary>
        /// int.MinValue marks that no character has been set yet.
        /// </summary>
        private int charid = int.MinValue;

        public TweenScale tweenscale;
        public GameObject visitGo;
        public GameObject addfriendGo;
        public GameObject addguildGo;

        public int charId
        {
            get { return charid; }
        }

        public void SetPlayerInfo(int charid, int type, bool isopen)
        {
            this.charid = charid;
            PlayerTween(isopen);
        }

        public void OnClose()
        {

        }

        public void OnVisitButton()
        {

        }

        public void OnAddFriendButton()
        {

        }

        public void OnAddGuildButton()
        {

        }

        private void PlayerTween(bool open)
        {
            // Opening scales from zero to one and closing scales from one to zero. Resetting first
            // makes the tween restart from its from value on each call.
            tweenscale.from = open ? Vector3.zero : Vector3.one;
            tweenscale.to = !open ? Vector3.zero : Vector3.one;
            tweenscale.ResetToBeginning();
            tweenscale.PlayForward();
        }
    }
}
