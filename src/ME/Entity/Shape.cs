/*
 * Holds one form of a soldier: three ordered skill lists (attacks, spells, specials) and the one
 * skill in use. It creates, looks up, modifies, interrupts and tears down skills through those
 * lists. AddAttack, AddSpell and AddSpecial notify the soldier's rules on entry. The clear methods
 * and OnDestroy send the matching removal notice, then interrupt and destroy each skill.
 * StartSkill installs a skill only after dropping the current one, and Update keeps it until the
 * skill's own Update returns false. The spell list may hold null slots, so each loop that reads
 * skill members skips null entries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LuaInterface;
using ME.Media;
using ME.Media.Actor;

namespace ME.Entity
{
	public class Shape
    {
		// soldier who use this shape
		private PlanetSoldier   _who;
        // soldier data
		private SoldierData     _data;
        // soldier level
		private SoldierLevelData _levelData;
		// attack skills
		private LinkedList<Skill>  _attacks = new LinkedList<Skill>();
		// spell skills
		private LinkedList<Skill>  _spells = new LinkedList<Skill>();
		// special skills
		private LinkedList<Skill>  _specials = new LinkedList<Skill>();
		// action stack
		private ActorStackEntry _actorEntry;
		// using skill
		private Skill           _using;

		/// <summary>
		/// Wraps data that is already loaded; the skill lists start empty and are filled only by
		/// the Add methods.
		/// </summary>
		public Shape(PlanetSoldier who, SoldierData data, SoldierLevelData levelData)
		{
			_who = who;
			_data = data;
			_levelData = levelData;
		}

		/// <summary>
		/// Loads the soldier data by id and picks the entry for the given level from it; what
		/// happens for an unknown id or level is decided by those two calls.
		/// </summary>
		public Shape(PlanetSoldier who, int id, int level)
		{
			_who = who;

			_data = GameData.LoadSoldierData(id);
			_levelData = _data.GetLevelData(level);
		}

        public SoldierData data
        {
            get { return _data;  }
        }

		public SoldierLevelData levelData
		{
			get { return _levelData; }
		}

		public bool isUsing     { get { return _using != null;   } }
		/// <summary>
		/// Unlike isAnyCasting below, this also requires the in-use skill to sit in this shape's
		/// spell list, so a casting attack or special counts only for isAnyCasting.
		/// </summary>
		public bool isCasting   { get { return _using != null && _using.isCasting && _spells.Contains(_using); } }
		public bool isAnyCasting{ get { return _using != null && _using.isCasting; } }
		public bool isEngaged   { get { return _using != null && _using.isEngaged;  } }

		public Skill GetUsingSkill()
		{
			return _using;
		}

		public ActorStackEntry actorEntry
		{
			// Only stored and returned here; no logic in this class reads it.
			get { return _actorEntry; }
			set { _actorEntry = value; }
		}

		//--------------------------------------------------------------------

		public bool isSelectable
		{
			get
			{
				// An engaged skill in use blocks selection outright. Otherwise spells are checked
				// first, skipped entirely while the soldier is silent, then attacks; specials
				// never count. Example: a silent soldier whose only selectable skill is a spell
				// yields false.
				if (_using != null && _using.isEngaged)
				{
					return false;
				}

				if (!_who.isSilent)
				{
					for (LinkedListNode<Skill> node = _spells.First; node != null; node = node.Next)
					{
						Skill skill = node.Value;
						if (skill != null && skill.isSelectable)
						{
							return true;
						}
					}
				}

				for (LinkedListNode<Skill> node = _attacks.First; node != null; node = node.Next)
				{
					Skill skill = node.Value;
					if (skill != null && skill.isSelectable)
					{
						return true;
					}
				}

				return false;
			}
		}

		public void StartCoolingForce(float time)
		{
			// Reaches spells only; attacks and specials are left cooling as they were.
			for (LinkedListNode<Skill> node = _spells.First; node != null; node = node.Next)
			{
				Skill skill = node.Value;
				if (skill != null)
				{
					skill.StartCoolingForce(time);
				}
			}
		}

		public void ColdSnap()
		{
			// Calls StopCooling on every non-null spell; attacks and specials are not touched.
			for (LinkedListNode<Skill> node = _spells.First; node != null; node = node.Next)
			{
				Skill skill = node.Value;
				if (skill != null)
				{
					skill.StopCooling();
				}
			}
		}

		public int GetAttackCount()
		{
			return _attacks.Count;
		}

		public Skill GetAttack(int index)
		{
			// Counts index down once per node, so index 0 returns the first entry and index 2 the
			// third. A negative index also returns the first entry, and an index at or past the
			// count, or an empty list, returns null.
			for (LinkedListNode<Skill> node = _attacks.First; node != null; node = node.Next)
			{
				if (--index < 0)
				{
					return node.Value;
				}
			}

			return null;
		}

		public int GetSpellCount()
		{
			return _spells.Count;
		}

		private LinkedListNode<Skill> _FindAttack(int attack_id)
		{
			// Returns the first node whose skill id matches; null entries are skipped.
			for (LinkedListNode<Skill> node = _attacks.First; node != null; node = node.Next)
			{
				Skill skill = node.Value;
				if (skill != null && skill.id == attack_id)
				{
					return node;
				}
			}
			return null;
		}

		private LinkedListNode<Skill> _FindSpell(int spell_id)
		{
			// Takes an id; AddSpell and RemoveSpell use this overload to find the spell named by a
			// skill's replace value.
			for (LinkedListNode<Skill> node = _spells.First; node != null; node = node.Next)
			{
				Skill skill = node.Value;
				if (skill != null && skill.id == spell_id)
				{
					return node;
				}
			}
			return null;
		}

		private LinkedListNode<Skill> _FindSpell(Skill f_spell)
		{
			// Compares by reference, so a null argument never matches because null entries are
			// skipped.
			for (LinkedListNode<Skill> node = _spells.First; node != null; node = node.Next)
			{
				Skill current_spell = node.Value;
				if (current_spell != null && current_spell == f_spell)
				{
					return node;
				}
			}
			return null;
		}

		public Skill GetSpell(int index)
		{
			// Same counting as GetAttack; it can return null when the index lands on a slot made
			// by AddEmptySpell.
			for (LinkedListNode<Skill> node = _spells.First; node != null; node = node.Next)
			{
				if (--index < 0)
				{
					return node.Value;
				}
			}

			return null;
		}

		public Skill GetSpellById(int id)
		{
			for (LinkedListNode<Skill> node = _spells.First; node != null; node = node.Next)
			{
				Skill skill = node.Value;
				// Like the other lookups this skips null entries left by AddEmptySpell.
				if (skill != null && skill.id == id)
				{
					return skill;
				}
			}

			return null;
		}

		public int GetSpecialCount()
		{
			return _specials.Count;
		}

		public Skill GetSpecial(int index)
		{
			for (LinkedListNode<Skill> node = _specials.First; node != null; node = node.Next)
			{
				if (--index < 0)
				{
					return node.Value;
				}
			}

			return null;
		}

		public bool IsSpell(Skill skill)
		{
			// Uses list equality, so a null argument is true whenever an empty slot exists.
			return _spells.Contains(skill);
		}

		public Skill AddAttack(int attack_id, int attack_level)
		{
			// No duplicate check: the same id can be appended twice. The rules are notified only
			// when creation succeeds, otherwise null is returned and nothing changes.
			Skill skill = Skill.CreateSkill(_who, attack_id, attack_level, EEquipPart.Hand);
			if (null != skill)
			{
				_attacks.AddLast(skill);
				_who.rules.OnAttackApply(skill);
			}
			return skill;
		}

		public Skill AddAttack(EquipInstance equipInst)
		{
			Skill skill = Skill.CreateSkill(_who, equipInst);
			if (null != skill)
			{
				_attacks.AddLast(skill);
				_who.rules.OnAttackApply(skill);
			}
			return skill;
		}

		public Skill AddSpell(int spell_id, int spell_level)
		{
			// Id 0 means no spell and yields null.
			if (0 == spell_id)
			{
				return null;
			}
			LinkedListNode<Skill> node = _FindSpell(spell_id);
			// An existing spell with this id is returned as it is, even if the level differs, and
			// no notice is sent.
			if (node != null)
			{
				return node.Value;
			}

			Skill skill = Skill.CreateSkill(_who, spell_id, spell_level, EEquipPart.Count);
			if (null != skill)
			{
				// The new spell's replace id names a skill it stands in for. A matching spell is
				// disabled and the new one is inserted just before it. Example: spells [A with id
				// 5] plus B with replace 5 gives [B, A], with A disabled. Failing that, a matching
				// attack is disabled and the spell is appended.
				LinkedListNode<Skill> orinode = _FindSpell(skill.replace);
				if (orinode != null)
				{
					orinode.Value.enabled = false;
					_spells.AddBefore(orinode, skill);
				}
				else
				{
					orinode = _FindAttack(skill.replace);
					if (orinode != null)
					{
						orinode.Value.enabled = false;
					}
					_spells.AddLast(skill);
				}
				_who.rules.OnSpellAddSpell(skill);
			}
			return skill;
		}

		public void RemoveSpell(Skill spell)
		{
			// Acts only when this exact instance is in the list. It first re-enables the spell or
			// attack that AddSpell disabled through replace, then unlinks, notifies, interrupts
			// and destroys the spell.
			LinkedListNode<Skill> node = _FindSpell(spell);
			if (node != null)
			{
				LinkedListNode<Skill> orinode = _FindSpell(spell.replace);
				if (orinode != null)
				{
					orinode.Value.enabled = true;
				}
				else
				{
					orinode = _FindAttack(spell.replace);
					if (orinode != null)
					{
						orinode.Value.enabled = true;
					}
				}
				_spells.Remove(node);
				_who.rules.OnSpellRemoveSpell(spell);
				spell.Interrupt(null);
				spell.OnDestroy();
			}
		}

		public void AddEmptySpell()
		{
			// The null slot counts in GetSpellCount and GetSpell returns null at its index, while
			// every loop that reads skill members skips it.
			_spells.AddLast((Skill)null);
		}

		public void AddSpecial(Skill skill)
		{
			// Specials get the spell notice OnSpellAddSpell, not an attack notice; a null skill is
			// ignored.
			if (null != skill)
			{
				_specials.AddLast(skill);
				_who.rules.OnSpellAddSpell(skill);
			}
		}

		public void SetAttackSpeedExt(float speed)
		{
			// Attacks only; spells and specials keep their speed.
			for (LinkedListNode<Skill> node = _attacks.First; node != null; node = node.Next)
			{
				Skill skill = node.Value;
				if (skill != null)
				{
					skill.SetSpeedExt(speed);
				}
			}
		}

		public void AmplifySpeed(float factor)
		{
			// Applies to attacks and spells but never to specials.
			for (LinkedListNode<Skill> node = _attacks.First; node != null; node = node.Next)
			{
				Skill skill = node.Value;
				if (skill != null)
				{
					skill.AmplifySpeed(factor);
				}
			}

			for (LinkedListNode<Skill> node = _spells.First; node != null; node = node.Next)
			{
				Skill skill = node.Value;
				if (skill != null)
				{
					skill.AmplifySpeed(factor);
				}
			}
		}

		public void AmplifyStrikePower(float factor)
		{
			for (LinkedListNode<Skill> node = _attacks.First; node != null; node = node.Next)
			{
				Skill skill = node.Value;
				if (skill != null)
				{
					skill.AmplifyStrikePower(factor);
				}
			}

			for (LinkedListNode<Skill> node = _spells.First; node != null; node = node.Next)
			{
				Skill skill = node.Value;
				if (skill != null)
				{
					skill.AmplifyStrikePower(factor);
				}
			}
		}

		public void ApplyAttackRule(PropertyRule rule)
		{
			// RevertAttackRule walks the same list with the matching revert hook, so a skill added
			// between the two calls receives only the revert.
			for (LinkedListNode<Skill> node = _attacks.First; node != null; node = node.Next)
			{
				Skill skill = node.Value;
				if (skill != null)
				{
					rule.OnPropertyRuleAttackApply(skill);
				}
			}
		}

		public void RevertAttackRule(PropertyRule rule)
		{
			for (LinkedListNode<Skill> node = _attacks.First; node != null; node = node.Next)
			{
				Skill skill = node.Value;
				if (skill != null)
				{
					rule.OnPropertyRuleAttackRevert(skill);
				}
			}
		}

		public void ApplySpellRule(PropertyRule rule)
		{
			for (LinkedListNode<Skill> node = _spells.First; node != null; node = node.Next)
			{
				Skill skill = node.Value;
				if (skill != null)
				{
					rule.OnPropertyRuleSpellAdd(skill);
				}
			}
		}

		public void RevertSpellRule(PropertyRule rule)
		{
			for (LinkedListNode<Skill> node = _spells.First; node != null; node = node.Next)
			{
				Skill skill = node.Value;
				if (skill != null)
				{
					rule.OnPropertyRuleSpellRemove(skill);
				}
			}
		}

		public void _ClearSpecials()
		{
			// Each skill gets the removal notice, then Interrupt, then OnDestroy, before the list
			// is emptied in one go. The list itself stays usable, unlike after OnDestroy.
			for (LinkedListNode<Skill> node = _specials.First; node != null; node = node.Next)
			{
				Skill value = node.Value;
				if (null != value)
				{
					_who.rules.OnSpellRemoveSpell(value);
					value.Interrupt(null);
					value.OnDestroy();
				}
			}
			_specials.Clear();
		}

		public void _ClearSpells()
		{
			for (LinkedListNode<Skill> node = _spells.First; node != null; node = node.Next)
			{
				Skill value = node.Value;
				if (null != value)
				{
					_who.rules.OnSpellRemoveSpell(value);
					value.Interrupt(null);
					value.OnDestroy();
				}
			}
			_spells.Clear();
		}

		public void _ClearAttacks()
		{
			for (LinkedListNode<Skill> node = _attacks.First; node != null; node = node.Next)
			{
				Skill value = node.Value;
				if (null != value)
				{
					// OnAttackRevert is the counterpart of the OnAttackApply sent by AddAttack.
					_who.rules.OnAttackRevert(value);
					value.Interrupt(null);
					value.OnDestroy();
				}
			}
			_attacks.Clear();
		}

		public void OnDestroy()
		{
			// Each list is nulled after clearing, so a second call does nothing. No other member
			// may be called afterwards.
			if (null != _attacks)
			{
				_ClearAttacks();
				_attacks = null;
			}
			if (null != _specials)
			{
				_ClearSpecials();
				_specials = null;
			}
			if (null != _spells)
			{
				_ClearSpells();
				_spells = null;
			}
		}

        public bool Update(float deltaTime)
		{
			// Returns true while the in-use skill's Update reports it is still running. Once it
			// returns false the skill is dropped, so later calls return false until StartSkill
			// installs another.
			if (_using != null)
            {
                if (_using.Update(deltaTime))
                {
                    return true;
                }
                _using = null;
            }

            return false;
        }

        public bool StartSkill(Skill next)
        {
			// InterruptAny with bAnyway true always succeeds. Any current skill is therefore
			// dropped even if next then fails to Start. A null next leaves the current skill alone
			// because of short-circuiting.
			if (next != null && InterruptAny(null, true) && next.Start(true))
			{
				_using = next;
				_who.OnSkillStarted(next);
				return true;
			}

			return false;
        }

        public bool Cancel()
        {
			// Returns true with nothing in use, or when the skill is not engaged yet; in that case
			// it is left in place, not interrupted. An engaged skill is interrupted only if it is
			// actived or is an attack, so an engaged inactive spell or special returns false.
			if (null != _using)
			{
				if (!_using.isEngaged)
				{
					return true;
				}

				if (_using.isActived || _attacks.Contains(_using))
				{
					_using.Interrupt(null);
					_using = null;
					return true;
				}
				return false;
			}
			return true;
        }

        public bool InterruptAny(PlanetSoldier byWho, bool bAnyway)
        {
			if (_using != null)
            {
                // bAnyway forces the interrupt. Otherwise this is the same test as Cancel without
                // the engaged check, and byWho is handed to Interrupt.
                if (bAnyway || _using.isActived || _attacks.Contains(_using))
                {
                    _using.Interrupt(byWho);
                    _using = null;
                    return true;
                }
                return false;
            }

            return true;
        }

        public bool InterruptSpell(PlanetSoldier byWho, bool bAnyway)
        {
            if (_using != null)
            {
				// Without bAnyway, only a breakable spell of a soldier that is not invincible can
				// be broken; an attack in use makes this return false.
				if (bAnyway || (!_who.isInvicible && _using.isBreakable && _spells.Contains(_using)))
                {
                    _using.Interrupt(byWho);
                    _using = null;
                    return true;
                }
                return false;
            }

            return true;
        }

        public Skill UseAny()
        {
			// Spells take priority; attacks are tried only when no spell passes.
			return UseAnySpell() ?? UseAnyAttack();
        }

        public Skill UseAnyAttack()
        {
			// Runs only with auto-attack on. It skips null, unselectable and AI_Skip skills,
			// skills silenced without IgnoreSilent, and NeedCombat skills out of combat. The first
			// skill whose UseWithThreat passes is returned, with the soldier's target given only
			// when fixed. _using is not set here.
			if (_who.isAutoAttack)
			{
				bool isSilent = _who.isSilent;
				for (LinkedListNode<Skill> node = _attacks.First; node != null; node = node.Next)
				{
					Skill skill = node.Value;
					if (skill == null || !skill.isSelectable || (skill.mode & ESkillMode.AI_Skip) != 0 || ((skill.mode & ESkillMode.IgnoreSilent) == 0 && isSilent) || ((skill.mode & ESkillMode.NeedCombat) != 0 && !_who.inCombat))
					{
						continue;
					}
					if (skill.UseWithThreat(_who.isFixed ? _who.target : null) == ESkillUseResult.Pass)
					{
						return skill;
					}
				}
			}
			return null;
        }

        public Skill UseAnySpell()
        {
			// Same filter and order as UseAnyAttack, gated by isAutoSpell instead.
			if (_who.isAutoSpell)
			{
				bool isSilent = _who.isSilent;
				for (LinkedListNode<Skill> node = _spells.First; node != null; node = node.Next)
				{
					Skill skill = node.Value;
					if (skill == null || !skill.isSelectable || (skill.mode & ESkillMode.AI_Skip) != 0 || ((skill.mode & ESkillMode.IgnoreSilent) == 0 && isSilent) || ((skill.mode & ESkillMode.NeedCombat) != 0 && !_who.inCombat))
					{
						continue;
					}
					if (skill.UseWithThreat(_who.isFixed ? _who.target : null) == ESkillUseResult.Pass)
					{
						return skill;
					}
				}
			}
			return null;
        }
    }
}
