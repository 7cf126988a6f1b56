/*
 * Behaviour-tree action that, at most every 0.1 seconds, lets the soldier take up its first attack
 * skill when an enemy is in view. It holds off while the soldier's shapes are engaged, using a
 * skill or already have an intention. It picks no skill while the soldier is Invisible, under
 * StopAutoAttack or Burrow, or tagged Unclickable. The node never finishes.
 */
namespace ME.Entity.SoldierBehaviour
{
    using ME.AI.BT;
    using ME.AI.BT.Generic;

    /// <summary>
    /// 根据敌人来使用自动技能
    /// </summary>
    public class MainSoldierManualSkill : ActionNode<PlanetSoldier>
    {
        private float _interval;
        private PlanetSoldier _ctx;

        public override bool Enter()
        {
            _interval = 0;
            return true;
        }

        public override EBehaviourState Update(float deltaTime)
        {
            // At 0.016 s per tick, _interval is 0.1 after a check, so the next check comes on the
            // seventh tick, when it reaches -0.012.
            this._interval -= deltaTime;

            if (this._interval > 0 || this._ctx.shapes.isEngaged || this._ctx.shapes.isUsing || this._ctx.shapes.isIntented)
            {
                return EBehaviourState.Running;
            }

            if(_ctx.HasOtherForceInView() && _ctx.HasInternalTags(ESoldierInternalTags.Unclickable) == false)
            {
                var skill = this._ctx.CheckStates(EVolatileState.Invisible) || this._ctx.CheckStates(EVolatileState.StopAutoAttack) || this._ctx.CheckStates(EVolatileState.Burrow) ? null : this._ctx.shapes.GetAttack(0);
                // This loop runs at most once, because every path ends in break. The skill is set
                // as the intent if its existing target still validates, or else if UseWithTarget
                // passes.
                while (skill != null)
                {
                    var target = skill.target.GetSoldier();

                    if(target != null && skill.ValidateSelect(target))
                    {
                        _ctx.SetIntentSkill(skill, false);
                        break;
                    }
                    else if(skill.UseWithTarget() == ESkillUseResult.Pass)
                    {
                        _ctx.SetIntentSkill(skill, false);
                        break;
                    }
                    break;
                }
            }

            this._interval = 0.1f;

            return EBehaviourState.Running;
        }

        public override void SetupContext(PlanetSoldier context)
        {
            _ctx = context;
        }

        public override IBehaviourNode<PlanetSoldier> Clone()
        {
            return new MainSoldierManualSkill();
        }
    }
}
