/*
 * Shows the building tab's red point while that tab is off and there are available buildings;
 * turning the tab on hides it.
 */
using ME.Entity;
using UnityEngine;
using UnityEngine.UI;

namespace ME.UI
{
	public class ShopUIRedPoint : MonoBehaviour
	{
		public Toggle buildingToggle;
		public GameObject buildingRedpointGo;
		public Text buildingCountText;

		private int _buildingCount;

		private void Awake()
		{
			buildingToggle.onValueChanged.AddListener(OnBuildingToggleChanged);
		}

		private void OnBuildingToggleChanged(bool isOn)
		{
			if (isOn)
			{
				buildingRedpointGo.SetActive(false);				
			}
			else
			{
				// Only a positive count is kept. A zero result is fetched again on the next
				// change, so new availability can still show.
				if (_buildingCount == 0)
				{
					_buildingCount = RedPointUtils.GetTotalBuildingAvailableCount();
				}
				buildingRedpointGo.SetActive(_buildingCount > 0);
			}
		}
	}
}
