/*
 * Renders one equipment property rule as a line of text plus a progress slider toward the rule's
 * maximum. When a rule is updated to a higher value than the previous call's, it flashes the gain
 * as "+n".
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using ME.Entity;

namespace ME.UI
{
	public class EquipStrongRule : MonoBehaviour
	{
		public Text    rule;
		public Slider  slider;
		public SliderHighlight sliderHighlight;
		public Image   image;
		public GameObject maxGo;
		public Text addText;
		public UITweener addTweener;

		private PropertyRuleData _r;

		/// <summary>
		/// Returns true only when the rule's x has reached proto.x2; for example, x 5 over x2 10
		/// fills the slider to 0.5 and returns false. Null inputs or a missing proto also return
		/// false.
		/// </summary>
		public bool SetWeaponInfo(PlayerEquip equipment, PropertyRuleData r)
		{
			if (equipment == null || r == null)
			{
				return false;
			}

			// Example: a previous x of 3 and a new x of 5 shows "+2". On the first call there is
			// no previous rule, so nothing is shown.
			if (_r != null && r.x > _r.x)
			{
				addText.gameObject.SetActive(true);
				addText.text = "+" + (r.x - _r.x);

				addTweener.ResetToBeginning();
				addTweener.PlayForward();
			}

			_r = r;

			var proto = GameData.FindPropertyRuleProto(r.id);

			if (proto != null)
			{
				slider.value = (float)(r.x) / (float)(proto.x2);

				if (r.x >= proto.x2)
				{
					image.color = new Color32(0xff, 0xff, 0x39, 0xff);
					maxGo.SetActive(true);
					sliderHighlight.enabled = false;
				}

				var attribute = Localization.StringProvider.LoadString("ui", "装备Tip", string.Format("{0} Damage:", equipment.damageType.ToString()));
				var attributeValue= Strings.GetEquipVars(equipment, "power");
				var str = attribute + attributeValue;

				rule.text = str;

				return (r.x >= proto.x2);
			}

            return false;
		}

		/// <summary>
		/// Uses the same progress and gain handling as SetWeaponInfo, but the text comes from the
		/// escaped rule with a leading '#' removed.
		/// </summary>
		public bool SetInfo(PropertyRuleData r)
		{
			if (r == null)
			{
				return false;
			}

			if(_r != null && r.x > _r.x)
            {
				addText.gameObject.SetActive(true);
				addText.text = "+" + (r.x - _r.x);

				addTweener.ResetToBeginning();
				addTweener.PlayForward();
			}

			_r = r;

			var proto = GameData.FindPropertyRuleProto(r.id);

			if (proto != null)
			{
				var str = Strings.Escape(r, false);
				if(str[0] == '#') { str = str.Remove(0, 1); }
				rule.text = str;
				slider.value = (float)(r.x) / (float)(proto.x2);

				if (r.x >= proto.x2)
				{
					image.color = new Color32(0xff, 0xff, 0x39, 0xff);
					maxGo.SetActive(true);
					sliderHighlight.enabled = false;
				}

				return (r.x >= proto.x2);
			}

			return false;
		}

	}
}
