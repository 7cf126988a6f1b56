/*
 * Tests the sequence, select and parallel behaviour-tree nodes by driving them with scripted
 * leaves. Each leaf writes its enter and leave calls into one shared log, so a test can check both
 * the states that Update returns and the order in which children were entered and left. Every test
 * calls Enter on the node before any Update. The expected states follow from how many Running
 * updates each leaf was given.
 */
using System.Collections.Generic;
using ME.AI.BT;
using ME.AI.BT.Generic;
using Xunit;

namespace Game.Tests
{
    public class BehaviourTreeTests
    {
        // A leaf that runs for `runs` updates, then returns `end`; it records entering and leaving.
        private class Step : ActionNode<object>
        {
            private readonly int _runs;
            private readonly EBehaviourState _end;
            private readonly bool _canEnter;
            /// <summary>
            /// Updates seen since the last Enter; Enter resets it, so a leaf that is entered again
            /// runs its full count once more.
            /// </summary>
            private int _count;
            public readonly List<string> log;
            public readonly string name;

            public Step(string name, List<string> log, int runs = 0, EBehaviourState end = EBehaviourState.Finished, bool canEnter = true)
            {
                this.name = name;
                this.log = log;
                _runs = runs;
                _end = end;
                _canEnter = canEnter;
            }

            /// <summary>
            /// A leaf built with canEnter false logs nothing and returns false, which the nodes
            /// under test treat as a refusal to run.
            /// </summary>
            public override bool Enter()
            {
                _count = 0;
                if (_canEnter) log.Add("enter " + name);
                return _canEnter;
            }

            /// <summary>
            /// Logs every call, so a missing "leave" entry shows that the node never called Leave,
            /// as for a child that refused Enter.
            /// </summary>
            public override void Leave()
            {
                log.Add("leave " + name);
            }

            public override EBehaviourState Update(float deltaTime)
            {
                // The count is compared before it is incremented. With _runs 0 the first update
                // already returns _end; with _runs 2 the updates give Running, Running, then _end.
                return _count++ < _runs ? EBehaviourState.Running : _end;
            }

            /// <summary>
            /// The copy shares the same log and settings and starts with a zero count.
            /// </summary>
            public override IBehaviourNode<object> Clone()
            {
                return new Step(name, log, _runs, _end, _canEnter);
            }
        }

        /// <summary>
        /// A select node whose pick is set directly through index, so a test chooses the child;
        /// Clone returns this same instance, not a copy.
        /// </summary>
        private class FixedSelect : SelectNode<object>
        {
            public int index;
            public override int Select() { return index; }
            public override IBehaviourNode<object> Clone() { return this; }
        }

        [Fact]
        public void SequenceRunsChildrenInOrderAndSkipsThoseThatRefuse()
        {
            var log = new List<string>();
            var seq = new SequenceNode<object>();
            seq.AddChildNode(new Step("a", log));
            seq.AddChildNode(new Step("b", log, canEnter: false));
            seq.AddChildNode(new Step("c", log, runs: 1));

            // Leaf a finishes on its first update and b refuses entry and is skipped. That leaves
            // c, with one Running update, to decide the next two updates, so b never appears in
            // the log.
            Assert.True(seq.Enter());
            Assert.Equal(EBehaviourState.Running, seq.Update(0f)); // a ends, c entered
            Assert.Equal(EBehaviourState.Running, seq.Update(0f)); // c runs
            Assert.Equal(EBehaviourState.Finished, seq.Update(0f)); // c ends, pass done
            Assert.Equal(new[] {"enter a", "leave a", "enter c", "leave c"}, log);
        }

        [Fact]
        public void SequenceRepeatsAndBreakEndsEveryRepeat()
        {
            var log = new List<string>();
            // With 3 repeats, the single child a finishes on every update, so the first two
            // updates return Running and the third returns Finished.
            var seq = new SequenceNode<object>(3);
            seq.AddChildNode(new Step("a", log));
            Assert.True(seq.Enter());
            Assert.Equal(EBehaviourState.Running, seq.Update(0f));
            Assert.Equal(EBehaviourState.Running, seq.Update(0f));
            Assert.Equal(EBehaviourState.Finished, seq.Update(0f));

            // With a repeat count of -1, the test expects Break from x to end the sequence as
            // Finished at once, before y is ever entered.
            var broken = new SequenceNode<object>(-1);
            broken.AddChildNode(new Step("x", log, end: EBehaviourState.Break));
            broken.AddChildNode(new Step("y", log));
            Assert.True(broken.Enter());
            Assert.Equal(EBehaviourState.Finished, broken.Update(0f));
            Assert.DoesNotContain("enter y", log);
        }

        [Fact]
        public void SelectEntersOnlyThePickedChildAndEndsOnBreakOrSkip()
        {
            var log = new List<string>();
            // Index 1 picks b, which runs once and then returns Skip; the test expects Skip to end
            // the select as Finished, with a never entered.
            var sel = new FixedSelect {index = 1};
            sel.AddChildNode(new Step("a", log));
            sel.AddChildNode(new Step("b", log, runs: 1, end: EBehaviourState.Skip));

            Assert.True(sel.Enter());
            Assert.Equal(EBehaviourState.Running, sel.Update(0f));
            Assert.Equal(EBehaviourState.Finished, sel.Update(0f));
            Assert.Equal(new[] {"enter b"}, log);

            // Index 2 is past the two children, so Enter is expected to fail.
            sel.index = 2;
            Assert.False(sel.Enter());
        }

        [Fact]
        public void ParallelAllWaitsForEveryChildAndSingleForTheFirst()
        {
            var log = new List<string>();
            // In All mode a finishes on the first update but b needs one Running update, so the
            // node stays Running until b ends on the second.
            var all = new ParallelNode<object>(ParallelMode.All);
            all.AddChildNode(new Step("a", log));
            all.AddChildNode(new Step("b", log, runs: 1));
            Assert.True(all.Enter());
            Assert.Equal(EBehaviourState.Running, all.Update(0f));
            Assert.Equal(EBehaviourState.Finished, all.Update(0f));

            // In Single mode d finishes on the first update, which ends the node while c still has
            // runs left; the test expects d to have been left.
            var single = new ParallelNode<object>(ParallelMode.Single);
            single.AddChildNode(new Step("c", log, runs: 5));
            single.AddChildNode(new Step("d", log));
            Assert.True(single.Enter());
            Assert.Equal(EBehaviourState.Finished, single.Update(0f));
            Assert.Contains("leave d", log);

            // A parallel node whose only child refuses Enter is expected to refuse as well.
            var none = new ParallelNode<object>(ParallelMode.All);
            none.AddChildNode(new Step("e", log, canEnter: false));
            Assert.False(none.Enter());
        }
    }
}
