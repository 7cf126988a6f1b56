using UnityEngine.SocialPlatforms;

namespace ME.Realm.Impl
{
    /// <summary>
    /// The platform signed in through the Ixnelix SDK; GameIxnelix reports the login to its local
    /// user.
    /// </summary>
    public class IxnelixPlatform : PlatformBase
    {
        public override ILocalUser localUser
        {
            get { return IxnelixLocalUser.Instance; }
        }
    }
}
