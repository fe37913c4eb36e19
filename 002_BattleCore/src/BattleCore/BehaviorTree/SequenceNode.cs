/*
 * Runs children in constructor order and returns Failure at the first child that fails. Any other
 * result continues, so Success comes back once all children have run without failing, or at once
 * when there are none.
 */
using BattleCore.BehaviorTree;

namespace BattleCore.BehaviorTree
{
    public class SequenceNode<T> : BNode<T>
    {
        public SequenceNode(params BNode<T>[] nodes)
        {
            for (int i = 0; i < nodes.Length; i++)
            {
                this.childList.Add(nodes[i]);
                nodes[i].parent = this;
            }
        }

        public override ActionResult Execute(T data)
        {
            for (int i = 0; i < childList.Count; i++)
            {
                BNode<T> node = this.childList[i];
                ActionResult result = node.Execute(data);
                if (result == ActionResult.Failure)
                {
                    return ActionResult.Failure;
                }
            }

            return ActionResult.Success;
        }
    }
}
