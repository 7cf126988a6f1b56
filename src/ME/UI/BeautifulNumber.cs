using UnityEngine;
using UnityEngine.UI;

namespace ME.UI
{
    /// <summary>
    /// A number drawn in the art font on its label; a reward reads "+value". The animate flag
    /// asks for the pop-in, which needs no work here: the number shows at once.
    /// </summary>
    public class BeautifulNumber : MonoBehaviour
    {
        public Text label;

        public void InstanceNumbers(int number, bool animate)
        {
            _Show(number.ToString());
        }

        public void InstanceRankNumbers(int rank, bool animate)
        {
            _Show(rank.ToString());
        }

        public void InstanceRewardText(int value)
        {
            _Show("+" + value);
        }

        private void _Show(string text)
        {
            if (label == null)
            {
                label = GetComponentInChildren<Text>();
            }
            if (label != null)
            {
                label.text = text;
            }
        }
    }
}
