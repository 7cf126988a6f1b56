/*
 * Adds three mobile completion callbacks to the base handler, each receiving a raw message string.
 */
using Facebook.Unity.Mobile.Android;
using UnityEngine;

namespace Facebook.Unity.Mobile
{
    internal interface IMobileFacebookCallbackHandler : IFacebookCallbackHandler
    {
        void OnAppInviteComplete(string message);

        void OnFetchDeferredAppLinkComplete(string message);

        void OnRefreshCurrentAccessTokenComplete(string message);
    }
}
