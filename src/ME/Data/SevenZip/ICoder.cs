/*
 * Small coder interfaces: progress reporting by input and output sizes, setting encoder properties
 * by id, setting decoder properties from bytes, and writing properties to a stream.
 */
using System.IO;

namespace ME.Data.SevenZip
{
    public interface ICodeProgress
    {
        void SetProgress(long inSize, long outSize);
    }

    public interface ISetCoderProperties
    {
        void SetCoderProperties(CoderPropID[] propIDs, object[] properties);
    }

    public interface ISetDecoderProperties
    {
        void SetDecoderProperties(byte[] properties);
    }

    public interface IWriteCoderProperties
    {
        void WriteCoderProperties(Stream outStream);
    }
}
