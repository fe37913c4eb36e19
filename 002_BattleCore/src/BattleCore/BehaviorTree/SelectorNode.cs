/*
 * Runs children in constructor order and returns Success at the first child that succeeds. Any
 * other child result moves on to the next child, so with no children, or no success, the result is
 * Failure.
 */
using BattleCore.BehaviorTree;

namespace BattleCore.BehaviorTree
{
    public class SelectorNode<T> : BNode<T>
    {
        public SelectorNode(params BNode<T>[] nodes)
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
                if (result == ActionResult.Success)
                {
                    return ActionResult.Success;
                }
            }

            return ActionResult.Failure;
        }
    }
}
