using UnityEngine;

namespace ME.Diagnostics
{
    /// <summary>
    /// Empty component with no behaviour.
    /// </summary>
    public class BlowFishSample : MonoBehaviour
    {
        // Use this for initialization
        private void Start()
        {

        }

        // Update is called once per frame
        private void Update()
        {
        }
    }
}
