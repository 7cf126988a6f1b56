// Stand-in for zlib.NET's ZStream and zlibConst, over System.IO.Compression.ZLibStream.
using System;
using System.IO;
using System.IO.Compression;

namespace zlib
{
    public sealed class zlibConst
    {
        public const int Z_BEST_COMPRESSION = 9;
        public const int Z_FINISH = 4;
        public const int Z_OK = 0;
        public const int Z_STREAM_END = 1;
        public const int Z_DATA_ERROR = -3;
        public const int Z_BUF_ERROR = -5;
    }

    /// <summary>
    /// One-shot (de)compression of next_in[next_in_index, +avail_in) into next_out (avail_out
    /// bytes) in zlib format; only the Z_FINISH flush is supported.
    /// </summary>
    public sealed class ZStream
    {
        public byte[] next_in;
        public int next_in_index;
        public int avail_in;
        public byte[] next_out;
        public int avail_out;
        public long total_out;

        private int _outIndex;
        private int _level = -1;

        public int inflateInit()
        {
            total_out = 0;
            _outIndex = 0;
            return zlibConst.Z_OK;
        }

        public int inflate(int flush)
        {
            // Any flush other than Z_FINISH gives Z_BUF_ERROR in this stub and consumes nothing,
            // unlike zlib.NET, which also processes calls with other flush modes such as
            // Z_NO_FLUSH.
            if (flush != zlibConst.Z_FINISH)
                return zlibConst.Z_BUF_ERROR;
            try
            {
                using (var input = new MemoryStream(next_in, next_in_index, avail_in))
                using (var z = new ZLibStream(input, CompressionMode.Decompress))
                {
                    int n;
                    while ((n = z.Read(next_out, _outIndex, avail_out)) > 0)
                    {
                        _Advance(n);
                    }
                    // A full output buffer with input left over is reported as zlib does.
                    if (avail_out == 0 && z.ReadByte() >= 0)
                        return zlibConst.Z_BUF_ERROR;
                    next_in_index += avail_in;
                    avail_in = 0;
                }
                return zlibConst.Z_STREAM_END;
            }
            catch (InvalidDataException)
            {
                return zlibConst.Z_DATA_ERROR;
            }
        }

        public int inflateEnd()
        {
            return zlibConst.Z_OK;
        }

        public int deflateInit(int level)
        {
            total_out = 0;
            _outIndex = 0;
            _level = level;
            return zlibConst.Z_OK;
        }

        public int deflate(int flush)
        {
            if (flush != zlibConst.Z_FINISH)
                return zlibConst.Z_BUF_ERROR;
            var output = new MemoryStream();
            // Only level 9 is told apart here: every other level, 0 included, maps to
            // CompressionLevel.Optimal, unlike zlib.NET, where each level from 0 to 9 sets its own
            // compression and 0 stores the data uncompressed.
            using (var z = new ZLibStream(output, _level == zlibConst.Z_BEST_COMPRESSION ? CompressionLevel.SmallestSize : CompressionLevel.Optimal, true))
            {
                z.Write(next_in, next_in_index, avail_in);
            }
            if (output.Length > avail_out)
                return zlibConst.Z_BUF_ERROR;
            output.Position = 0;
            int n = output.Read(next_out, _outIndex, (int)output.Length);
            _Advance(n);
            next_in_index += avail_in;
            avail_in = 0;
            return zlibConst.Z_STREAM_END;
        }

        public int deflateEnd()
        {
            return zlibConst.Z_OK;
        }

        private void _Advance(int n)
        {
            _outIndex += n;
            avail_out -= n;
            total_out += n;
        }
    }
}
