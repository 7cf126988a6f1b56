/*
 * Behaviour-tree action that writes the soldier context to the Unity log when entered. Every _type
 * value falls to the default case, so the output is the same whatever type is given. Enter reports
 * false after logging, and Update reports Finished.
 */
namespace ME.Entity.SoldierBehaviour
{
    using ME.AI.BT;
    using ME.AI.BT.Generic;
    using UnityEngine;


    public class Print : ActionNode<PlanetSoldier>
    {
        private PlanetSoldier _ctx;
        private string _type;

        public Print(string type)
        {
            this._type = type;
        }

        public override bool Enter()
        {
            switch (this._type)
            {
                default:
                    Debug.Log(_ctx);
                    break;
            }
            return false;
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
            return new Print(this._type);
        }
    }
}
