/*
 * Defines behaviour tree contracts over a context type T: nodes that take a context, are entered,
 * updated each tick to an EBehaviourState and left; composites holding child nodes; condition
 * cases that evaluate to a bool and can nest; and a host that accepts added behaviours.
 */
using System;

namespace ME.AI.BT.Generic
{
    public interface IBehaviourNode<T> : IDisposable, ICloneable<IBehaviourNode<T>>
    {
        void SetupContext(T context);
        void Release();

        bool Enter();
        void Leave();
        EBehaviourState Update(float deltaTime);
        void OnMessageReceived(string type, object value);
    }

    public interface ICompositeNode<T> : IBehaviourNode<T>
    {
        int childCount { get; }
        void AddChildNode(IBehaviourNode<T> node);
        bool RemoveChildNode(IBehaviourNode<T> node);
    }

    public interface IConditionCase<T>
    {
        void SetupContext(T context);
        void Release();

        /// <summary>
        /// Dispose and Clone are declared directly rather than by inheriting IDisposable and
        /// ICloneable, so a condition case can't be passed where those interfaces are expected.
        /// </summary>
        void Dispose();
        IConditionCase<T> Clone();
        bool Evaluate();
    }

    public interface ICompositeConditionCase<T> : IConditionCase<T>
    {
        int childCaseCount { get; }
        IConditionCase<T> GetChildCase(int index);
        ICompositeConditionCase<T> AddConditionCase(IConditionCase<T> condition);
    }

    public interface IDynamicBehaviourHost<T>
    {
        void AddDynamicBehaviour(IBehaviourNode<T> behaviour);
        void StopRootBehaviour();
    }
}
