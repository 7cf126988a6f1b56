/*
 * Serialization contracts. Objects either serialize themselves through ISerializable or are
 * handled by an ISerializer, which ISetup looks up. Packet serializers add a ushort id and hooks
 * for receiving and printing.
 */
namespace ME.Net.Serialization
{
    public interface ISerializable
    {
        void Serialize(StreamWriter w);

        void Deserialize(IReader r);
    }

    public interface ISerializer
    {
        void Import(ISetup setup);

        void Serialize(object obj, StreamWriter stream);

        object Deserialize(IReader stream);
    }

    public interface IPacketSerializer : ISerializer
    {
        ushort id { get; }

        void OnMessageReceived(object inst);

        void OnMessagePrint(object inst, System.IO.TextWriter writer);
    }

    public interface ISetup
    {
        /// <summary>
        /// GetCSPacket is keyed by System.Type, and GetSCPacket by the ushort id that a packet
        /// serializer exposes.
        /// </summary>
        IPacketSerializer GetCSPacket(System.Type type);

        IPacketSerializer GetSCPacket(ushort id);

        ISerializer Get(System.Type type);

        void Serialize(object obj, StreamWriter w);
    }

    public interface ISite
    {
        /// <summary>
        /// SetValue takes sig by ref, so the callee may change the caller's value.
        /// </summary>
        void SetValue(object obj, ref ushort sig, IReader stream);

        void GetValue(object obj, StreamWriter stream);
    }
}
