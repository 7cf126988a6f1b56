// Stands in for the Ixnelix SDK's entry component (install and message callbacks): a plain local stand-in.
using UnityEngine;

namespace Ixnelix
{
    /// <summary>
    /// Installs at once for the local game and account; the account and payment helpers exist
    /// only after an install.
    /// </summary>
    public class IxnelixSdk : MonoBehaviour
    {
        public interface IDelegate
        {
            void OnSdkInstallSuccess(string message);
            void OnSdkInstallError(IxnelixError error);
            void OnReceiveNotificationMessage(string message);
            void OnReceiveMarketingMessage(string message);
        }

        /// <summary>
        /// The local account every login signs in as; the host sets it before the SDK installs.
        /// </summary>
        public static string LocalAccount = "local";

        public string GameId = "local";
        public string GameKey = string.Empty;
        public string Environment = "sandbox";

        private IDelegate _delegate;

        public static IxnelixSdk Instance
        {
            get; private set;
        }

        void Awake()
        {
            Instance = this;
        }

        void OnDestroy()
        {
            if (Instance == this)
            {
                Instance = null;
                IxnelixAccount.Instance = null;
                IxnelixPayment.Instance = null;
            }
        }

        public IxnelixSdk SetDelegate(IDelegate d)
        {
            _delegate = d;
            return this;
        }

        public void Install()
        {
            Install(GameId, GameKey, Environment);
        }

        public void Install(string gameId, string gameKey, string environment)
        {
            GameId = gameId;
            GameKey = gameKey;
            Environment = environment;
            if (IxnelixAccount.Instance == null)
            {
                IxnelixAccount.Instance = new IxnelixAccount(LocalAccount);
            }
            if (IxnelixPayment.Instance == null)
            {
                IxnelixPayment.Instance = new IxnelixPayment();
            }
            if (_delegate != null)
            {
                _delegate.OnSdkInstallSuccess(gameId);
            }
        }
    }
}
