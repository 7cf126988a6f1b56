using UnityEngine;
using UnityEngine.EventSystems;
using LuaInterface;

namespace ME.Entity
{
	/// <summary>
	/// Controller of a skirmish replay: the report drives the soldiers, so taps on the planet do
	/// nothing.
	/// </summary>
	[LuaBind]
	public class SkirmishPlayController : Controller
	{
		/// <summary>
		/// Starts the replayed battle at once; there is no deploy phase in a replay.
		/// </summary>
		public void Begin()
		{
			_scene.HideArea();
			_scene.Begin();
		}

		protected override void OnPlayerClick(PointerEventData eventData, Vector3 wrap2d, Vector3 pos3d)
		{
		}
	}
}
