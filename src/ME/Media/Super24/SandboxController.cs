using ME.Entity;

namespace ME.Media.Super24
{
	/// <summary>
	/// Controller of the sandbox battle against a copy of the player's own base.
	/// </summary>
	public class SandboxController : BattleController
	{
	}
}
