/*
 * An editor session that reports itself as not scriptable. Staging adds the editor controller,
 * loading then loads the local player's soldier resources with no id list and no callback, and its
 * sheet data step is empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using LuaInterface;

namespace ME.Entity
{
    public class EditorSession : Session
    {
        public EditorSession()
        {
        }

        public override bool isScriptable
        {
            get { return false; }
        }

        public override void OnSceneStaging()
        {
            base.OnSceneStaging();
            this.CreateController<EditorController>();
        }

        public override void OnSceneLoaded()
        {
            base.OnSceneLoaded();
            // The casts pick the overload that takes a List<int> and a callback, and both are
            // passed as null.
            LoadResourcePlanetSoldier(_localPlayer, (List<int>)null, (Action<PlanetSoldier>)null);
        }
        protected override void InstantiateSheetData()
        {
        }
    }
}
