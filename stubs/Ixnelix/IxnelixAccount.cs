// Stands in for the Ixnelix SDK's account service (session, login, user center): a plain local stand-in.
namespace Ixnelix
{
    /// <summary>
    /// Signs in as the local account it was given; there is no other account to bind.
    /// </summary>
    public class IxnelixAccount
    {
        public interface IDelegate
        {
            void OnOpenSession(bool isLoggedIn);
            void OnLoginSuccess(IxnelixSession session);
            void OnLoginError(IxnelixError error);
            void OnLogout();
            void OnBindAccountSuccess(IxnelixSession session);
            void OnBindAccountError(IxnelixError error);
            void OnUnbindAccountSuccess(IxnelixSession session);
            void OnUnbindAccountError(IxnelixError error);
            void OnResetPasswordSuccess(string fpid);
            void OnResetPasswordError(IxnelixError error);
            void OnCloseUserCenter();
        }

        private readonly string _fpid;
        private IDelegate _delegate;
        private IxnelixSession _session;

        public static IxnelixAccount Instance
        {
            get; internal set;
        }

        internal IxnelixAccount(string fpid)
        {
            _fpid = fpid;
        }

        public IxnelixAccount SetDelegate(IDelegate d)
        {
            _delegate = d;
            return this;
        }

        public void OpenSession()
        {
            if (_delegate != null)
            {
                _delegate.OnOpenSession(_session != null);
            }
        }

        public void Login()
        {
            _session = new IxnelixSession(_fpid);
            if (_delegate != null)
            {
                _delegate.OnLoginSuccess(_session);
            }
        }

        public void Logout()
        {
            _session = null;
            if (_delegate != null)
            {
                _delegate.OnLogout();
            }
        }

        public void ShowUserCenter()
        {
            // No user center to show: it is closed as soon as it opens.
            if (_delegate != null)
            {
                _delegate.OnCloseUserCenter();
            }
        }

        public void BindAccount()
        {
            if (_delegate != null)
            {
                _delegate.OnBindAccountError(new IxnelixError(IxnelixError.Unsupported, "no account to bind"));
            }
        }
    }
}
