using UnityEngine;
using ME.Scene;
using LuaInterface;

namespace ME.Entity
{
	/// <summary>
	/// Controller of a story episode: a battle whose hero comes down at the scene's deploy point.
	/// </summary>
	[LuaBind]
	public class StoryController : BattleController
	{
		/// <summary>
		/// Turns the camera to the spot where the hero will land: the first deploy point, or the
		/// scene's centre when there is none. The hero itself is sent when the scene is Ready.
		/// </summary>
		public void CreateMainSoldierForStory()
		{
			Vector3 pos2d = _scene.represent.pos2dWrap;
			_scene.ForEachDecorator(decorator =>
			{
				if ((decorator.mode & EDecoratorMode.DeployPoint) != EDecoratorMode.NONE)
				{
					pos2d = decorator.position2d;
					return true;
				}
				return false;
			});
			_scene.Focus(pos2d, true);
		}
	}
}
