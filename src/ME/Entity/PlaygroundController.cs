using UnityEngine;
using UnityEngine.EventSystems;

namespace ME.Entity
{
	/// <summary>
	/// Controller of the playground: a tap sends the hero to that point.
	/// </summary>
	public class PlaygroundController : Controller
	{
		protected override void OnPlayerClick(PointerEventData eventData, Vector3 wrap2d, Vector3 pos3d)
		{
			SetupIntentPoint_aux(GetMainSoldier(), wrap2d);
		}
	}
}
