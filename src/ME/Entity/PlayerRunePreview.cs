/*
 * Holds at most one card being previewed as a rune, together with the time it started.
 * Start_Internal fills an empty preview and refuses when a card is already present.
 * Remove_Internal hands the card back and empties the preview. The remaining time is the rune
 * data's duration minus the seconds elapsed since the start.
 */
using pelvavio;
using pelvavio.game;

namespace ME.Entity {
	public class PlayerRunePreview {
		PlayerCard _card;
		uint _startTime;
        RuneData _data;
		PropertyRuleData _rule;

		public PlayerRunePreview() {
		}

        public bool isEmpty {
            // Emptiness depends only on the card, not on the rune data.
            get { return _card == null; }
        }
        public PlayerCard card {
            get { return _card; }
        }
        public RuneData data {
            get { return _data; }
        }
        public EEquipPart part {
            get { return _data.part; }
        }
        public int time {
            get { return _data.time; }
        }
		public uint startTime {
			get { return _startTime; }
		}
		public int leftTime {
			get { return _CalcLeftTime(); }
		}
		public PropertyRuleData rule {
			get { return _rule; }
		}
		
		public PlayerCard Remove_Internal() {
			PlayerCard result = _card;
			_card = null;
			return result;
		}
		public bool Compare(PlayerCard card) {
			// Compares by reference, so an empty preview matches nothing, not even null.
			return _card != null && _card == card;
		}
		public bool Start_Internal(PlayerCard card, uint startTime, object runeInfo) {
			// Starting also resets the rune data and rule to null.
			if (_card == null) {
				_card = card;
                _startTime = startTime;
                _data = null;
                _rule = null;
				return true;
			} else {
				GameLog.Error(ELogCat.Card, "card already exists");
				return false;
			}
		}
		private int _CalcLeftTime() {
            // Example: a duration of 600 with 250 seconds elapsed since the start gives 350, and
            // the result goes negative once the duration has passed.
            return _data.time - (int)GameTime.GetDeltaSeconds(GameTime.FromSeconds(_startTime));
		}

		public override string ToString() {
			return string.Format("{0}", _startTime);
		}
	}
}
