/*
 * Holds process-wide channel and platform numbers, both starting at zero.
 */
namespace ME
{
	public class GamePublish
	{
		public static uint channel = 0;
		public static ushort platform = 0;

		public GamePublish ()
		{
		}
	}
}
