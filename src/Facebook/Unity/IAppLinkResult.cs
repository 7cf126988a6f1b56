/*
 * Extends the base result with an app link's URL, target URL, ref string and a string-keyed
 * dictionary of extra values.
 */
using System.Collections.Generic;
using Facebook.Unity;

namespace Facebook.Unity
{
    /// <summary>
    /// Result of fetching applink information.
    /// </summary>
    public interface IAppLinkResult : IResult
    {
        string Url {
            get;
        }

        string TargetUrl {
            get;
        }

        string Ref {
            get;
        }

        IDictionary<string, object> Extras {
            get;
        }
    }
}
