/*
 * Turns incoming byte chunks into StreamPacket objects: InputBytes feeds data, Pop returns
 * packets, and Clear resets.
 */
namespace ME.Net
{
    public interface IPacketizer
    {
        void Clear();

        int InputBytes(byte[] inData, int inDataOffset, int inDataLenAll);

        StreamPacket Pop();
    }
}
