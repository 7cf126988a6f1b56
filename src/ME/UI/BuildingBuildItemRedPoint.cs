/*
 * Companion to BuildingBuildItem, which RequireComponent guarantees on the same object. Awake
 * caches that item, and OnEnable returns early when the item or its soldierData is missing.
 */
using ME.Entity;
using ME.UI;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

namespace ME.UI
{
    [RequireComponent(typeof(BuildingBuildItem))]
    public class BuildingBuildItemRedPoint : MonoBehaviour
    {
        public GameObject redpointGo;
        public Text countText;

        private BuildingBuildItem _buildingBuildItem;

        private void Awake()
        {
            _buildingBuildItem = GetComponent<BuildingBuildItem>();
        }

        void OnEnable()
        {
            if (_buildingBuildItem == null)
            {
                return;
            }

            if (_buildingBuildItem.soldierData == null)
            {
                return;
            }
        }
    }
}
