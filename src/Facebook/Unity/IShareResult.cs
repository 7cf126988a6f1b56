/*
 * Extends the base result with the id string of the shared post.
 */
using Facebook.Unity;

namespace Facebook.Unity
{
    public interface IShareResult : IResult
    {
        string PostId
        {
            get;
        }
    }
}
