using LuaInterface;

namespace ME.Entity
{
	/// <summary>
	/// Controller of the guided defense battle; taps are handled as in the guide.
	/// </summary>
	[LuaBind]
	public class GuideDefenseController : GuideController
	{
	}
}
