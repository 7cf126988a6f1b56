/*
 * Shows one recharge offer from RechargeData and starts its purchase through the Ixnelix payment
 * instance. SetInfo stores the data that Buy later reads for the product id, so SetInfo must run
 * first.
 */
using ME.Entity;
using ME.Localization;
using UnityEngine;
using UnityEngine.UI;
using Ixnelix;

namespace ME.UI
{
    public class ReChargeItem : MonoBehaviour
    {
        public Image icon;
        public BeautifulNumber num;
        public Text des;
        public Text price;

        private RechargeData _data;
        private IxnelixProduct _product = null;

        public void SetInfo(RechargeData data)
        {
            _data = data;
            if (GameIxnelix.instance != null)
            {
                // The store product is looked up only when the SDK instance exists; without it,
                // the price falls back to the configured value.
                _product = GameIxnelix.instance.GetProduct(_data.productID);
            }

            icon.sprite = AtlasFinder.LoadSprite(data.icon);
            icon.SetNativeSize();
            num.InstanceNumbers(data.gem, false);
            int dis = data.discount;
            // A positive discount is written into the localized description and shows it; zero or
            // less hides it.
            if (dis > 0) { des.text = string.Format(StringProvider.LoadString("ui", "充值界面", "@充值选项描述"), dis); }
            des.gameObject.SetActive(dis > 0);
            if (_product != null)
            {
                // The store's own formatted price takes precedence over the configured one.
                price.text = _product.FormattedPrice;
            }
            else
            {
                price.text = string.Format(StringProvider.LoadString("ui", "充值界面", "@充值选项价格"), data.price);
            }
        }

        public void Buy()
        {
            if (IxnelixPayment.Instance != null)
            {
                // Payment goes through the SDK. This does nothing if IxnelixPayment is not set up.
                IxnelixPayment.Instance.Buy(_data.productID, string.Empty);
            }
        }
    }
}
