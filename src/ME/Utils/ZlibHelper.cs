/*
 * Compresses and decompresses whole byte arrays in one zlib call each, writing into a single
 * static buffer of BUFFER_SIZE bytes (5 MiB). The produced bytes are then copied into a new array
 * exactly total_out long. Each method returns false with a null output when init fails or the
 * stream does not finish in that one call, so a result larger than the buffer fails instead of
 * being cut short.
 */
using System;

using zlib;

namespace ME.Utils
{
    public class ZlibHelper
    {
        public const int BUFFER_SIZE = 5242880;

        static byte[] _buffer = new byte[BUFFER_SIZE];

        public static bool Inflate(byte[] input, out byte[] output)
        {
            return Inflate(input, input.Length, 0, out output);
        }

        public static bool Inflate(byte[] input, int inputLen, int inputOffset, out byte[] output)
        {
            ZStream zstream = new ZStream();
            zstream.next_in = input;
            // Only Inflate takes an offset; Deflate always starts at index 0 of its input.
            zstream.next_in_index = inputOffset;
            zstream.avail_in = inputLen;

            zstream.next_out = _buffer;
            zstream.avail_out = _buffer.Length;

            if (zstream.inflateInit() != zlibConst.Z_OK)
            {
                output = null;
                return false;
            }

            // Z_FINISH asks for all output at once, and anything short of Z_STREAM_END, such as
            // running out of buffer, counts as failure.
            if (zstream.inflate(zlibConst.Z_FINISH) != zlibConst.Z_STREAM_END)
            {
                output = null;
                return false;
            }
            zstream.inflateEnd();

            output = new byte[zstream.total_out];
            Array.Copy(_buffer, output, zstream.total_out);
            return true;
        }

        public static bool Deflate(byte[] input, out byte[] output)
        {
            return Deflate(input, input.Length, out output);
        }

        public static bool Deflate(byte[] input, int inputLen, out byte[] output)
        {
            ZStream zstream = new ZStream();
            zstream.next_in = input;
            zstream.avail_in = inputLen;

            zstream.next_out = _buffer;
            zstream.avail_out = _buffer.Length;

            // Z_BEST_COMPRESSION favours output size over speed.
            if (zstream.deflateInit(zlibConst.Z_BEST_COMPRESSION) != zlibConst.Z_OK)
            {
                output = null;
                return false;
            }

            if (zstream.deflate(zlibConst.Z_FINISH) != zlibConst.Z_STREAM_END)
            {
                output = null;
                return false;
            }

            zstream.deflateEnd();

            output = new byte[zstream.total_out];
            Array.Copy(_buffer, output, zstream.total_out);
            return true;
        }
    }
}
