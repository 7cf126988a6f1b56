/*
 * Extends the base result with the id string of a created group.
 */
using Facebook.Unity;

namespace Facebook.Unity
{
    public interface IGroupCreateResult : IResult
    {
        string GroupId
        {
            get;
        }
    }
}
