/*
 * Component with an empty Awake; it adds no drawing and no state.
 */
namespace ME.UI {
	using UnityEngine;

	[ExecuteInEditMode]
	[AddComponentMenu("UI/Extensions/Primitives/Rounded Rectangle")]
	public class UIRoundedRectangle : MonoBehaviour {

		void Awake() {

		}
	}
}
