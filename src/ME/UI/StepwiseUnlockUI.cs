/*
 * Plays the unlock presentation for the first pending stepwise-unlock entry. Start finds the main
 * UI's MainUISystemUnlock and then calls Redraw, which shows the system icon with an effect and,
 * after two seconds, tweens it toward that system's button on the main screen. MoveAnimeDone
 * reveals the real button and opens a speaker dialog taken from the entry's config. Clicking the
 * dialog closes this frame. Redraw needs systemUnlock to be set, so the order of steps in Start
 * matters.
 */
namespace ME.UI
{
    using ME;
    using ME.Entity;
    using ME.Localization;
    using System;
    using System.Collections;
    using UnityEngine;
    using UnityEngine.UI;

    public class StepwiseUnlockUI : Frame
    {
        public UguiTweenPosition tweenPosition;
        public TweenScale tweenScale;
        public UIItemTemplate item;
        public GameObject systemRoot;
        public Image systemImage;
        public Text systemText;
        public GameObject systemFx;
        public GameObject resourceFx;
        public TutorialUIDialog dialog;
        private MainUISystemUnlock systemUnlock;
        private int systemID;
        private StepwiseUnlockData curData;

        private IEnumerator DelayMove(UIPlayTween tween, float time)
        {
            yield return new WaitForSeconds(time);
            tween.Play(true);
            this.systemFx.gameObject.SetActive(false);
            this.resourceFx.gameObject.SetActive(false);
        }

        private void HandleOnClickEvent(object sender, EventArgs e)
        {
            base.DestoryUI();
        }

        public void MoveAnimeDone()
        {
            this.tweenPosition.gameObject.SetActive(false);
            this.systemUnlock.DisplaySystemBtn(this.systemID, true);
            string speaker = StringProvider.LoadString("soldier", "名字", this.curData.speakerNPCID.ToString());
            string content = StringProvider.LoadString("dialog", this.curData.speakerDialog.ToString());
            this.dialog.SetDialog(speaker, this.curData.speackerPortrait, string.Empty, content, true, true);
            this.dialog.gameObject.SetActive(true);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            this.dialog.clickHandler -= new EventHandler(this.HandleOnClickEvent);
        }

        public void Redraw()
        {
            // A result of -1 means nothing is pending, and the frame is left as it is.
            int firstUnlockItem = PlayerManager.GetFirstUnlockItem(true);
            if (firstUnlockItem != -1)
            {
                this.curData = GameData.LoadStepwiseUnlockData(firstUnlockItem);
                this.systemID = this.curData.system;
                Image image = this.systemUnlock.GetSystemImage(this.systemID);
                // Resource unlocks other than the cup value use the resource sprite at a fixed
                // 120x120, together with resourceFx. Everything else copies the sprite of the
                // main-screen button image at 1.5 times its native size, together with systemFx.
                bool flag = (this.curData.type == 3) && (this.curData.system != 0x193);
                if (flag)
                {
                    this.systemImage.sprite = UIUtils.GetResourceSprite(this.systemID);
                    this.systemImage.rectTransform.sizeDelta = new Vector2(120f, 120f);
                }
                else
                {
                    this.systemImage.sprite = image.sprite;
                    this.systemImage.SetNativeSize();
                    this.systemImage.rectTransform.sizeDelta *= 1.5f;
                }
                this.systemFx.gameObject.SetActive(!flag);
                this.resourceFx.gameObject.SetActive(flag);
                // The helper object takes the button's world position, and SetParent keeps that
                // world position by default. Its localPosition therefore gives the button's place
                // in the tween's parent space, and the tween runs from that space's origin to it,
                // flattened to z 0.
                GameObject target = new GameObject("target");
                target.transform.position = image.transform.position;
                target.transform.SetParent(this.item.transform.parent);
                this.tweenPosition.to = target.transform.localPosition;
                this.tweenPosition.from = Vector3.zero;
                this.tweenPosition.to.z = 0f;
                this.tweenPosition.from.z = 0f;
                UIPlayTween tween = this.tweenPosition.GetComponent<UIPlayTween>();
                base.StartCoroutine(this.DelayMove(tween, 2f));
            }
        }

        protected override void Start()
        {
            base.Start();
            MainUI target = UIManager.Find("主界面") as MainUI;
            this.systemUnlock = target.GetComponent<MainUISystemUnlock>();
            this.dialog.clickHandler += new EventHandler(this.HandleOnClickEvent);
            this.Redraw();
        }
    }
}
