using LuaInterface;

namespace ME.Entity
{
	/// <summary>
	/// Controller of a visit to a friend's planet; it fights as a skirmish does.
	/// </summary>
	[LuaBind]
	public class VisitController : BattleController
	{
	}
}
