using UnityEngine;
using UnityEngine.EventSystems;
using ME.Entity;
using ME.Scene;

namespace ME.Entity
{
    /// <summary>
    /// 每一个场景下仅应存在一个这样子的实例.
    /// </summary>
    [LuaInterface.LuaBind]
    public class EditorBattleController : BattleController
    {

    }
}
