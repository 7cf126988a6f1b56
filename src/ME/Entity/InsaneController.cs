using LuaInterface;

namespace ME.Entity
{
	/// <summary>
	/// Controller of the boss challenge; the boss indicator comes from BattleController.
	/// </summary>
	[LuaBind]
	public class InsaneController : BattleController
	{
	}
}
