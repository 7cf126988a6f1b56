/*
 * Runs the epic task dialogue. On enable it loads the scenario lines for the current task state,
 * fills in the task name, progress and rewards, and shows lines one at a time with left and right
 * NPC portraits. NextStory advances the queue, redrawing at once or after the speaker's disappear
 * tween, whose finish calls back into Redraw. When one line or none is left, the task info panel
 * opens, and its open tween's finish shows the buttons for the state. While enabled, it listens to
 * the scene Tick event to refresh a limited-time countdown.
 */
#region Using

using System;
using System.Collections;
using System.Collections.Generic;
using ME;
using ME.Entity;
using ME.Localization;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

#endregion

namespace ME.UI
{
    public class TaskUI : Frame
    {
        /// <summary>
        /// These values must match the integer order of the epic task's State, because both are
        /// compared as ints.
        /// </summary>
        public enum TaskState
        {
            UnAccepted,
            Accepted,
            Finished
        }

        public NPCScenarioItem leftNPCItem;
        public NPCScenarioItem rightNPCItem;

        public Text dialogText;

        public GameObject taskActionBtnRoot;
        public GameObject taskDoingBtnRoot;
        public GameObject taskCompleteBtnRoot;

        public GameObject taskInfoRoot;
        public GameObject missionComplete;
        public GameObject dialogClickArea;
        public GameObject timeCounter;
        public Text timerText;
        public Text taskName;
        public Text taskDesc;
        public Text taskProcess;

        public GameObject rewardGridRoot;
        public GameObject rewardItem;

        public TutorialGetItemUI rewardUI;
        public PlaySound npcAppearAudio;
        /// <summary>
        /// Holds the scenario lines still to show; the front entry is the one on screen.
        /// </summary>
        private Queue<ScenarioData> _scenarioQueue;
        /// <summary>
        /// The last line removed by NextStory, used to avoid re-animating a speaker who talks again
        /// on the same side.
        /// </summary>
        private ScenarioData preScenarioData;
        private List<GameObject> cachedObjs = new List<GameObject>();

        private const string PLAYERNAME = "{player}";
        private const string BEHAVIORCOLOR = "{exilecolor}";
        private const string PLAYERNAMECOLOR = "<color=#307BA6FF>{0}</color>";
        /// <summary>
        /// Serves both as the tween group for the panel and portrait appear animations and as the
        /// scenario actionFlag value that makes the speaker leave after its line.
        /// </summary>
        private const int DISPEARAFTERDIALOG = 0;
        /// <summary>
        /// The tween group for a portrait's disappear animation.
        /// </summary>
        private const int DISPEAR_ANIMATION = 3;
        private NPCScenarioItem speaker;
        private NPCScenarioItem listener;
        /// <summary>
        /// Set by NextStory while a disappear tween runs, so that only that tween's finish triggers
        /// Redraw.
        /// </summary>
        private bool npcDisappearFlag;

        protected override void Awake()
        {
            base.Awake();
            // These callbacks are wired once. The info panel's open tween finish shows the state
            // buttons, and either portrait's disappear tween finish continues the dialogue.
            UIUtils.GetTween(taskInfoRoot, DISPEARAFTERDIALOG).onFinished.Add(new EventDelegate(TaskInfoPanelOpenAnimationEnd));
            UIUtils.GetTween(leftNPCItem.gameObject, DISPEAR_ANIMATION).onFinished.Add(
                new EventDelegate(NPCPortraitDisappear));
            UIUtils.GetTween(rightNPCItem.gameObject, DISPEAR_ANIMATION).onFinished.Add(
                new EventDelegate(NPCPortraitDisappear));
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            // Init runs on every enable, so reopening the frame restarts the dialogue for the
            // task's current state.
            Init();
            var scene = GameStory.GetScene();
            if (scene != null)
                scene.RegisterEvt("Tick", _OnTaskTick, false);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            var scene = GameStory.GetScene();
            if (scene != null)
                scene.UnregisterEvt("Tick", _OnTaskTick);
        }

        static Action<GameObject, TaskRewardItem> ais;

        public void Init()
        {
            if (PlayerManager.curEpicTask == null)
                return;
            int scenarioID = PlayerManager.curEpicTask.ID;

            TaskData taskData = GameData.LoadTaskData(scenarioID);
            if (taskData == null)
            {
                Debug.LogError(scenarioID + "无任务配置!");
            }
            int state = (int)PlayerManager.curEpicTask.State;
            List<ScenarioData> scenarioIDs = null;
            // The dialogue list depends on the state: accept lines before acceptance, doing lines
            // while active, and hand-in lines once finished.
            switch (state)
            {
                case (int)TaskState.UnAccepted:
                    scenarioIDs = GameData.LoadScenarioData(taskData.dialogAccept);
                    break;
                case (int)TaskState.Accepted:
                    scenarioIDs = GameData.LoadScenarioData(taskData.dialogDoing);
                    break;
                case (int)TaskState.Finished:
                    scenarioIDs = GameData.LoadScenarioData(taskData.dialogHandIn);
                    break;
            }

            // Every part is hidden here and then revealed by Redraw and the tween callbacks.
            _scenarioQueue = new Queue<ScenarioData>(scenarioIDs);
            leftNPCItem.gameObject.SetActive(false);
            rightNPCItem.gameObject.SetActive(false);
            taskActionBtnRoot.SetActive(false);
            taskDoingBtnRoot.SetActive(false);
            taskCompleteBtnRoot.SetActive(false);
            taskInfoRoot.SetActive(false);

            taskName.text = StringProvider.LoadString("task", taskData.taskName);
            taskDesc.text = StringProvider.LoadString("task", taskData.taskDetail);
            string process = string.Empty;
            int procValue = PlayerManager.GetEpicTaskProcessValue();
            int max = 1;
            // Only target types 1 and 2 have a counted goal; other types use a goal of 1, so type
            // 3 progress is clamped to 1.
            if (taskData.target == 1 || taskData.target == 2)
            {
                max = taskData.tarNumber;
            }
            string targetDesc = StringProvider.LoadString("task", taskData.targetDetail);
            string d = procValue.ToString();
            //因副本/建筑任务不能重新累计，所以达到最大值时设还原最大值
            if (taskData.target == 3)
            {
                procValue = procValue > max ? max : procValue;
            }
            // Zero progress stays uncoloured. Partial progress is red and a reached goal is green;
            // for example, 4 of 10 shows a red 4 and 10 of 10 shows a green 10.
            if (procValue > 0)
            {
                if (procValue < max)
                {
                    d = "<color=#FF2828FF>" + procValue + "</color>";
                }
                else
                {
                    d = "<color=#8CFF14FF>" + procValue + "</color>";
                }
            }
            // The target text gets the coloured current value as {0} and the goal as {1}.
            process = string.Format(targetDesc, d, max);
            taskProcess.text = process;

            List<TaskRewardItem> showList = new List<TaskRewardItem>();
            // Each reward dictionary entry becomes one grid item, with the key as the id and the
            // value as the amount.
            foreach (var item in taskData.rewardDic)
            {
                showList.Add(new TaskRewardItem(item.Key, item.Value));
            }
            
            // Each grid object draws its reward through its CommonRewardItem component.
            var action = new System.Action<GameObject, TaskRewardItem>((obj, item) => { obj.GetComponent<CommonRewardItem>().DrawItem(item.rewardID, item.rewardAmount); });
            UIUtils.ShowGrid(showList, rewardGridRoot.transform, cachedObjs, rewardItem, null, action);

            Redraw();
        }

        private void Redraw()
        {
            if (_scenarioQueue.Count > 0)
            {
                // Peek is used here and not Dequeue, because only NextStory removes entries.
                var scenarioData = _scenarioQueue.Peek();
                // For side Left, the left portrait speaks and the right one listens; for side
                // Right it is the reverse.
                speaker = scenarioData.side == (int)Wing.Left ? leftNPCItem : rightNPCItem;
                listener = scenarioData.side == (int)Wing.Right ? leftNPCItem : rightNPCItem;

                // When the same NPC speaks on the same side as the previous line, only the text
                // changes, with no appear tween or sound.
                if (preScenarioData != null && preScenarioData.nid == scenarioData.nid &&
                    preScenarioData.side == scenarioData.side)
                {
                    dialogText.text = LoadDialogStr(scenarioData.dialogID);
                }
                else
                {
                    speaker.SetNPCID(scenarioData.nid, scenarioData.npcPortrait);
                    UIUtils.PlayTween(speaker.gameObject, DISPEARAFTERDIALOG);
                    speaker.gameObject.SetActive(true);
                    dialogText.text = LoadDialogStr(scenarioData.dialogID);
                    npcAppearAudio.Play();
                }
                var graphOfNPC = speaker.GetComponent<CanvasGroup>();
                if (graphOfNPC != null)
                {
                    // Alpha is set to 1 so that a reused portrait is fully visible.
                    graphOfNPC.alpha = 1;
                }
                speaker.SetFocusOnState(true);
                listener.SetFocusOnState(false);
            }
            // With only the last line on screen, or no lines left, the dialogue stops taking
            // clicks and the task info panel opens.
            if (_scenarioQueue.Count == 0 || _scenarioQueue.Count == 1)
            {
                if (listener != null)
                {
                    listener.gameObject.SetActive(false);
                }
                var lastFlag = _scenarioQueue.Count == 0;

                dialogClickArea.SetActive(false);
                taskInfoRoot.SetActive(true);

                // Refreshes the countdown right away instead of waiting for the next Tick.
                _OnTaskTick();

                var complete = PlayerManager.IsEpicTaskCompleted();

                missionComplete.SetActive(complete);

                UIUtils.PlayTween(taskInfoRoot, DISPEARAFTERDIALOG);

                // While the final line is still showing, its speaker stays focused but without the
                // continue arrow.
                if (!lastFlag)
                {
                    speaker.SetFocusOnState(true);
                    speaker.SetDialogArrow(false);
                }
            }
        }

        public void TaskInfoPanelOpenAnimationEnd()
        {
            // The button root is chosen from the state at the moment the panel's open tween ends.
            GameObject buttonRoot = null;
            int state = (int)PlayerManager.curEpicTask.State;
            switch (state)
            {
                case (int)TaskState.UnAccepted:
                    buttonRoot = taskActionBtnRoot;
                    break;
                case (int)TaskState.Accepted:
                    buttonRoot = taskDoingBtnRoot;
                    break;
                case (int)TaskState.Finished:
                    buttonRoot = taskCompleteBtnRoot;
                    break;
                default:
                    break;
            }

            taskActionBtnRoot.SetActive(state == (int)TaskState.UnAccepted);
            taskDoingBtnRoot.SetActive(state == (int)TaskState.Accepted);
            taskCompleteBtnRoot.SetActive(state == (int)TaskState.Finished);

            // Plays the chosen root's own UIPlayTween so its buttons animate in.
            buttonRoot.GetComponent<UIPlayTween>().Play(true);
        }

        public void NPCPortraitDisappear()
        {
            // Ignores disappear tweens that NextStory did not start.
            if (npcDisappearFlag)
            {
                Redraw();
                npcDisappearFlag = false;
            }
        }

        public void PlayTaskPanelShock()
        {
            // Plays tween group 20 on the info panel, plus the completion object's sound if it has
            // a PlaySound.
            UIUtils.PlayTween(taskInfoRoot, 20);

            var audio = missionComplete.GetComponent<PlaySound>();
            if (audio != null)
            {
                audio.Play();
            }
        }

        IEnumerator _PlayEffect()
        {
            // Jitters the panel every 0.02 s for about 0.1 s, then restores the start position.
            // The integer Random.Range(-1, 1) returns -1 or 0, so the offsets are -3 or 0 on x and
            // -2 or 0 on y.
            float lasttime = 0.1f;
            Vector3 startPos = taskInfoRoot.transform.localPosition;
            while (true)
            {
                if (lasttime <= 0)
                {
                    taskInfoRoot.transform.localPosition = startPos;
                    break;
                }
                taskInfoRoot.transform.localPosition = startPos + new Vector3(3 * Random.Range(-1, 1), 2 * Random.Range(-1, 1), 0);
                lasttime -= 0.02f;

                yield return new WaitForSeconds(0.02f);
            }

            yield return new WaitForSeconds(0.5f);
        }

        string LoadDialogStr(int id)
        {
            string str = StringProvider.LoadString("dialog", id.ToString());
            // {player} becomes the main player's name in the fixed colour. {exilecolor} becomes
            // the localized text keyed by the player's behaviour colour.
            str = str.Replace(PLAYERNAME, string.Format(PLAYERNAMECOLOR, PlayerManager.mainPlayer.name));
            str = str.Replace(BEHAVIORCOLOR, StringProvider.LoadString("ui", "行为颜色", PlayerManager.mainPlayer.GetBehaviorColor().ToString()));
            return str;
        }

        public void NextStory()
        {
            // The last entry is never dequeued here, so the final line stays on screen alongside
            // the task panel.
            if (_scenarioQueue.Count <= 1)
            {
                return;
            }
            // Stored before Dequeue so that Redraw can compare the next line's NPC and side
            // against it.
            preScenarioData = _scenarioQueue.Peek();
            _scenarioQueue.Dequeue();
            // A line whose actionFlag equals DISPEARAFTERDIALOG makes the speaker leave first.
            // Redraw then runs from NPCPortraitDisappear when the tween ends.
            if (preScenarioData.actionFlag != DISPEARAFTERDIALOG)
            {
                Redraw();
            }
            else
            {
                npcDisappearFlag = true;
                UIUtils.PlayTween(speaker.gameObject, DISPEAR_ANIMATION);
            }
        }

        public void AcceptTask()
        {
            var epicTaskID = PlayerManager.curEpicTask.ID;
            var targetData = GameData.LoadTaskData(epicTaskID);
            // A player below needLevel gets a message, and the UI closes without accepting the
            // task.
            if (PlayerManager.mainPlayer.level >= targetData.needLevel)
            {
                PlayerManager.AcceptMission(epicTaskID);
            }
            else
            {
                Messages.Show(StringProvider.LoadString("ui", "@不符合任务开启条件"));
            }
            CloseUI();
        }

        public void GetRewards()
        {
            var epicTaskID = PlayerManager.curEpicTask.ID;
            PlayerManager.FinishMission(epicTaskID);
            CloseUI();
        }

        public void CloseUI()
        {
            DestoryUI();
            // Also closes the NPC interaction frame found by name, if one is open; BackUI closes
            // only this frame.
            var npcInteractUI = UIManager.Find("交互界面") as NPCInteractUI;
            if (npcInteractUI != null)
            {
                npcInteractUI.CloseUI();
            }
        }

        public void BackUI()
        {
            DestoryUI();
        }

        void _OnTaskTick()
        {
            //倒计时时间
            PlayerManager.LimitedMissionTickState limitedTick = PlayerManager.curLimitedTickState;
            // The countdown shows only while a limited mission tick state exists.
            bool awake = limitedTick != null;
            if (limitedTick != null)
            {
                string floatMsg = string.Empty;
                // Prefix text is added only for StartTick and EndTick; other states show just the
                // time.
                if (limitedTick.tickState == PlayerManager.TickState.StartTick)
                {
                    floatMsg = StringProvider.LoadString("ui", "@关卡即将开始");
                }
                else if (limitedTick.tickState == PlayerManager.TickState.EndTick)
                {
                    floatMsg = StringProvider.LoadString("ui", "@关卡即将结束");
                }

                // Seconds left are rounded up; for example, 4.2 s left shows as 5.
                var timeLeft = (int)Math.Ceiling((limitedTick.tickTime - GameTime.now).TotalSeconds);
                // The time is red while waiting for StartTick and green for any other state.
                string color = limitedTick.tickState == PlayerManager.TickState.StartTick ? "<color=#FF280AFF>{0}</color>" : "<color=#8CFF14FF>{0}</color>";
                var timeStr = string.Format(color, GameTime.TimeToString(timeLeft));

                floatMsg += timeStr;
                timerText.text = floatMsg;
            }
            timeCounter.gameObject.SetActive(awake);
        }

        struct TaskRewardItem
        {
            public int rewardID;
            public int rewardAmount;

            public TaskRewardItem(int id, int amount)
            {
                rewardID = id;
                rewardAmount = amount;
            }
        }
    }
}
