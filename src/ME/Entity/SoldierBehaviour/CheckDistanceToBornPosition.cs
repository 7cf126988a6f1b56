/*
 * Behaviour-tree action that keeps a force 1 soldier tied to a nearby building. Enter records a
 * building found within _distance of the soldier. Update watches the soldier's target, and once
 * that enemy stands farther than _distance from the building, it drops the soldier's intentions
 * and threats. The node keeps Running while the target is in range or the soldier is returning. It
 * finishes when no enemy within view is left near the building.
 */
namespace ME.Entity.SoldierBehaviour
{
    using ME.AI.BT;
    using ME.AI.BT.Generic;
    using UnityEngine;

    public class CheckDistanceToBornPosition : ActionNode<PlanetSoldier>
    {
        private PlanetSoldier _ctx;
        private PlanetSoldier _returnBuilding;
        private float _distance;

        public CheckDistanceToBornPosition(float distance)
        {
            _distance = distance;
        }

        public override bool Enter()
        {
            var scene = GameStory.GetActiveScene();
            if (scene == null)
            {
                // Without an active scene the node cannot start.
                return false;
            }
            _returnBuilding = scene.FindSoldier(_ctx.position2d, _distance, (soldier) => { return soldier.type == ESoldierType.Building; });
            return true;
        }

        public override EBehaviourState Update(float deltaTime)
        {
            if (_returnBuilding == null)
            {
                // Soldiers with no building near them at Enter, and summoned soldiers, get Skip
                // and are not held to a building.
                return EBehaviourState.Skip;
            }

            if (_ctx.isSummoned)
            {
                return EBehaviourState.Skip;
            }

            if (_ctx.behave == ESoldierBehave.Return)
            {
                // While the soldier is returning, it is put on standby once its intention queue
                // has run out.
                if (_ctx.shapes.intentCount <= 0)
                {
                    _ctx.Standby();
                }
                return EBehaviourState.Running;
            }

            if (_ctx.forceId != 1 || !_ctx.inCombat)
            {
                return EBehaviourState.Running;
            }

            if (_ctx.target == null || _ctx.target.forceId == _ctx.forceId)
            {
                return EBehaviourState.Running;
            }

            // With _distance 10, a target 8 from the building keeps the chase going. A target at
            // 12 falls through and the chase is dropped.
            if (_ctx.target.DistanceToSoldier(_returnBuilding, 0) <= _distance)
            {
                return EBehaviourState.Running;
            }

            _ctx.shapes.ClearIntention();
            _ctx.threats.Clear();

            var scene = GameStory.GetActiveScene();
            if (scene == null)
            {
                return EBehaviourState.Finished;
            }

            // The soldier found here is not stored. It only decides whether another enemy within
            // view is still near the building, which keeps the node Running.
            var newTarget = scene.FindSoldier(_ctx.position2d, _ctx.view, (soldier) =>
            {
                if (soldier.forceId == _ctx.forceId)
                {
                    return false;
                }

                return soldier.DistanceToSoldier(_returnBuilding, 0) <= _distance;
            });
            if (newTarget != null)
            {
                return EBehaviourState.Running;
            }
            return EBehaviourState.Finished;
        }

        public override void SetupContext(PlanetSoldier context)
        {
            _ctx = context;
        }

        public override IBehaviourNode<PlanetSoldier> Clone()
        {
            return new CheckDistanceToBornPosition(_distance);
        }
    }
}
