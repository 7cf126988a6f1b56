/*
 * Extension helpers that dress an ActorProxy. Hand equipment is attached to or removed from named
 * weapon slots. A fixed set of filters swaps particle and transparent shaders for UI variants.
 * Head or body parts are combined from paths built out of the actor's own model data, and Combine
 * falls back to default part paths when no model is given, which CombineDefault relies on.
 */
using ME.Media.Actor;
using ME.Media.Fx;
using UnityEngine;

namespace ME.Entity {
    public static class ActorHelper {
        /// <summary>
        /// Only hand equipment with non-null data creates attachments. The returned array always
        /// has two slots, right hand at 0 and left hand at 1, and a slot stays null when its model
        /// name is empty. Any other part, or null data, removes both weapon attachments and returns
        /// null.
        /// </summary>
        public static AttachmentProxy[] Attach(this ActorProxy actor, EEquipPart part, EquipData data) {
            if (data != null && part == EEquipPart.Hand) {
                var ap = new AttachmentProxy[2];
                if (!string.IsNullOrEmpty(data.model))
                    ap[0] = actor.Attach("NEW_WEAPON_RH", "rh_0", "avatar/Attach/" + data.model);

                if (!string.IsNullOrEmpty(data.model_l)) {
                    // A sword's left-hand model goes to the shield mount instead of the left-hand
                    // mount.
                    var pos = data.weaponType == EWeaponType.Sword ? "shield" : "lh_0";
                    ap[1] = actor.Attach("NEW_WEAPON_LH", pos, "avatar/Attach/" + data.model_l);
                }
                return ap;
            }
            // remove attachment
            actor.RemoveAttachment("NEW_WEAPON_LH");
            actor.RemoveAttachment("NEW_WEAPON_RH");
            return null;
        }

        /// <summary>
        /// Each filter maps one shader name to a UI particle shader: additive variants become
        /// additive and blend variants become alpha blended.
        /// </summary>
        public static void ReplaceShaders(this ActorProxy actor) {
            actor.AddFilter(new ShaderNormalReplace(ShaderProg.Entity, ShaderProg.EntityNoFog));
            actor.AddFilter(new ShaderReplacement("Mobile/Particles/Additive", "ME/UI/Particles/Additive"));
            actor.AddFilter(new ShaderReplacement("ME/Transparent/Additive", "ME/UI/Particles/Additive"));
            actor.AddFilter(new ShaderReplacement("Mobile/Particles/Additive Color", "ME/UI/Particles/Additive"));
            actor.AddFilter(new ShaderReplacement("ME/Transparent/Blend +1", "ME/UI/Particles/Alpha Blended"));
            actor.AddFilter(new ShaderReplacement("ME/Transparent/Blend Gray", "ME/UI/Particles/Alpha Blended"));
            actor.AddFilter(new ShaderReplacement("ME/Transparent/Blend Plus", "ME/UI/Particles/Alpha Blended"));
            actor.AddFilter(new ShaderReplacement("ME/Transparent/Blend", "ME/UI/Particles/Alpha Blended"));
            actor.AddFilter(new ShaderReplacement("Mobile/Particles/Alpha Blended", "ME/UI/Particles/Alpha Blended"));
            actor.AddFilter(new ShaderReplacement("Mobile/Particles/Alpha Blended Color", "ME/UI/Particles/Alpha Blended"));
        }

        public static void CombineDefault(this ActorProxy actor) {
            // A null actor is harmless in both overloads, because Combine itself returns early on
            // null.
            if (actor != null) {
                actor.Combine(EEquipPart.Head, null);
                actor.Combine(EEquipPart.Body, null);
            }
        }

        public static void CombineDefault(this ActorProxy actor, EEquipPart part) {
            actor.Combine(part, null);
        }

        public static void Combine(this ActorProxy actor, EEquipPart part, string model) {
            if (actor == null) return;
            var part_key = part.ToString();
            var data = actor.data;
            if (data == null) return;
            // Nothing is combined when the path for -1000 is missing or equals the actor's own
            // model; otherwise it becomes the prefix of the part path.
            var head = data.GetModelPath(-1000);
            if (head == null || head == data.model) return;

            // An empty model selects the default path for Head (-1001) or Body (-1002). Other
            // parts keep the empty model, so null is passed for that part key.
            if(string.IsNullOrEmpty(model)) {
                switch(part) {
                case EEquipPart.Head: model = data.GetModelPath(-1001); break;
                case EEquipPart.Body: model = data.GetModelPath(-1002); break;
                }
            }
            actor.Combine(part_key, string.IsNullOrEmpty(model) ? null : "avatar/Part/" + head + model);
        }
    }
}
