/*
 * Converts Unity colors to and from 32-bit integers laid out with alpha in the top byte, then red,
 * green and blue, and builds random colors. The Color overloads cast to Color32 first, so float
 * channels become bytes before packing. Every unpacking method reads the same alpha-red-green-blue
 * order back into a Color32.
 */
using UnityEngine;

namespace ME.Utils
{
    public static class ColorEx
    {
        /// <summary>
        /// Gives a new random opaque color on each read, because the three-argument Color
        /// constructor leaves alpha at 1.
        /// </summary>
        public static Color value { get { return new Color(Random.value, Random.value, Random.value);} }
        public static Color Lerp(Color c1, Color c2)
        {
            // Each channel, alpha included, is drawn separately between the matching channels of
            // c1 and c2, so the result is usually not a point on the line between them.
            return new Color(Random.Range(c1.r, c2.r), Random.Range(c1.g, c2.g), Random.Range(c1.b, c2.b), Random.Range(c1.a, c2.a));
        }

        public static uint ARGB(Color c)
        {
            return ARGB((Color32)c);
        }

        public static uint ARGB(Color32 c)
        {
            // Each channel is shifted into its byte and masked, so a=0x80, r=0x12, g=0x34, b=0x56
            // gives 0x80123456.
            return (uint)(((c.a << 24) & 0xFF000000) | ((c.r << 16) & 0x00FF0000) | ((c.g << 8) & 0x0000FF00) | (c.b & 0x000000FF));
        }

        public static uint ARGB(byte a, byte r, byte g, byte b)
        {
            return (uint)(((a << 24) & 0xFF000000) | ((r << 16) & 0x00FF0000) | ((g << 8) & 0x0000FF00) | (b & 0x000000FF));
        }

        public static uint ARGB(int a, int r, int g, int b)
        {
            // Only the low eight bits of each int survive the masks, so r=300 packs as 44.
            return (uint)(((a << 24) & 0xFF000000) | ((r << 16) & 0x00FF0000) | ((g << 8) & 0x0000FF00) | (b & 0x000000FF));
        }

        public static Color32 ARGB(this uint argb)
        {
            byte a = (byte)((argb >> 24) & 0xFF);
            byte r = (byte)((argb >> 16) & 0xFF);
            byte g = (byte)((argb >>  8) & 0xFF);
            byte b = (byte)((argb >>  0) & 0xFF);
            return new Color32(r, g, b, a);
        }

        public static uint RGBA(Color c, byte a)
        {
            return RGBA((Color32)c, a);
        }

        public static uint RGBA(Color32 c, byte a)
        {
            // The result uses the same byte layout as ARGB, with the given a as the top byte and
            // c.a unused.
            return (uint)(((a << 24) & 0xFF000000) | ((c.r << 16) & 0x00FF0000) | ((c.g << 8) & 0x0000FF00) | (c.b & 0x000000FF));
        }

        public static Color32 RGBA(uint argb)
        {
            byte a = (byte)((argb >> 24) & 0xFF);
            byte r = (byte)((argb >> 16) & 0xFF);
            byte g = (byte)((argb >>  8) & 0xFF);
            byte b = (byte)((argb >>  0) & 0xFF);
            return new Color32(r, g, b, a);
        }

        public static uint RGB(Color c)
        {
            return RGB((Color32)c);
        }

        public static uint RGB(Color32 c)
        {
            // Alpha is forced to 0xFF, so the packed value is opaque whatever c.a holds.
            return (uint)(0xFF000000 | ((c.r << 16) & 0x00FF0000) | ((c.g << 8) & 0x0000FF00) | (c.b & 0x000000FF));
        }

        public static Color32 RGB(int rgb)
        {
            // OR-ing in 0xFF000000 sets every bit of the top byte, so the decoded Color32 is
            // always opaque.
            return ARGB((uint)(rgb | 0xFF000000));
        }

        public static Color32 RGB(uint rgb)
        {
            return ARGB(rgb |= 0xFF000000);
        }

        public static Color32 RGB(byte r, byte g, byte b)
        {
            return ARGB((uint)(0xFF000000 | ((r << 16) & 0x00FF0000) | ((g << 8) & 0x0000FF00) | (b & 0x000000FF)));
        }
    }
}
