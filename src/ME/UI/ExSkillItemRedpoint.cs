/*
 * Adds a new-skill red point to an ExSkillItem. It shows the point on enable if the skill is new
 * and hides it when the item's button is clicked.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace ME.UI
{
    [RequireComponent(typeof(ExSkillItem))]
    public class ExSkillItemRedPoint : MonoBehaviour
    {
        public GameObject redpointGo;
        public Text countText;

        private ExSkillItem _exskillItem;

        private void Awake()
        {
            _exskillItem = GetComponent<ExSkillItem>();
            _exskillItem.iconbutton.onClick.AddListener(OnClick);
        }

        private void OnClick()
        {
            redpointGo.SetActive(false);
        }

        private void OnEnable()
        {
            // Awake runs before the first OnEnable, so this guard only matters if Awake did not
            // set the field.
            if (_exskillItem == null)
                return;

            if (RedPointUtils.IsSkillNew(_exskillItem.skilldata))
            {
                redpointGo.SetActive(true);
                // The key "Skill" plus the skill id is recorded through SetSaveState as soon as
                // the point is shown.
                RedPointUtils.SetSaveState("Skill" + _exskillItem.skilldata.id);
            }
            else
            {
                redpointGo.SetActive(false);
            }
        }
    }
}
