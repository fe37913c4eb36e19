/*
 * Keeps a name-keyed registry of KitLitePath components and serves their sampled point arrays
 * whole, reversed, cut between two nodes, or as a chained linear tween. The main constructor loads
 * a path prefab, registers every enabled KitLitePath on it and parents the root under the given
 * object; Dispose destroys that root. Lookups lowercase the requested name while AddPath stores
 * names as given, so only paths whose names are already lower case can be found.
 */
using UnityEngine;
using System.Collections.Generic;

namespace SynoVex
{
    public class KitLitePathManager
    {

        private GameObject KitLitePathRoot = null;
        private Dictionary<string, KitLitePath> m_paths = new Dictionary<string, KitLitePath>();

        public KitLitePathManager(GameObject obj)
        {
            // KitLitePathRoot is read right after this call, so the load callback has to have
            // assigned it by the time ReadSimpleResSync returns.
            ResFunc.ReadSimpleResSync<GameObject>(null, ResExtType.Prefab, "Prefabs/Character/2DAnimation/path", null, 
                (item, reqID) =>
                {
                    ResFunc.AddLifeRef(item, "Prefabs/Character/2DAnimation/path");
                    KitLitePathRoot = item;
                    KitLitePathRoot.name = "KitLitePathRoot";
                }, true);

            KitLitePath[] paths = KitLitePathRoot.GetComponents<KitLitePath>();
            foreach (KitLitePath _path in paths)
            {
                // Disabled path components on the prefab are not registered.
                if (_path.enabled)
                {
                    AddPath(_path.m_pathName, _path);
                }
            }
            KitLitePathRoot.transform.parent = obj.transform;
        }

        /// <summary>
        /// Leaves the registry empty and KitLitePathRoot null; paths can still be registered
        /// through AddPath.
        /// </summary>
        public KitLitePathManager(string test)
        {
        }

        public void Dispose()
        {
            GameObject.Destroy(KitLitePathRoot);
            KitLitePathRoot = null;
        }

        public void AddPath(string name, KitLitePath path)
        {
            // For a duplicate name the first path stays registered and later ones are ignored.
            if (!m_paths.ContainsKey(name))
            {
                m_paths.Add(name, path);
            }
        }

        public void RemovePath(string name)
        {
            m_paths.Remove(name);
        }

        public Vector3[] GetPath(string requestedName)
        {
            requestedName = requestedName.ToLower();

            if (m_paths.ContainsKey(requestedName))
            {
                return m_paths[requestedName].m_createNodes;
            }
            else
            {
                // A missing name logs a message and returns null, so callers that index the result
                // need the name to exist.
                Debug.Log("No path with that name (" + requestedName + ") exists! Are you sure you wrote it correctly?");
                return null;
            }
        }

        /// <summary>
        /// Node k of a path starts at sampled point k * linePointCount, so the slice runs from
        /// startIndex * 100 to endIndex * 100 inclusive. For example, nodes 1 to 3 give points 100
        /// to 300, which is 201 points. With isReversed the same slice comes back in reverse order,
        /// and equal indices give a one-point array.
        /// </summary>
        public Vector3[] SubPathByNode(string requestedName, int startIndex, int endIndex,bool isReversed)
        {
            Vector3[] _createNodes;
            Vector3[] _subCreateNodes;
            Vector3 startNode;
            Vector3 endNode;
            int findStartIndex = -1;
            int findEndIndex = -1;
            if (!isReversed)
            {
                requestedName = requestedName.ToLower();
                if (m_paths.ContainsKey(requestedName))
                {
                    _createNodes = m_paths[requestedName].m_createNodes;
                    if (endIndex > m_paths[requestedName].m_nodeCount)
                    {
                        Debug.LogError("End Node is out of the Index,please check the path or Animation");
                        return null;
                    }

                    startNode = m_paths[requestedName].m_nodes[startIndex];
                    endNode = m_paths[requestedName].m_nodes[endIndex];


                    // The scan finds the array indices equal to startIndex * linePointCount and
                    // endIndex * linePointCount, and the slice below needs both to lie inside
                    // _createNodes.
                    for(int i = 0;i< _createNodes.Length;i++)
                    {
                        if (i == startIndex * linePointCount) 
                        {
                            findStartIndex = i;
                        }
                        if (i == endIndex * linePointCount)
                        {
                            findEndIndex = i;
                        }
                    }

                    _subCreateNodes = new Vector3[findEndIndex - findStartIndex + 1];

                    for (int i = 0; i <= findEndIndex - findStartIndex; i++)
                    {
                        _subCreateNodes[i] = _createNodes[findStartIndex+i];
                    }

                    return _subCreateNodes;
                }
                else
                {
                    Debug.Log("No path with that name (" + requestedName + ") exists! Are you sure you wrote it correctly?");
                    return null;
                }
            }
            else
            {
                requestedName = requestedName.ToLower();
                if (m_paths.ContainsKey(requestedName))
                {
                    _createNodes = m_paths[requestedName].m_createNodes;
                    if (endIndex > m_paths[requestedName].m_nodeCount)
                    {
                        Debug.LogError("End Node is out of the Index,please check the path or Animation");
                        return null;
                    }

                    startNode = m_paths[requestedName].m_nodes[startIndex];
                    endNode = m_paths[requestedName].m_nodes[endIndex];


                    for (int i = 0; i < _createNodes.Length; i++)
                    {
                        if (i == startIndex * linePointCount)
                        {
                            findStartIndex = i;
                        }
                        if (i == endIndex * linePointCount)
                        {
                            findEndIndex = i;
                        }
                    }

                    _subCreateNodes = new Vector3[findEndIndex - findStartIndex + 1];

                    for (int i = 0; i <= findEndIndex - findStartIndex; i++)
                    {
                        // Copies from the slice's end backwards, so the first returned point is
                        // node endIndex.
                        _subCreateNodes[i] = _createNodes[findEndIndex - i];
                    }

                    return _subCreateNodes;
                }
                else
                {
                    Debug.Log("No path with that name (" + requestedName + ") exists! Are you sure you wrote it correctly?");
                    return null;
                }
            }
        }

        public Vector3 GetNode(string requestedName, int nodeIndex)
        {
            requestedName = requestedName.ToLower();

            if (m_paths.ContainsKey(requestedName))
			{
                // Failed lookups log an error and return Vector3.zero instead of throwing, so a
                // zero position can signal a failed lookup.
                if (nodeIndex < m_paths[requestedName].m_nodes.Count)
				{
                    return m_paths[requestedName].m_nodes[nodeIndex];
                }
                else
				{
                    Debug.LogError("node Index is out of Array! Are you sure you wrote it correctly?");
                    return Vector3.zero;
                }
            }
            else
            {
                Debug.LogError("No path with that name (" + requestedName + ") exists! Are you sure you wrote it correctly?");
                return Vector3.zero;
            }
        }


        public Vector3[] GetPathReversed(string requestedName)
        {
            requestedName = requestedName.ToLower();

            if (m_paths.ContainsKey(requestedName))
            {
                // Builds a new array in reverse order, leaving the registered array unchanged.
                Vector3[] _reverseMPath = new Vector3[m_paths[requestedName].m_createNodes.Length];
                for (int i = 0; i < m_paths[requestedName].m_createNodes.Length; i++)
                {
                    _reverseMPath[i] = m_paths[requestedName].m_createNodes[m_paths[requestedName].m_createNodes.Length - 1 - i];
                }

                return _reverseMPath;
            }
            else
            {
                Debug.Log("No path with that name (" + requestedName + ") exists! Are you sure you wrote it correctly?");
                return null;
            }
        }

		/// <summary>
		/// Snaps trans to the first point, then chains one linear GoKitLite position tween per
		/// segment, each lasting distance / speed; a 3-unit segment at speed 1.5 takes 2 seconds.
		/// The path needs at least two points.
		/// </summary>
		public void PathMove(Transform trans, string requestedName,float speed)
		{
			var _nodes = GetPath (requestedName);
			trans.position = _nodes [0];
			var dis = Vector3.Distance (_nodes[0],_nodes[1]);
			var time = dis / speed;
			var seq = GoKitLite.instance.positionTo (trans, time, _nodes [1], false).setEaseType(EaseType.Linear);
			for (int i = 2; i < _nodes.Length; i++)
			{	
				dis = Vector3.Distance(_nodes[i-1],_nodes[i]);
				time = dis / speed;
				seq = seq.next (GoKitLite.TweenType.Position,time, _nodes [i], false, true);
			}


		}

        /// <summary>
        /// Number of sampled points per node-to-node span; SubPathByNode uses it to turn node
        /// numbers into point indices.
        /// </summary>
        public static int linePointCount = 100;
    }
}
