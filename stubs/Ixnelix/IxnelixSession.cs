// Stands in for the Ixnelix SDK's login session.
namespace Ixnelix
{
    public class IxnelixSession
    {
        private readonly string _fpid;

        public IxnelixSession(string fpid)
        {
            _fpid = fpid;
        }

        public string GetFpid()
        {
            return _fpid;
        }
    }
}
