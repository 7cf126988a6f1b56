/*
 * Behaviour-tree action that, on Enter, picks at random one soldier of the configured type, taken
 * from either the soldier's own player or the opposing player. The chosen soldier is set as the
 * intended soldier. Candidates are gathered in a pooled Results list that is released before Enter
 * returns.
 */
namespace ME.Entity.SoldierBehaviour
{
    using ME.AI.BT;
    using ME.AI.BT.Generic;

    /// <summary>
    /// 随机选择目标
    /// </summary>
    public class RandomSelectTarget : ActionNode<PlanetSoldier>
    {
        private PlanetSoldier _ctx;
        private bool _isSameForce;
        private ESoldierType _soldierType;
        private PlanetPlayer _player;

        public RandomSelectTarget(bool isSameForce, ESoldierType soldierType)
        {
            _isSameForce = isSameForce;
            _soldierType = soldierType;
        }

        public override bool Enter()
        {
            // For the other side, force 0 maps to 1 and any other force id maps to 0. For example,
            // force 2 with isSameForce false looks up player 0.
            _player = GameStory.GetPlayer(_isSameForce ? _ctx.forceId : (_ctx.forceId == 0 ? 1 : 0));
            if (this._player == null)
            {
                return false;
            }

            var results = ResultsPool<PlanetSoldier>.Results.New();
            this._player.ForEachSoldier((soldier) =>
            {
                if (soldier.type != this._soldierType)
                {
                    return;
                }

                results.Add(soldier);
            });

            if (results.Count > 0)
            {
                // Random.Range with int bounds leaves out the upper bound, so with 3 candidates
                // the index is 0, 1 or 2.
                this._ctx.SetIntentSoldier(results[UnityEngine.Random.Range(0, results.Count)]);
            }

            results.Release();

            // Enter succeeds even when no candidate matched; the soldier's intent is then left
            // unchanged.
            return true;
        }

        public override void Leave()
        {
            _player = null;
        }

        public override EBehaviourState Update(float deltaTime)
        {
            return EBehaviourState.Finished;
        }

        public override void SetupContext(PlanetSoldier context)
        {
            _ctx = context;
        }

        public override IBehaviourNode<PlanetSoldier> Clone()
        {
            return new RandomSelectTarget(_isSameForce, _soldierType);
        }
    }
}
