/*
 * Drives the game's side of the Ixnelix SDK as a chain of callbacks. Awake registers this
 * component as the SDK delegate and installs the SDK. A successful install opens an account
 * session, and that session triggers a login if no one is logged in. A successful login passes the
 * session to the local user and starts the payment helper, whose product list is cached for
 * GetProduct lookups. Install failures retry after three seconds, login failures retry the login
 * and open the user center, and a logout quits the application.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Ixnelix;
using ME.Localization;
using ME.Realm.Impl;
using ME.UI;

namespace ME
{
    /*
     * 游戏中对Ixnelix的相关部分。包括SDK初始化和登录态管理。
     */
    public class GameIxnelix : MonoBehaviour, IxnelixAccount.IDelegate, IxnelixPayment.IDelegate, IxnelixSdk.IDelegate
    {
        /// <summary>
        /// Stays null until payment initialization succeeds, so GetProduct returns null for every
        /// ID before then.
        /// </summary>
        private List<IxnelixProduct> _products;  // 本地缓存的商品信息（从Ixnelix-Admin配置的商品信息）

        /// <summary>
        /// Assigned in Awake, so it is null before any instance has woken, and a later instance
        /// overwrites it.
        /// </summary>
        public static GameIxnelix instance
        {
            get; private set;
        }

        private void Awake()
        {
            instance = this; 
            // The delegate is set before Install so the install result callbacks can reach this
            // component.
            IxnelixSdk.Instance.SetDelegate(this).Install();
            Debug.LogFormat("[funsdk] ixnelix.install: GameId:{0} Environment:{1}", IxnelixSdk.Instance.GameId, IxnelixSdk.Instance.Environment);
        }

        /// <summary>
        /// Retries installation with the same GameId, GameKey and Environment after a three-second
        /// pause; each install failure schedules one more attempt, with no limit on the count.
        /// </summary>
        IEnumerator _Reinstall()
        {
            yield return new WaitForSeconds(3);
            IxnelixSdk.Instance.Install(IxnelixSdk.Instance.GameId, IxnelixSdk.Instance.GameKey,
                IxnelixSdk.Instance.Environment);
        }

        #region IxnelixSdk.IDelegate

        /**
         * IxnelixSdk.init成功通知回调。在此回调中进行SDK登录。
         * @param message
         */
        void IxnelixSdk.IDelegate.OnSdkInstallSuccess(string message)
        {
            Debug.LogFormat("[funsdk] ixnelix.install.success: {0}", message);
            // The account delegate is registered only after the install succeeds; OpenSession then
            // reports the login state to OnOpenSession.
            IxnelixAccount.Instance.SetDelegate(this).OpenSession();
        }

        void IxnelixSdk.IDelegate.OnSdkInstallError(IxnelixError error)
        {
            Debug.LogErrorFormat("[funsdk] ixnelix.install.error: {0}", error.ToJsonString());
            StartCoroutine(_Reinstall());
        }

        void IxnelixSdk.IDelegate.OnReceiveNotificationMessage(string message)
        {
        }

        void IxnelixSdk.IDelegate.OnReceiveMarketingMessage(string message)
        {
        }
        #endregion

        #region IxnelixAccount.IDelegate

        /**
         * 启动SDK时获取网络会话上传通知。在此回调中判断是否登录。
         * @param isLoggedIn
         */
        void IxnelixAccount.IDelegate.OnOpenSession(bool isLoggedIn)
        {
            // When a user is already logged in, this handler does nothing further.
            if (isLoggedIn)
            {
            }
            else
            {
                IxnelixAccount.Instance.Login();
            }
        }

        void IxnelixAccount.IDelegate.OnLoginSuccess(IxnelixSession session)
        {
            Debug.LogFormat("[funsdk] login success {0}", session.GetFpid());
            IxnelixLocalUser.Instance.OnAuthenticated(session);
            // The payment helper starts only after login, and its result arrives in
            // OnInitializeSuccess or OnInitializeError.
            IxnelixPayment.Instance.SetDelegate(this).StartHelper();
        }

        void IxnelixAccount.IDelegate.OnLoginError(IxnelixError error)
        {
            Debug.LogErrorFormat("[funsdk] login failed {0}", error);
            // The login is retried at once, and the user center is opened alongside it.
            IxnelixAccount.Instance.Login();
            IxnelixAccount.Instance.ShowUserCenter();
        }

        void IxnelixAccount.IDelegate.OnResetPasswordSuccess(string fpid)
        {
        }

        void IxnelixAccount.IDelegate.OnResetPasswordError(IxnelixError error)
        {
        }

        void IxnelixAccount.IDelegate.OnLogout()
        {
            // A logout ends the application instead of returning to the login flow.
            Application.Quit();
        }

        void IxnelixAccount.IDelegate.OnBindAccountSuccess(IxnelixSession session)
        {
        }

        void IxnelixAccount.IDelegate.OnBindAccountError(IxnelixError error)
        {
        }

        void IxnelixAccount.IDelegate.OnUnbindAccountSuccess(IxnelixSession session)
        {
        }

        void IxnelixAccount.IDelegate.OnUnbindAccountError(IxnelixError error)
        {
        }

        void IxnelixAccount.IDelegate.OnCloseUserCenter()
        {
        }
        #endregion

        #region IxnelixPayment.IDelegate

        void IxnelixPayment.IDelegate.OnInitializeSuccess(List<IxnelixProduct> products)
        {
            // Replaces any earlier cached list with the one reported by the SDK.
            this._products = products;
        }

        void IxnelixPayment.IDelegate.OnInitializeError(IxnelixError error)
        {
            Debug.LogErrorFormat("[funsdk] IxnelixPayment.IDelegate.OnInitializeError: {0}", error.ToJsonString());
        }

        void IxnelixPayment.IDelegate.OnPurchaseSuccess(string sku, string throughCargo)
        {
            Debug.LogWarningFormat("[funsdk] IxnelixPayment.IDelegate.OnPurchaseSuccess: {0}, {1}", sku, throughCargo);
            UI.Messages.Show(StringProvider.LoadString("ui", "充值界面", "@充值成功"));
        }

        void IxnelixPayment.IDelegate.OnPurchaseError(IxnelixError error)
        {
            Debug.LogErrorFormat( "[funsdk] IxnelixPayment.IDelegate.OnPurchaseError: {0}", error.ToJsonString());
            UI.Messages.Show(StringProvider.LoadString("ui", "充值界面", "@充值失败"));
        }
        #endregion
    
        /// <summary>
        /// Linear search by exact ProductId match that returns the first hit. For example, with
        /// cached products [A, B], asking for "B" returns the item at index 1. It returns null when
        /// the list is not loaded yet or when no product matches.
        /// </summary>
        public IxnelixProduct GetProduct(string productID)
        {
            if (this._products == null)
            {
                return null;
            }
            var cnt = this._products.Count;
            for (var i = 0; i < cnt; i ++)
            {
                var p = this._products[i];
                if (p.ProductId == productID)
                {
                    return p;
                }
            }
            return null;
        }
    }
}
