/*
 * Logs a byte array as space-separated two-digit hex values in one warning, under a title line.
 */
using System.Text;
using UnityEngine;

namespace ME.Utils
{
    /// <summary>
    /// 将byte[]数据dump成内存16进制模式
    /// </summary>
    public static class BufferUtils
    {
        public static void Dump(byte[] data)
        {
            Dump("NONAME", data, 0, data.Length);
        }

        public static void Dump(string name, byte[] data)
        {
            Dump(name, data, 0, data.Length);
        }

        public static void Dump(string title, byte[] data, int offset, int size)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("Dump ({0}) for {1}:", size - offset, title);
            sb.AppendLine();
            // size works as an end index here: offset 2 and size 6 print bytes 2 to 5, and the
            // header shows 4.
            for (int i = offset; i <size; ++i)
            {
                sb.AppendFormat("{0:x2}", data[i]);
                sb.Append(' ');
            }
            sb.AppendLine();
            Debug.LogWarning(sb.ToString());
        }
    }
}
