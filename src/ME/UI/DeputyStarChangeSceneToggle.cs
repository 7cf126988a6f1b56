/*
 * On wake, shows the icon and localized name for the serialized scene kind, looking the name up by
 * the kind's integer value.
 */
namespace ME.UI {
	using UnityEngine;
	using ME.Scene;
	using ME.Localization;
	using UnityEngine.UI;

	public class DeputyStarChangeSceneToggle : MonoBehaviour {
		public ESceneKind kind;
		public Image image;
		public Text text;

		private void Awake() {
			image.sprite = UIUtils.GetSceneSprite(kind);
			text.text = StringProvider.LoadString("scene", "地形", ((int)kind).ToString());
		}
	}
}
