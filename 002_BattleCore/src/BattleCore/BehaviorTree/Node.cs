/*
 * Provides the base behavior-tree node and a two-way branch node. The base node holds a parent
 * link and a child list that composite subclasses fill, and its default Execute returns Success
 * for any input. ConditionNode runs its left node when the predicate holds and its right node
 * otherwise. A missing branch node yields Failure rather than an error.
 */
using System;
using System.Collections.Generic;

namespace BattleCore.BehaviorTree
{
    public class BNode<T>
    {
        public BNode<T> parent = null;
        /// <summary>
        /// Only the composite constructors add to this list. ConditionNode keeps its branches in
        /// its own fields, so its list stays empty.
        /// </summary>
        protected List<BNode<T>> childList = new List<BNode<T>>();

        public BNode()
        {
        }

        /// <summary>
        /// 执行方法
        /// </summary>
        public virtual ActionResult Execute(T data)
        {
            return ActionResult.Success;
        }
    }

    /// <summary>
    /// 条件执行节点
    /// </summary>
    public class ConditionNode<T> : BNode<T>
    {
        readonly Func<T, bool> check;
        readonly BNode<T> leftNode;
        readonly BNode<T> rightNode;
        readonly string explain = null;

        public ConditionNode(Func<T, bool> check, BNode<T> leftNode = null, BNode<T> rightNode = null, string explain = null)
        {
            this.check = check;
            this.leftNode = leftNode;
            this.rightNode = rightNode;
            this.explain = explain;
        }

        public override ActionResult Execute(T data)
        {
            if (check(data))
            {
                if (null == leftNode)
                    return ActionResult.Failure;

                return leftNode.Execute(data);
            }
            else
            {
                if (null == rightNode)
                    return ActionResult.Failure;

                // The explain text is logged only when the check fails and a right node exists.
                if (null != explain)
                    Common.SingleInstance<Log.Logger>.Inst.Debug(explain);
                return rightNode.Execute(data);
            }
        }
    }
}
