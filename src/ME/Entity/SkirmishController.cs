using LuaInterface;

namespace ME.Entity
{
	/// <summary>
	/// Controller of a skirmish against another player's planet.
	/// </summary>
	[LuaBind]
	public class SkirmishController : BattleController
	{
	}
}
