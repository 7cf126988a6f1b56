/*
 * Keeps the equipment one rule actor wears in an array indexed by part, and the suites of those
 * pieces in a dictionary keyed by suite id. Each Create method builds an EquipInstance from a
 * table id, a player item or a battle template, then hands it to _Put. _Put takes off any piece
 * already on that part, applies the new piece's rules, joins its suite and dispatches EquipOn.
 * Remove and Clear undo these steps and dispatch EquipOff, while OnDestroy undoes them without
 * dispatching.
 */
using System.Collections.Generic;
using pelvavio.battle;

namespace ME.Entity
{
    /// <summary>
    /// The equipment an actor wears, one piece per part. Putting a piece on a taken part takes the
    /// old one off first; "EquipOff" and "EquipOn" are dispatched on the actor with the piece.
    /// </summary>
    public class EquipRuntime
    {
        private IRuleActor _who;
        /// <summary>
        /// Holds one slot per EEquipPart value below Count. The lookup, Remove and _Put all refuse
        /// a part outside 0..Length-1.
        /// </summary>
        private EquipInstance[] _parts = new EquipInstance[(int)EEquipPart.Count];
        /// <summary>
        /// A suite entry is created when the first of its pieces is worn and stays after its pieces
        /// leave, until OnDestroy clears it.
        /// </summary>
        private Dictionary<int, PlayerEquipSuite> _suites = new Dictionary<int, PlayerEquipSuite>();

        public EquipRuntime(IRuleActor who)
        {
            _who = who;
        }

        public EquipInstance GetEquipInstanceByPart(EEquipPart part)
        {
            int index = (int)part;
            return index >= 0 && index < _parts.Length ? _parts[index] : null;
        }

        public EquipInstance CreateById(int id)
        {
            EquipData data = GameData.LoadEquipData(id);
            // An unknown id gives null and leaves the worn pieces untouched.
            return data != null ? _Put(new EquipInstance(data)) : null;
        }

        /// <summary>
        /// Worn as the player's item: its rolled rules come with it.
        /// </summary>
        public EquipInstance CreateByPrototype(PlayerEquip equip)
        {
            if (equip == null || equip.data == null)
            {
                return null;
            }
            var inst = new EquipInstance(equip.data);
            // The rules are added while the instance has no wearer, so they only take effect when
            // _Put calls Apply.
            equip.ForEachRule(inst.AddRule);
            return _Put(inst);
        }

        /// <summary>
        /// Worn as sent in a battle template: the attributes become rules.
        /// </summary>
        public EquipInstance CreateByTemplate(ClientBattleEquip equip)
        {
            if (equip == null)
            {
                return null;
            }
            EquipData data = GameData.LoadEquipData(equip.equipid);
            if (data == null)
            {
                return null;
            }
            var inst = new EquipInstance(data);
            if (equip.attrlist != null)
            {
                for (int i = 0; i < equip.attrlist.Count; i++)
                {
                    var attr = equip.attrlist[i];
                    // Each template attribute becomes a property rule with the same type, x and y.
                    inst.AddRule(new PropertyRuleData { type = (EPropertyRuleType)attr.type, x = attr.x, y = attr.y });
                }
            }
            return _Put(inst);
        }

        public bool Remove(EEquipPart part)
        {
            int index = (int)part;
            if (index < 0 || index >= _parts.Length)
            {
                return false;
            }
            EquipInstance old = _parts[index];
            if (old == null)
            {
                return false;
            }
            // The slot is emptied before the revert and the dispatch, so EquipOff handlers already
            // see the part free.
            _parts[index] = null;
            old.Revert();
            _LeaveSuite(old);
            _who.Dispatch("EquipOff", _who, old);
            return true;
        }

        public void Clear()
        {
            for (int i = 0; i < _parts.Length; i++)
            {
                Remove((EEquipPart)i);
            }
        }

        /// <summary>
        /// Reverts every piece's rules without dispatching; the actor is going away.
        /// </summary>
        public void OnDestroy()
        {
            for (int i = 0; i < _parts.Length; i++)
            {
                if (_parts[i] != null)
                {
                    _parts[i].Revert();
                    _LeaveSuite(_parts[i]);
                    _parts[i] = null;
                }
            }
            // _LeaveSuite leaves the entries in place, so they are dropped here.
            _suites.Clear();
        }

        private EquipInstance _Put(EquipInstance inst)
        {
            int index = (int)inst.part;
            if (index < 0 || index >= _parts.Length)
            {
                return null;
            }
            // The old piece is reverted and leaves its suite before the new piece applies; on an
            // empty part this call just returns false.
            Remove(inst.part);
            _parts[index] = inst;
            inst.Apply(_who);
            _JoinSuite(inst);
            _who.Dispatch("EquipOn", _who, inst);
            return inst;
        }

        private void _JoinSuite(EquipInstance inst)
        {
            // A suite id of 0 means no suite, and a nonzero id with no suite row is ignored as
            // well.
            int suiteId = (int)inst.data.suite;
            if (suiteId == 0)
            {
                return;
            }
            PlayerEquipSuite suite;
            if (!_suites.TryGetValue(suiteId, out suite))
            {
                SuiteData data = GameData.LoadSuiteData(suiteId);
                if (data == null)
                {
                    return;
                }
                // For example, wearing two pieces of suite 7 creates the entry with the first
                // piece and adds the second to that same entry.
                suite = new PlayerEquipSuite(_who, data);
                _suites.Add(suiteId, suite);
            }
            suite.AddEquipment(inst);
        }

        private void _LeaveSuite(EquipInstance inst)
        {
            PlayerEquipSuite suite;
            // A piece whose suite was never joined finds no entry, so nothing happens.
            if (_suites.TryGetValue((int)inst.data.suite, out suite))
            {
                suite.RemoveEquipment(inst);
            }
        }
    }
}
