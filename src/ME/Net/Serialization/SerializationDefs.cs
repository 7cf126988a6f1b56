/*
 * Channel and variant flag enums; EChannel.All equals 3, the union of Client and Server.
 */
using System;

namespace ME.Net.Serialization
{
    [Flags]
    public enum EChannel
    {
        Client = 1,
        Server = 2,
        All = Client | Server,
    }

    [Flags]
    public enum EVariantType
    {
        None = 0,
        Switch = 1,
        Case = 2,
    }
}
