/*
 * Keeps a soldier's stack of shapes, a queue of intentions and a list of forced movements, and
 * advances all three every frame. The last pushed shape is the active one. Most skill queries and
 * commands go to that top shape, falling back to null, false or zero when the stack is empty.
 * Cooldown, speed, strike power and property rules reach every shape instead. Update runs the top
 * shape, then the lower ones, then steps the head intention unless the top skill is still running
 * and engaged, then moves the soldier along each force. Intentions come from ObjectFactory and are
 * released and handed back with DeleteInstance on removal.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LuaInterface;
using ME.Media.Actor;

namespace ME.Entity
{
	[LuaBind]
	public class ShapeStack
    {
		// fire rate
		private float	       _atkSpeedExt;
		// who
		private PlanetSoldier  _self;
        // enumerator facade
        private IIntention		    _cValue;
        /// <summary>
        /// _cNode and _cValue track the head intention being run; both are null between intentions
        /// and are reset together whenever it leaves the queue.
        /// </summary>
        private LinkedListNode<IIntention>  _cNode;
        // indicator
        private bool           _isIntented;
		// intention list
		private LinkedList<IIntention>   _intentlist = new LinkedList<IIntention>();
        // force movement list
        private LinkedList<Force> _forcelist = new LinkedList<Force>();
        // waiting to delete
        private LinkedList<Force> _forcedel = new LinkedList<Force>();
        // stack of transform
        private LinkedList<Shape> _shapes = new LinkedList<Shape>();

        public ShapeStack(PlanetSoldier self)
		{
			_self = self;
		}

        public SoldierData data
        {
            // Read from the top shape; null when the stack is empty.
            get { return _shapes.Last != null ? _shapes.Last.Value.data : null; }
        }

        public SoldierLevelData levelData
        {
            get { return _shapes.Last != null ? _shapes.Last.Value.levelData : null; }
        }

		public bool isUsing
		{
			// These state flags describe only the top shape's in-use skill; lower shapes are
			// ignored.
			get { return _shapes.Last != null ? _shapes.Last.Value.isUsing : false; }
		}

		public bool isCasting
		{
			get { return _shapes.Last != null ? _shapes.Last.Value.isCasting : false; }
		}

		public bool isAnyCasting
		{
			get { return _shapes.Last != null ? _shapes.Last.Value.isAnyCasting : false; }
		}

		public bool isSelectable
		{
			get
			{
				return _shapes.Last != null ? _shapes.Last.Value.isSelectable : false;
			}
		}

		public bool isEngaged
		{
			get { return _shapes.Last != null ? _shapes.Last.Value.isEngaged : false; }
		}

		public bool isIntented
		{
			// True while at least one queued intention is not optional. The Push methods,
			// _ClearIntention and _UpdateIntentState keep it in step.
			get { return _isIntented; }
		}

        public int intentCount
        {
            // Counts optional intentions too, so it can be nonzero while isIntented is false.
            get { return _intentlist.Count; }
        }

		//------------------------------------------
        public Skill GetUsingSkill()
        {
			return _shapes.Last != null ? _shapes.Last.Value.GetUsingSkill() : null;
        }

		public void StartCoolingForce(float time)
		{
			// Reaches every shape, not just the top one, so spells of covered shapes cool as well;
			// ColdSnap below does the same.
			LinkedListNode<Shape> shape_node = _shapes.First;
			while (shape_node != null)
			{
				shape_node.Value.StartCoolingForce(time);
				shape_node = shape_node.Next;
			}
		}

		public void ColdSnap()
		{
			LinkedListNode<Shape> shape_node = _shapes.First;
			while (shape_node != null)
			{
				shape_node.Value.ColdSnap();
				shape_node = shape_node.Next;
			}
		}

		public bool IsSpell(Skill skill)
		{
			return _shapes.Last != null ? _shapes.Last.Value.IsSpell(skill) : false;
		}

		public Skill GetAttack(int index = 0)
		{
			// With the default index this is the top shape's first attack.
			return _shapes.Last != null ? _shapes.Last.Value.GetAttack(index) : null;
		}

		public Skill GetSpell(int index)
		{
			return _shapes.Last != null ? _shapes.Last.Value.GetSpell(index) : null;
		}

		public Skill GetSpecial(int index)
		{
			return _shapes.Last != null ? _shapes.Last.Value.GetSpecial(index) : null;
		}

		public int GetAttackCount()
		{
			return _shapes.Last != null ? _shapes.Last.Value.GetAttackCount() : 0;
		}

		public int GetSpellCount()
		{
			return _shapes.Last != null ? _shapes.Last.Value.GetSpellCount() : 0;
		}

		public int GetSpecialCount()
		{
			return _shapes.Last != null ? _shapes.Last.Value.GetSpecialCount() : 0;
		}

		// Clear all spells
		public void ClearSpells()
		{
			if(_shapes.Last != null)
			{
				_shapes.Last.Value._ClearSpells();
			}
		}

		public void ClearSpecials()
		{
			if (_shapes.Last != null)
			{
				_shapes.Last.Value._ClearSpecials();
			}
		}

		public void ClearAttacks()
		{
			if (_shapes.Last != null)
			{
				_shapes.Last.Value._ClearAttacks();
			}
		}

		public void AddAttack(int attack_id, int attack_level)
		{
			if(_shapes.Last != null)
			{
				// New attacks pick up the stored speed extension so they match the existing ones,
				// because Shape.AddAttack does not apply it. With an empty stack nothing is
				// created.
				Skill skill = _shapes.Last.Value.AddAttack(attack_id, attack_level);
				if (skill != null)
				{
					skill.SetSpeedExt(_atkSpeedExt);
				}
			}
		}

		public void AddAttack(EquipInstance equipInst)
		{
			if (_shapes.Last != null)
			{
				Skill skill = _shapes.Last.Value.AddAttack(equipInst);
				if (skill != null)
				{
					skill.SetSpeedExt(_atkSpeedExt);
				}
			}
		}

		public void AddEmptySpell()
		{
			if (_shapes.Last != null)
			{
				_shapes.Last.Value.AddEmptySpell();
			}
		}

		public Skill AddSpell(int spell_id, int spell_level)
		{
			if(_shapes.Last != null)
			{
				// Returns null for an empty stack as well as for id 0 or failed creation, so
				// callers cannot tell these apart.
				return _shapes.Last.Value.AddSpell(spell_id, spell_level);
			}
            return null;
		}

		public void RemoveSpell(Skill spell)
		{
			if (_shapes.Last != null)
			{
				_shapes.Last.Value.RemoveSpell(spell);
			}
		}

		public void AddSpecial(Skill skill)
		{
			if(_shapes.Last != null)
			{
				_shapes.Last.Value.AddSpecial(skill);
			}
		}

		public Skill GetSpellById(int id)
		{
			if (_shapes.Last != null)
			{
				return _shapes.Last.Value.GetSpellById(id);
			}
			return null;
		}

		public Skill UseAny()
		{
			if (_shapes.Last != null)
			{
				return _shapes.Last.Value.UseAny();
			}
			return null;
		}

        //------------------------------------------
        public Force CreateForceTo(Vector3 dest, float speed, bool isY)
        {
            // The force is appended and first moves the soldier on the next Update; the returned
            // object is what RemoveForce takes.
            Force force = new Force();
            force.SetSpeed(speed);
            force.SetDestination(dest);
            force.SetIsY(isY);
            _forcelist.AddLast(force);
            return force;
        }

        public void RemoveForce(Force force)
        {
            // Removal is deferred: the force is only queued once and is unlinked at the next
            // cleanup inside Update.
            if(!_forcedel.Contains(force))
            {
                _forcedel.AddLast(force);
            }
        }

        //------------------------------------------
		public bool Update(float deltaTime)
        {
            //update shape
            LinkedListNode<Shape> back_node = _shapes.Last;
            // bStep is the top shape's result and what Update returns. bAttacking is read after
            // that update, so a skill that just ended counts as not engaged.
            bool bStep = false;
			bool bAttacking = false;
			if (back_node != null) 
			{
				Shape back = back_node.Value;
				bStep      = back.Update(deltaTime);
				bAttacking = back.isEngaged;

				// top state
				back_node  = back_node.Previous;
				// Lower shapes are updated too, but their results are ignored.
				for (;back_node != null; back_node = back_node.Previous) 
				{
					back = back_node.Value;
					back.Update(deltaTime);
				}

				// update intention
				// !!! Prevent continuous skill use !!!
				if (!bStep || !bAttacking) 
				{
					// With no current intention, the head of the queue is started and announced
					// with IntentChanged; intentions always run in queue order, one at a time.
					if (_cNode == null) 
					{
						_cNode = _intentlist.First;
						if (_cNode != null) 
						{
							_cValue = _cNode.Value;
							_cValue.Start();
							_self.Dispatch("IntentChanged", _self, _cValue);
						}
					}

					if (_cValue != null) {
						// A false Update finishes the intention: IntentExited is sent, and it is
						// unlinked, released and returned to the factory. An empty queue clears
						// the path, plays the ready animation and sends IntentChanged with null.
						// Otherwise isIntented is recomputed and the next head starts on a later
						// frame.
						if (!_cValue.Update(deltaTime)) {
							// next objective
							_self.Dispatch("IntentExited", _self, _cValue);
							_intentlist.Remove(_cNode);
							_cValue.Release();
							ObjectFactory.DeleteInstance<IIntention>(_cValue);
							_cNode = null;
							_cValue = null;
							if (_intentlist.Count == 0) {
								_isIntented = false;
							    _self.ClearPath();
							    _self.PlayAnim(AnimationHelper.Ready(_self.weaponType));
							    _self.Dispatch("IntentChanged", _self, _cValue);
							} else {
								_UpdateIntentState();
							}
						}
					}
				}
			}

            //process the force command
            _CleanupForceList();
            for (var node = _forcelist.First; node != null; node = node.Next)
            {
                var force = node.Value;
                // Moves toward the destination by speed times deltaTime. Example: speed 4 and
                // deltaTime 0.5 give a step of 2. With 3 left the soldier moves 2; with 1.5 left
                // it snaps to the destination and OnFinished runs. The force stays listed until
                // RemoveForce is called for it.
                var delta = (Vector3.Normalize(_self.Direction(force.destination)) * force.speed) * deltaTime;
                var range = _self.DistanceToPoint(force.destination, 0f);
                // A y force moves straight down at speed per second, measures only the y gap,
                // clears stoppable intentions on every frame, and asks the soldier to remove it on
                // arrival.
                if(force.isY)
                {
                    delta = new Vector3(0,-deltaTime, 0) * force.speed;
                    range = Mathf.Abs(force.destination.y - _self.position2d.y);
                }

                if (delta.magnitude < range)
                {
                    _self.SetPosition2d(_self.position2d + delta);
                    if (force.isY)
                    {
                        _self.shapes.ClearIntention();
                    }
                }
                else
                {
                    _self.SetPosition2d(force.destination);
                    force.OnFinished();
                    if (force.isY)
                    {
                        _self.RemoveForce(force);
						_self.shapes.ClearIntention();
                    }
                }
            }
            // Applies removals queued while the loop ran.
            _CleanupForceList();


            return bStep;
        }

        private void _CleanupForceList()
        {
            for (var node = _forcedel.First; node != null; node = node.Next)
            {
                // Remove drops only the first matching entry; forces no longer in the list are
                // ignored.
                _forcelist.Remove(node.Value);
            }
            _forcedel.Clear();
        }

		//------------------------------------------
        public void Push(Shape shape)
        {
            if (null != shape)
            {
				// Pushing a shape that is already stacked moves it to the top instead of
				// duplicating it. The stored speed extension is applied before it becomes active;
				// null is ignored.
				for (LinkedListNode<Shape> node = _shapes.Last; node != null; node = node.Previous)
				{
					if (node.Value == shape)
					{
						_shapes.Remove(node);
						break;
					}
				}
                shape.SetAttackSpeedExt(_atkSpeedExt);
                _shapes.AddLast(shape);
            }
        }

        // pop the shape
        public bool Pop(Shape shape)
        {
            if (null != shape)
            {
                // Removes the shape from any depth, not only the top, and destroys it. The shape
                // below becomes active only if the top one was popped; false means it was not
                // found.
                for (LinkedListNode<Shape> node = _shapes.Last; node != null; node = node.Previous)
                {
                    if (node.Value == shape)
                    {
                        _shapes.Remove(node);
						shape.OnDestroy();
                        return true;
                    }
                }
            }
            return false;
        }

		private void _UpdateIntentState()
		{
			// Stops at the first non-optional intention; an empty or all-optional queue clears the
			// flag.
			for(var node = _intentlist.First; node != null; node = node.Next)
			{
				var unopt = node.Value;
				if(!unopt.isOptional)
				{
					_isIntented = true;
					return;
				}
			}
			_isIntented = false;
		}

        public void OnDestroy()
        {
			// Destroys every shape from top to bottom, then empties the stack and drops the
			// soldier reference; intentions and forces are left as they are.
			for (LinkedListNode<Shape> node = _shapes.Last; node != null; node = node.Previous)
			{
				node.Value.OnDestroy();
			}

			_shapes.Clear();
            _self = null;
        }

		//----------------------------------------
        public bool StartSkill(Skill next)
        {
			if (_shapes.Last != null)
			{
				// Returns false with an empty stack, while Shape.StartSkill would still decide on
				// its own.
				return _shapes.Last.Value.StartSkill(next);
			}
			return false;
        }

		public bool Cancel()
		{
			if (_shapes.Last != null)
			{
				// An empty stack gives false, though a shape with nothing in use gives true.
				return _shapes.Last.Value.Cancel();
			}
			return false;
		}

		public bool InterruptAny(PlanetSoldier byWho, bool bAnyway)
		{
			if (_shapes.Last != null)
			{
				return _shapes.Last.Value.InterruptAny(byWho, bAnyway);
			}
			return false;
		}

		public bool InterruptSpell(PlanetSoldier byWho, bool bAnyway)
		{
            if (_shapes.Last != null)
			{
				return _shapes.Last.Value.InterruptSpell(byWho, bAnyway);
			}
			return false;
		}

		public void SetAttackSpeedExt(float speed)
		{
			// Stores the value for later pushes and AddAttack calls. Passing the current value
			// again does nothing.
			if(_atkSpeedExt != speed)
			{
				_atkSpeedExt = speed;
				for(LinkedListNode<Shape> node = _shapes.Last; node != null; node = node.Previous)
				{
					node.Value.SetAttackSpeedExt(_atkSpeedExt);
				}
			}
		}

		public void AmplifySpeed(float factor)
		{
			// Nothing is stored, so shapes pushed or skills added later do not receive this
			// factor; AmplifyStrikePower and the rule methods work the same way.
			for (LinkedListNode<Shape> node = _shapes.Last; node != null; node = node.Previous)
			{
				node.Value.AmplifySpeed(factor);
			}
		}

		public void AmplifyStrikePower(float factor)
		{
			for (LinkedListNode<Shape> node = _shapes.Last; node != null; node = node.Previous)
			{
				node.Value.AmplifyStrikePower(factor);
			}
		}

		public void ApplyAttackRule(PropertyRule rule)
		{
			for (LinkedListNode<Shape> node = _shapes.Last; node != null; node = node.Previous)
			{
				node.Value.ApplyAttackRule(rule);
			}
		}

		public void RevertAttackRule(PropertyRule rule)
		{
			for (LinkedListNode<Shape> node = _shapes.Last; node != null; node = node.Previous)
			{
				node.Value.RevertAttackRule(rule);
			}
		}

		public void ApplySpellRule(PropertyRule rule)
		{
			for (LinkedListNode<Shape> node = _shapes.Last; node != null; node = node.Previous)
			{
				node.Value.ApplySpellRule(rule);
			}
		}

		public void RevertSpellRule(PropertyRule rule)
		{
			for (LinkedListNode<Shape> node = _shapes.Last; node != null; node = node.Previous)
			{
				node.Value.RevertSpellRule(rule);
			}
		}

		private void _ClearIntention()
        {
			// Removes only stoppable intentions and keeps the rest in order. The next node is read
			// before Remove detaches the current one. An already empty queue returns at once,
			// without IntentChanged.
			LinkedListNode<IIntention> node = _intentlist.First;
			if (null != node)
            {
                do
                {
					IIntention intent = node.Value;
					if (intent.isStoppable)
                    {
						LinkedListNode<IIntention> nnode = node.Next;
						// Dropping the current intention resets the tracking pair, so Update
						// starts the new head; IntentExited is not sent in this path.
						if (_cNode == node)
						{
							_cNode = null;
							_cValue = null;
						}
						intent.Release();
						ObjectFactory.DeleteInstance<IIntention>(intent);
						_intentlist.Remove(node);
						node = nnode;
                    }
                    else
                    {
                        node = node.Next;
                    }
                }
				while (null != node);

                // Matches the end-of-queue handling in Update, so listeners see the same
                // IntentChanged with null either way.
                if (_intentlist.Count == 0)
                {
                    _cNode = null;
                    _cValue = null;
					_isIntented = false;
					_self.ClearPath();
					_self.PlayAnim(AnimationHelper.Ready(_self.weaponType));
					_self.Dispatch("IntentChanged", _self, _cValue);
                }
				else
				{
					_UpdateIntentState();
				}
            }
        }

        //--------------------------------------------
        public void ClearIntention()
		{
            _ClearIntention();
		}

        public void PushPointIntention(bool clear, Vector3 pos2d, float tolerance)
        {
            // With clear set, only stoppable intentions are dropped first; the new one is queued
            // last and starts only after earlier ones finish.
            if(clear)
            {
                _ClearIntention();
            }

			MoveToPoint intent = ObjectFactory.CreateInstance<MoveToPoint>();
            intent.Init(_self, pos2d, tolerance);
			_intentlist.AddLast(intent);
			// This only ever raises the flag, so an optional intention never lowers it.
			if (!_isIntented && !intent.isOptional)
			{
				_isIntented = true;
			}
        }

        public void PushSoldierIntention(bool clear, int spell_id, float spell_time, float tolerance)
        {
            if(clear)
            {
                _ClearIntention();
            }

            // Built from a spell id and time instead of a target soldier.
            FollowToAnyBossWithBackSkill intent = ObjectFactory.CreateInstance<FollowToAnyBossWithBackSkill>();
            intent.Init(_self, spell_id, spell_time, tolerance);
			_intentlist.AddLast(intent);
			if (!_isIntented && !intent.isOptional)
			{
				_isIntented = true;
			}
        }

        public void PushSoldierIntention(bool clear, PlanetSoldier target, float tolerance, bool isFollow)
        {
            if(clear)
            {
                _ClearIntention();
            }
            // A null target queues nothing, though the clear has already happened.
            if (null != target)
            {
                if(isFollow)
                {
                    FollowToSoldier intent = ObjectFactory.CreateInstance<FollowToSoldier>();
                    intent.Init(_self, target, tolerance);
				    _intentlist.AddLast(intent);
				    if (!_isIntented && !intent.isOptional)
				    {
					    _isIntented = true;
				    }
                }
                else
                {
                    MoveToSoldier intent = ObjectFactory.CreateInstance<MoveToSoldier>();
				    intent.Init(_self, target, tolerance);
				    _intentlist.AddLast(intent);
				    if (!_isIntented && !intent.isOptional)
				    {
					    _isIntented = true;
				    }
                }
            }
        }

        public void PushLeaveSoldierIntention(bool clear, PlanetSoldier target, float range)
        {
            if (clear)
            {
				_ClearIntention();
            }
            if (null != target)
            {
                MoveToLeaveSoldier intent = ObjectFactory.CreateInstance<MoveToLeaveSoldier>();
                intent.Init(_self, target, range);
                _intentlist.AddLast(intent);
				if (!_isIntented && !intent.isOptional)
				{
					_isIntented = true;
				}
            }
        }

		public void PushSkillIntention(bool clear, Skill skill, bool auto_move)
		{
			// This overload makes the skill intention stoppable by default.
			PushSkillIntention(clear, skill, auto_move, true);
		}

        [NoToLua]
		public void PushSkillIntention(bool clear, Skill skill, bool auto_move, bool isStoppable)
		{
			if (clear)
			{
				_ClearIntention();
			}

			MoveToSkill intent = ObjectFactory.CreateInstance<MoveToSkill>();
			intent.Init(_self, skill, auto_move, isStoppable);
            // The target is set as soon as the intention is queued, before it runs; DontSetTarget
            // turns the second argument false. skill and its target are dereferenced without
            // checks.
            _self.SetTarget(skill.target.GetSoldier(), (skill.mode & ESkillMode.DontSetTarget) == 0);
			_intentlist.AddLast(intent);
			if (!_isIntented && !intent.isOptional)
			{
				_isIntented = true;
			}
		}

        /// <summary>
        /// get the intented soldier.
        /// </summary>
        public PlanetSoldier GetIntentSoldier()
        {
            // Prefers the running intention's target. If no intention is running, it uses the
            // in-use skill's target, and null when there is neither.
            if (_cValue != null)
            {
                return _cValue.target_who;
            }
            else
            {
                var skill = GetUsingSkill();
	            return skill != null ? skill.target.GetSoldier() : null;
            }
        }

        /// <summary>
        /// get current intented point position.
        /// </summary>
        public Vector3 GetIntentPoint()
        {
            // Same order as GetIntentSoldier; the Vector3.zero fallback cannot be told apart from
            // a real origin point.
            if (_cValue != null)
            {
                return _cValue.target_point;
            }
            else
            {
                var skill = GetUsingSkill();
	            return skill != null ? skill.target.GetPosition() : Vector3.zero;
            }
        }
    }
}
