using LuaInterface;

namespace ME.Entity
{
	/// <summary>
	/// Controller of the home editor: picking, putting and putting back buildings as at home.
	/// </summary>
	[LuaBind]
	public class HomeEditorController : HomeController
	{
	}
}
