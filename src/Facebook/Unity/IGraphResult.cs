/*
 * Extends the base result with the response as an object list and as a Unity Texture2D.
 */
using System.Collections.Generic;
using UnityEngine;
using Facebook.Unity;

namespace Facebook.Unity
{
    public interface IGraphResult : IResult
    {
        IList<object> ResultList {
            get;
        }

        Texture2D Texture {
            get;
        }
    }
}
