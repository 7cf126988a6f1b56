/*
 * Attributes that mark serializable packets and their members. IdAttribute holds a 16-bit id, and
 * PacketTypeAttribute adds a channel that defaults to EChannel.All and is limited to one per class
 * or struct. MemberAttribute gives a field or property an integer index, and EventMemberAttribute
 * derives from it. EnumUnderlyingAttribute is a marker for enums and carries no data.
 */
using System;

namespace ME.Net.Serialization
{
    /// <summary>
    /// Has no AttributeUsage, so the defaults apply: any target, at most one per element, and
    /// inherited.
    /// </summary>
    public class IdAttribute : Attribute
    {
        private UInt16 _id;

        public IdAttribute(UInt16 id)
        {
            _id = id;
        }

        public UInt16 id
        {
            get { return _id; }
        }
    }

    /// <summary>
    /// AllowMultiple is false, so a type carries one packet id and one channel.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, AllowMultiple = false) ]
    public class PacketTypeAttribute : IdAttribute
    {
        private EChannel _channel;

        public PacketTypeAttribute(UInt16 id):base(id)
        {
            // Without a channel argument, the packet is assigned to EChannel.All.
            _channel = EChannel.All;
        }

        public PacketTypeAttribute(UInt16 id, EChannel ch)
            : base(id)
        {
            _channel = ch;
        }

        public EChannel channel
        {
            get { return _channel; }
        }
    }

    /// <summary>
    /// A marker only; its presence on an enum is the whole signal.
    /// </summary>
    [AttributeUsage(AttributeTargets.Enum, AllowMultiple = false)]
    public class EnumUnderlyingAttribute : Attribute
    {
        public EnumUnderlyingAttribute()
        {
        }
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
    public class MemberAttribute:Attribute
    {
        /// <summary>
        /// Set once by the constructor; the property is read-only.
        /// </summary>
        private int _index;

        public MemberAttribute(int index)
        {
            _index = index;
        }

        public int index
        {
            get { return _index; }
        }
    }

    /// <summary>
    /// Because it derives from MemberAttribute, a reflection search for MemberAttribute also finds
    /// this attribute.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
    public class EventMemberAttribute : MemberAttribute
    {
        public EventMemberAttribute(int index) : base(index)
        {

        }
    }
}
