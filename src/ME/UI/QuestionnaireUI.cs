/*
 * Shows the player one questionnaire question at a time. UpdateQuestion runs at Start and on every
 * PlayerManager.answerHandle event. It counts the answered questions and the unanswered ones at or
 * below the player's level, and picks the first eligible unanswered question. It then either fills
 * the screen through SetInfo or, when no question remains, removes PlanetSoldierNewTask from a
 * fixed soldier and closes the screen. Picking an option records its toggle, and OnAnswerQuestion
 * sends that option's index with SC_AnswerQuestion.
 */
using System;
using System.Collections.Generic;
using ME.Data;
using ME.Entity;
using ME.Utils;
using UnityEngine;
using UnityEngine.UI;
using pelvavio;
using ME.Localization;

namespace ME.UI
{
    public class QuestionnaireUI : Frame
    {
        public Text questionText;
        public Text[] optionTexts;
        public List<Toggle> optionsToggles;
        public Image continueImage;
        public Text continueText; 
        public GameObject rewardGo;
        public Text rewardText;
        public Image rewardImage;
        public ToggleGroup toggleGroup;
        public Text numText;

        /// <summary>
        /// _data is the question on screen, or null when none remains. _doneNum counts the answered
        /// questions, and _allNum counts the answered ones plus the unanswered ones at or below the
        /// player's level.
        /// </summary>
        private QuestionnaireData _data;
        private Toggle _toggle;
        private int _doneNum;
        private int _allNum;

        protected override void Start()
        {
            base.Start();
            // The handler is added in Start and removed in OnDestroy, so the static event no
            // longer refreshes a destroyed screen.
            PlayerManager.answerHandle += OnAnswerHandler;
            UpdateQuestion();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            PlayerManager.answerHandle -= OnAnswerHandler;
        }

        private void OnAnswerHandler(object ob, EventArgs ar)
        {
            UpdateQuestion();
        }

        private void UpdateQuestion()
        {
            // Counts and selection are rebuilt from scratch on every refresh.
            _data = null;
            _toggle = null;
            _doneNum = 0;
            _allNum = 0;
            GameData.ForEachQuestionnaireData(data =>
            {
                if (PlayerManager.IsQuestionDone(data.id))
                {
                    _doneNum++;
                    _allNum++;
                    return true;
                }

                // Unanswered questions above the player's level count toward neither total. For
                // example, with 5 questions, 2 answered and 1 above the player's level, _doneNum
                // is 2 and _allNum is 4, so the screen shows "3/4".
                if (data.level > PlayerManager.mainPlayer.level)
                {
                    return true;
                }

                // Keeps the first eligible question in enumeration order.
                if (_data == null)
                {
                    _data = data;
                }

                _allNum++;
                return true;
            });

            if (_data != null)
            {
                SetInfo();
            }
            else
            {
                PlanetSoldier soldier = GameStory.GetScene().FindSoldierById(63);
                if (soldier != null)
                {
                    PlanetSoldierNewTask _planetSoldierNewTask = soldier.GetComponent<PlanetSoldierNewTask>();
                    if (_planetSoldierNewTask != null)
                    {
                        GameObject.Destroy(_planetSoldierNewTask);
                    }
                }
                DestoryUI();
            }
        }

        private void SetInfo()
        {
            if (_data != null && !string.IsNullOrEmpty(Strings.GetQuestionnaireVars(_data.question, "text")))
            {
                questionText.text = Strings.GetQuestionnaireVars(_data.question, "text");
                // With allowSwitchOff false, the group will not let its last active toggle be
                // turned off. The flag is lifted while every option is reset, then restored so
                // that one option stays chosen after the player picks.
                toggleGroup.allowSwitchOff = true;
                for (int i = 0, size = optionsToggles.Count; i < size; i++)
                {
                    // Option text comes from _data.options at the toggle's position; an empty text
                    // hides that toggle.
                    string value = Strings.GetQuestionnaireVars(_data.options[i], "text");
                    if (!string.IsNullOrEmpty(value))
                    {
                        optionsToggles[i].gameObject.SetActive(true);
                        optionTexts[i].text = value;
                    }
                    else
                    {
                        optionsToggles[i].gameObject.SetActive(false);
                    }

                    optionsToggles[i].isOn = false;
                }
                toggleGroup.allowSwitchOff = false;

                // The button stays cyan until an option is chosen; OnToggleChange turns it white.
                continueImage.color = Color.cyan;
                continueText.text = StringProvider.LoadString("ui", "问卷界面", "@继续");
                rewardGo.SetActive(true);
                // Each entry overwrites the same image and text, so with several reward entries
                // only the last one enumerated is shown.
                foreach (var pair in _data.rewardDic)
                {
                    rewardImage.sprite = UIUtils.GetResourceSprite(pair.Key);
                    rewardText.text = pair.Value.ToString();
                }
                // The current question is numbered one past the answered count.
                numText.text = string.Format("{0}/{1}", _doneNum + 1, _allNum);

                // Only the last remaining question gets the finish label. For example, with
                // _doneNum 3 and _allNum 4 the screen shows "4/4" and the finish label.
                if (_doneNum == _allNum - 1)
                {
                    continueText.text = StringProvider.LoadString("ui", "问卷界面", "@完成");
                }
            }
            else
            {
                questionText.text = string.Empty;
                for (int i = 0, size = optionsToggles.Count; i < size; i++)
                {
                    optionsToggles[i].gameObject.SetActive(false);
                }

                continueImage.color = Color.white;
                
                continueText.text = StringProvider.LoadString("ui", "问卷界面", "@完成");
                rewardGo.SetActive(false);
            }
        }

        public void OnToggleChange(Toggle toggle)
        {
            if (!toggle.isOn)
            {
                return;
            }

            _toggle = toggle;
            continueImage.color = Color.white;
        }

        public void OnAnswerQuestion()
        {
            // With no question left, the button just closes the screen.
            if (_data == null)
            {
                DestoryUI();
                return;
            }

            // Pressing continue before any option is chosen does nothing.
            if (_toggle == null)
            {
                return;
            }

            if (_doneNum == _allNum)
            {
                DestoryUI();
            }

            // The answer sent is the chosen toggle's position in optionsToggles, the same index
            // SetInfo used into _data.options.
            PlayerManager.SC_AnswerQuestion(_data.id, optionsToggles.IndexOf(_toggle));
        }
    }
}
