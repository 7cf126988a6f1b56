/*
 * Wraps a rune item. PlayerItemBase holds the guid, index, fresh flag and count, while id, icon,
 * quality, item type and equip part come from the RuneData. Create yields null when the data is
 * missing, and a property rule whose mode is not Rune is logged and switched to Rune.
 */
using pelvavio;
using pelvavio.game;

namespace ME.Entity {
	/// <summary>
	/// 玩家符文
	/// </summary>
	public class PlayerRune : PlayerItemBase {
        private PropertyRuleData _rule;
        private RuneData _data;

		protected PlayerRune(long guid, RuneData data, int index, bool fresh, PropertyRuleData rule, int count)
            : base(guid, index, fresh, count) {
			_rule = rule;
            _data = data;
            // Sets the mode on the passed rule object itself, so any other holder of that object
            // sees Rune too.
            if (_rule != null && _rule.mode != ERuleMode.Rune) {
                GameLog.Warning(ELogCat.Player, "rune rule mode error: {0}", _rule.mode);
                _rule.mode = ERuleMode.Rune;
            }
		}

        public override int id {
            get { return _data.id; }
        }
        public override string icon {
            get { return _data.icon; }
        }
        public override EQuality quality {
            get { return _data.quality; }
        }
        public override EItemType itemType {
            get { return _data.GetItemType(); }
        }

        public EEquipPart part {
            get { return _data.part; }
        }
		public RuneData data {
            get { return _data; }
        }
		public PropertyRuleData rule {
			get { return _rule; }
		}
		
		public static PlayerRune Create(long guid, RuneData data, int index, bool fresh, PropertyRuleData rule, int count) {
            return data != null ? new PlayerRune(guid, data, index, fresh, rule, count) : null;
		}
        public static PlayerRune Create(RuneData data) {
            // Builds a bare rune from data alone: guid 0, index 1, not fresh, no rule, count 1.
            return data != null ? new PlayerRune(0, data, 1, false, null, 1) : null;
		}
	}
}
