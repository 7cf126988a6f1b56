/*
 * Behaviour-tree action that every 0.1 seconds offers the soldier's first attack skill to
 * UseWithThreat with no explicit threat. When the check passes, the skill becomes the intended
 * skill. Unlike MainSoldierManualSkill, it does not wait on isUsing and does not need an enemy in
 * view. It never finishes.
 */
namespace ME.Entity.SoldierBehaviour
{
    using ME.AI.BT;
    using ME.AI.BT.Generic;

    /// <summary>
    /// 设置单位技能
    /// </summary>
    public class MainSoldierSelectSkill : ActionNode<PlanetSoldier>
    {
        private float _interval;
        private PlanetSoldier _ctx;

        public override bool Enter()
        {
            // Zero makes the first update run its check at once.
            _interval = 0;
            return true;
        }

        public override EBehaviourState Update(float deltaTime)
        {
            this._interval -= deltaTime;


            if (this._interval > 0 || this._ctx.shapes.isEngaged || this._ctx.shapes.isIntented)
            {
                return EBehaviourState.Running;
            }

            var skill = this._ctx.shapes.GetAttack(0);
            if (skill != null && skill.UseWithThreat(null, ESkillArgs.FromIntent) == ESkillUseResult.Pass)
            {
                _ctx.SetIntentSkill(skill, false);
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
            return new MainSoldierSelectSkill();
        }
    }
}
