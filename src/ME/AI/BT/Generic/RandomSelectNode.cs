/*
 * A select node that picks one of its children at random on each Enter, and clones itself with
 * fresh clones of every child.
 */
using UnityEngine;

namespace ME.AI.BT.Generic
{
    public class RandomSelectNode<T> : SelectNode<T>
    {
        public RandomSelectNode()
        {
        }

        public override int Select()
        {
            // Unity's integer Random.Range excludes the upper bound, so the result lies in
            // 0..Count-1; with no children it returns 0, which SelectNode.Enter rejects as out of
            // range.
            return Random.Range(0, _nodes.Count);
        }

        public override IBehaviourNode<T> Clone()
        {
            var other = new RandomSelectNode<T>();

            foreach (var node in _nodes)
            {
                other.AddChildNode(((ICloneable<IBehaviourNode<T>>) node).Clone());
            }

            return other;
        }
    }
}
