/*
 * Rebuilds the scene's task list on each enable: one row plus a split line per task not flagged
 * Hidden, then hides the trailing split line, or the whole panel when nothing is listed.
 */
using ME.Scene;
using UnityEngine;
using UnityEngine.UI;

namespace ME.UI
{
	public class BattleTasks : MonoBehaviour
	{
		public BattleTaskTemplate taskTemplate;
		public Image splitLineTemplate;
		public RectTransform taskParent;

		private PlanetScene _scene;

		/// <summary>
		/// Removes earlier rows and rebuilds on every enable.
		/// </summary>
		private void OnEnable()
		{
			_scene = GameStory.GetScene();
			for (int i = taskParent.childCount - 1; i >= 0; i--) {
				Transform child = taskParent.GetChild(i);
				// Detaching first matters because Destroy only takes effect at frame end, and
				// SetTasks counts children right away.
				child.SetParent(null, false);
				Destroy(child.gameObject);
			}
			SetTasks();
		}

		private void SetTasks()
		{
			for (int i = 0, cnt = _scene.taskCount; i < cnt; i++) {
				PlanetTask task = _scene.GetTask(i);
				if ((task.hint & ETaskHint.Hidden) != 0) {
					continue;
				}

				BattleTaskTemplate go = Instantiate(taskTemplate);
				go.transform.SetParent(taskParent, false);
				go.SetTask(task);
				Image splitLine = Instantiate(splitLineTemplate);
				splitLine.transform.SetParent(taskParent, false);
				splitLine.gameObject.SetActive(true);
			}
			// With at least one task listed, the last child is always a split line.
			gameObject.SetActive(taskParent.childCount > 0);
			if (taskParent.childCount > 0) {
				taskParent.GetChild(taskParent.childCount - 1).gameObject.SetActive(false);
			}
		}
	}
}
