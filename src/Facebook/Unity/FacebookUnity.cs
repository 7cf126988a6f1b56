/*
 * Defines a no-argument init callback and a callback told whether Unity is shown.
 */
using UnityEngine;

namespace Facebook.Unity
{
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isUnityShown);
}
