/*
 * Shows a red marker on a SkillItem whenever it becomes enabled while RedPointUtils reports its
 * skill as new. It records that state under the key "Skill" plus the skill id, and hides the
 * marker when the item's icon button is clicked.
 */
using UnityEngine;

namespace ME.UI
{
    [RequireComponent(typeof(SkillItem))]
    public class SkillItemRedPoint : MonoBehaviour
    {
        public GameObject redpointGo;
        public UnityEngine.UI.Text countText;
        private SkillItem _skillItem;
        void Awake()
        {
            _skillItem = GetComponent<SkillItem>();
            _skillItem.iconbutton.onClick.AddListener(OnClick);
        }
        void OnClick()
        {
            redpointGo.SetActive(false);
        }
        void OnEnable()
        {
            if (_skillItem == null)
            {
                return;
            }
            if (RedPointUtils.IsSkillNew(_skillItem.skilldata))
            {
                redpointGo.SetActive(true);
                RedPointUtils.SetSaveState("Skill"+ _skillItem.skilldata.id);
            }
            else
            {
                redpointGo.SetActive(false);
            }
        }
    }
}
