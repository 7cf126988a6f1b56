// Stands in for the Ixnelix SDK's payment service (billing): a plain local stand-in that takes no payment.
using System.Collections.Generic;

namespace Ixnelix
{
    /// <summary>
    /// Every purchase answers unpaid (cancelled); only a test's own SetPaidForTest call changes
    /// that.
    /// </summary>
    public class IxnelixPayment
    {
        public interface IDelegate
        {
            void OnInitializeSuccess(List<IxnelixProduct> products);
            void OnInitializeError(IxnelixError error);
            void OnPurchaseSuccess(string sku, string throughCargo);
            void OnPurchaseError(IxnelixError error);
        }

        private IDelegate _delegate;
        private bool _paid;

        /// <summary>
        /// The products the store reports on StartHelper.
        /// </summary>
        public readonly List<IxnelixProduct> Products = new List<IxnelixProduct>();

        public static IxnelixPayment Instance
        {
            get; internal set;
        }

        internal IxnelixPayment()
        {
        }

        public IxnelixPayment SetDelegate(IDelegate d)
        {
            _delegate = d;
            return this;
        }

        public void StartHelper()
        {
            if (_delegate != null)
            {
                _delegate.OnInitializeSuccess(new List<IxnelixProduct>(Products));
            }
        }

        public void Buy(string productId, string throughCargo)
        {
            if (_delegate == null)
            {
                return;
            }
            if (_paid)
            {
                _delegate.OnPurchaseSuccess(productId, throughCargo);
            }
            else
            {
                _delegate.OnPurchaseError(new IxnelixError(IxnelixError.Cancelled, "purchase cancelled: " + productId));
            }
        }

        /// <summary>
        /// For tests only: makes the purchases that follow answer paid.
        /// </summary>
        public void SetPaidForTest(bool paid)
        {
            _paid = paid;
        }
    }
}
