using System.Collections.Generic;
using UnityEngine;

namespace SynoVex
{
    /// <summary>
    /// Direction a path stage is walked: from its start node to its end node, or back.
    /// </summary>
    public enum MoveType
    {
        Normal,
        Reversed,
    }

    public enum AnimationLoopType
    {
        None,
        RestartFromBeginning,
        PingPong_StopAtBegin,
        PingPong_StopAtEnd,
    }

    public enum MoveState
    {
        Wait_Start,
        Moving,
        Stop,
    }

    /// <summary>
    /// A named path set on the path prefab: its nodes, and the points sampled along it,
    /// KitLitePathManager.linePointCount per segment between two nodes.
    /// </summary>
    public class KitLitePath : MonoBehaviour
    {
        public string m_pathName;
        public List<Vector3> m_nodes = new List<Vector3>();
        public int m_nodeCount;
        public Vector3[] m_createNodes;
    }
}
