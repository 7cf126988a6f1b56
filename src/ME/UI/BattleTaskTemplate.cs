/*
 * Shows one battle task row, rewriting its text on each change and, once achieved, turning it
 * green and checked on success or red and unchecked on a loss.
 */
using System;
using ME.Scene;
using UnityEngine;
using UnityEngine.UI;

namespace ME.UI
{
	public class BattleTaskTemplate : MonoBehaviour
	{
		public Toggle finishedToggle;
        public Text contentText;

        private PlanetTask _task;

        private void OnDestroy()
        {
	        // Detaches so the task's events no longer reach a destroyed row.
	        if (_task != null) {
				_task.Changed -= OnTaskChanged;
				_task.Achieved -= OnTaskAchieved;
	        }
        }

		public void SetTask(PlanetTask task)
		{
			if (task == null) {
				return;
			}
			_task = task;

			// Removing before adding keeps a repeated SetTask with the same task from subscribing
			// twice.
			_task.Changed -= OnTaskChanged;
			_task.Changed += OnTaskChanged;

			_task.Achieved -= OnTaskAchieved;
			_task.Achieved += OnTaskAchieved;

			OnTaskChanged(_task, EventArgs.Empty);
		}

		private void OnTaskChanged(object sender, EventArgs e) {
			PlanetTask task = sender as PlanetTask;
			// The text is rebuilt from empty each time, with a failure prefix and red colour for a
			// lost task.
			if (task != null && task.result == EBattleResult.Lose) {
                contentText.text = "失败:";
				contentText.color = Color.red;
			} else {
				contentText.text = string.Empty;
			}
				
            contentText.text += Strings.Escape(task);
		}

		private void OnTaskAchieved(object sender, EventArgs e) {
			PlanetTask task = sender as PlanetTask;
			if (task == null) {
				return;
			}
            if (task.result == EBattleResult.Lose) {
				Fail();
			}
			else {
				Success();
			}
		}

		private void Success() {
	        finishedToggle.isOn = true;
			contentText.color = Color.green;
		}

		private void Fail() {
	        finishedToggle.isOn = false;
			contentText.color = Color.red;
		}
	}
}
