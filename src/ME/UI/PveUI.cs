/*
 * Drives the story stage-selection screen. Init clones one chapter panel per prefab and unlocks
 * the toggles of available chapters. It then switches to the last available chapter and clicks
 * that chapter's last available stage. A chapter toggle shows only its own panel and hides the
 * selection marker and the award panel. Stage clicks go through ClickPveButton, which moves the
 * shared marker onto the stage, replays the tweens and stores the chapter and stage ids.
 * OnAttactButton starts a battle with those ids and closes this screen and the battle selection
 * screen.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using pelvavio;
using ME.Localization;
using ME.Data;
using ME.Utils;
using ME.Entity;

namespace ME.UI
{
    public class PveUI : Frame
    {
        public List<Toggle> toggles;
        public Image[] locks;
        public Text chapterName;
        public ChapterUI[] chapterGos;
        public Transform chapterParent;
        public UguiTweenPosition awardTween;
        public Text goldAward;
        public Text elixirAward;
        public Image[] awardIcon;
        public Image[] awardQuality;
        public GameObject selectGo;
        public TweenScale tween;
        /// <summary>
        /// Clones are added in the same order as chapterGos, so index i in chapterUI, toggles and
        /// locks refers to the same chapter.
        /// </summary>
        private List<ChapterUI> chapterUI = new List<ChapterUI>();
        private int chapterId;
        private int stageId;
        private PveItem lastSelect;

        public void Init()
        {
            selectGo.SetActive(false);
            // The loop runs upward, so this ends as the highest available chapter index. For
            // example, if chapters 0 and 1 are available and chapter 2 is locked, it ends at 1.
            int is_avaiableindex = -1;
            for (int i = 0,size = chapterGos.Length; i < size; i++)
            {
                ChapterUI clone = Instantiate(chapterGos[i]);
                clone.SetChapterInfo();
                clone.clickHandle += ClickPveButton;
                clone.transform.SetParent(chapterParent);
                clone.transform.localScale = Vector3.one;
                // Clones start hidden; OnToggleValueChange shows the one whose toggle is on.
                clone.gameObject.SetActive(false);
                chapterUI.Add(clone);

                if (PlayerManager.mainStory.IsAvailable(i))
                {
                    toggles[i].interactable = true;
                    locks[i].gameObject.SetActive(false);
                    if (is_avaiableindex < i)//一般开启的章节最后一个，索引0开始
                    {
                        is_avaiableindex = i;
                    }
                }
                else
                {
                    toggles[i].interactable = false;
                    locks[i].gameObject.SetActive(true);
                }
            }
            
            toggles[is_avaiableindex].isOn = true;
            // Setting isOn raises onValueChanged only when the value changes, so invoking it here
            // makes sure the panel switch runs even if this toggle was already on.
            toggles[is_avaiableindex].onValueChanged.Invoke(true);

            // Walks the stages from the last one down and clicks the first available one, so the
            // highest unlocked stage becomes the initial selection.
            for (int i = chapterUI[is_avaiableindex].pveItems.Count - 1; i >= 0; i--)
            {
                if (PlayerManager.mainStory.IsAvailable(is_avaiableindex, i))
                {
                    chapterUI[is_avaiableindex].pveItems[i].OnItemClick();
                    break;
                }
            }
        }

        /// <summary>
        /// Shared click handler for every stage item in every chapter. Clicking the current
        /// selection again while it is shown does nothing, so the tweens are not restarted.
        /// </summary>
        void ClickPveButton(object sender, EventArgs e)
        {
            var button = sender as PveItem;
            if (lastSelect == button && selectGo.activeSelf)
            {
                return;
            }

            // Only the previously selected item gets SmallStar, and only when the selection moves
            // to a different item.
            if (lastSelect != null && lastSelect != button)
            {
                lastSelect.SmallStar();
            }

            lastSelect = button;
            // Turning the marker off and then on runs OnDisable and OnEnable on its components
            // again, even when it was already active.
            selectGo.SetActive(false);
            selectGo.SetActive(true);
            selectGo.transform.SetParent(button.transform);
            selectGo.transform.localPosition = Vector3.zero;
            selectGo.transform.localScale = new Vector3(32, 32, 0.8f);
            tween.ResetToBeginning();
            tween.PlayForward();

            awardTween.gameObject.SetActive(true);
            awardTween.ResetToBeginning();
            awardTween.PlayForward();
            SetPveInfo(button.chapter, button.index);
        }

        public void CloseAllUI()
        {
            // Frame-level close and destruction happen first, then the separate battle selection
            // screen is closed.
            Close();
            CloseBattleSelectUI();
        }

        public override void Close()
        {
            base.Close();
            // When the screen is wrapped in a UIProxy, the whole proxy object is destroyed so that
            // no empty wrapper stays behind.
            var proxy = gameObject.GetComponentInParent<UIProxy>();
            if (proxy != null)
            {
                DestroyImmediate(proxy.gameObject);
            }
            else
            {
                DestroyImmediate(gameObject);
            }
        }

        private void CloseBattleSelectUI()
        {
            IFrame battleSelectUI = UIManager.Find("战斗选择界面");
            battleSelectUI.Close();
        }

        private void SetPveInfo(int c, int s)
        {
            chapterId = c;
            stageId = s;
        }

        public void OnAttactButton()
        {
            // Uses the ids from the last stage click; both are still 0 if no stage was ever
            // clicked.
            GameStory.StartStoryBattle(chapterId, stageId);
            CloseAllUI();
        }

        public void OnToggleValueChange(Toggle toggle)
        {
            // Toggles in a group fire both when they turn off and when they turn on. Off events
            // are ignored, so only the newly selected chapter drives the switch.
            if (!toggle.isOn)
            {
                return;
            }

            int index = toggles.IndexOf(toggle);
            for (int i = 0, size = toggles.Count; i < size; i++)
            {
                chapterUI[i].gameObject.SetActive(i == index);
                if (index == i)
                {
                    chapterName.text = Strings.StoryName(index);
                }
            }

            // Because selectGo is now inactive, clicking the previously selected stage again
            // passes the early return in ClickPveButton.
            SetAttackButtonDisable();
        }

        private void SetAttackButtonDisable()
        {
            selectGo.SetActive(false);
            awardTween.gameObject.SetActive(false);
        }
    }
}
