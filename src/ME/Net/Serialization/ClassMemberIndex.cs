/*
 * Pairs a member's reflection info with the MemberAttribute found on it; index reads the
 * attribute, so attribute must be non-null whenever index is read.
 */
using System.Reflection;

namespace ME.Net.Serialization
{
    public struct ClassMemberIndex
    {
        public MemberAttribute attribute;
        public MemberInfo memberInfo;

        public ClassMemberIndex(MemberAttribute attr, MemberInfo mi)
        {
            attribute = attr;
            memberInfo = mi;
        }

        public int index
        {
            get { return attribute.index; }
        }
    }
}
