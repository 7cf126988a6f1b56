/*
 * Shows one story stage button: its name, lock icon, star material and star images, chosen by
 * whether the main story marks the stage available. SetInfo sets chapter, index and the Button
 * reference, so it must run before the item is used. OnItemClick plays the star scale tween and
 * raises clickHandle with the item as sender, and SmallStar plays that tween in reverse.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using ME.Localization;
using ME.Entity;

namespace ME.UI
{
    public class PveItem : MonoBehaviour
    {
        public Text stageName;
        public Image lockGo;
        public MeshRenderer starMesh;
        public GameObject starGo;
        public Image[] starsImage;

        public EventHandler clickHandle;

        public int chapter { get; set; }
        public int index { get; set; }

        private Button selectButton;

        private TweenScale starTween;

        void Awake()
        {
            if (starGo != null)
                starTween = starGo.GetComponent<TweenScale>();
        }

        public void SetInfo(int ch, int ex, Material open, Material close)
        {
            chapter = ch;
            index = ex;
            stageName.text = Strings.StoryName(chapter, index);

            selectButton = GetComponent<Button>();

            if (PlayerManager.mainStory.IsAvailable(chapter, index))  //难度之内
            {
                lockGo.gameObject.SetActive(false);
                starMesh.material = open;
                selectButton.interactable = true;

                if (starGo != null)
                    starGo.SetActive(true);

                // Each star image lights up while its index is below the earned count; with 2
                // stars and 3 images, the first two light up.
                int stars = PlayerManager.mainStory.GetStarsCount(chapter, index);

                for (int i = 0, icount = starsImage.Length; i < icount; i++)
                {
                    starsImage[i].sprite = AtlasFinder.LoadSprite(i < stars ? "星星高亮" : "星星灰态");
                }

            }
            else
            {
                // Locked stages show the lock, use the close material and cannot be pressed.
                lockGo.gameObject.SetActive(true);
                starMesh.material = close;
                selectButton.interactable = false;

                if (starGo != null)
                    starGo.SetActive(false);

            }
        }

        public void OnItemClick()
        {
            if (starGo != null)
                starTween.PlayForward();

            if (clickHandle != null)
                clickHandle(this, EventArgs.Empty);
        }

        public void SmallStar()
        {
            if (starGo != null)
                starTween.PlayReverse();
        }
    }
}
