/*
 * Keeps every skill that started successfully and ticks them each update, removing and destroying
 * each one whose Update returns false; releasing the runner destroys all that remain. StartSkill
 * destroys a skill it cannot start, so once a skill is handed over, the runner is responsible for
 * destroying it whichever way the start goes.
 */
namespace ME.Entity {
	using System.Collections.Generic;
	using UnityEngine;

	public class SkillRunner : LogicUnit {
		private LinkedList<Skill> _back;

		public SkillRunner() {
			_back = new LinkedList<Skill>();
		}

		public int count {
			get { return _back.Count; }
		}

		/// <summary>
		/// A skill is kept only if the use check returns Pass and Start then succeeds; any other
		/// outcome destroys it and logs a warning unless the result is Managed. A null skill or a
		/// disposed runner returns false without destroying anything.
		/// </summary>
		public bool StartSkill(Skill skill, bool comsume) {
			if (skill != null && !_isDisposed) {
				ESkillUseResult r = (
										comsume
											? skill.UseWithThreat(null)
											: skill.UseWithThreat(null, ESkillArgs.NoCosumeCheck)
									);

				if (r == ESkillUseResult.Pass && skill.Start(comsume)) {
					_back.AddLast(skill);
					return true;
				} else {
					if (r != ESkillUseResult.Managed) {
						Debug.LogWarningFormat("SkillRunner.StartSkill [failed]: {0}/{1}", skill, r);
					}

					skill.OnDestroy();
				}
			}

			return false;
		}

		public Skill Query(PlanetSoldier who, int id) {
			LinkedListNode<Skill> i = _back.First;

			while (i != null) {
				Skill node = i.Value;

				if (node.caster == who && node.id == id) return node;

				i = i.Next;
			}

			return null;
		}

		override protected void OnUpdate(float deltaTime) {
			LinkedListNode<Skill> i = _back.First;

			while (i != null) {
				// Next is read before a possible Remove so the walk continues past a node unlinked
				// in this step.
				LinkedListNode<Skill> x = i.Next;

				Skill one = i.Value;

				if (one.Update(deltaTime) == false) {
					_back.Remove(i);
					one.OnDestroy();
				}

				i = x;
			}
		}

		override protected void OnRelease() {
			{
				LinkedListNode<Skill> i = _back.First;

				while (i != null) {
					i.Value.OnDestroy();

					i = i.Next;
				}

				_back.Clear();
			}
		}

		public override string ToString() {
			return string.Format("[SkillRunner: count={0}]", count);
		}
	}
}
