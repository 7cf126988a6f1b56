using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;

namespace Facebook.Unity
{
    /// <summary>
    /// Provides a container for the results from an application request.
    /// </summary>
    public interface IAppRequestResult : IResult
    {
        string RequestID {
            get;
        }

        /// <summary>
        /// Recipients of the request, exposed only as a read-only sequence.
        /// </summary>
        IEnumerable<string> To {
            get;
        }
    }
}
