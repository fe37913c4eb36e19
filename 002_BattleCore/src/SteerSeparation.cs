using UnityEngine;

public class SteerSeparation : SteerBase {
    /// <summary>
    /// 当过近时， 给力的倍数
    /// </summary>
    public float m_fDisFactor = 1;

    /// <summary>
    /// 舒转距离 当距离近于该距离时 开始逃离
    /// </summary>
    public float m_fComfortDis = 1;

    /// <summary>
    /// 远离方向是否锁定y轴方向
    /// </summary>
    public bool m_bLockY = true;

    public override string CName
    {
        get
        {
            return SteerName.NameSteerSeparation;
        }
    }

    public override Vector3 CalculateForce()
    {
        Vector3 force = Vector3.zero;
        Vector3 dis;
        float disLength;
        var neighs = m_pVehicle.Neighbors;  // 表示 存在一个组聚类 这个聚类里面有相斥的行为 那么 我这个类 就等于 存在一个膜
        if (neighs != null)
        {
            for (int i = 0; i < neighs.Count; i++)
            {
                dis = m_pVehicle.Postion - neighs[i].transform.position; // 本身 - 其他           
                if (m_bLockY) // 不会弹起来
                {
                    dis.y = 0;
                }
                // Clamps the length to at least 0.0001 so that overlapping units do not divide by
                // zero.
                disLength = Mathf.Clamp(dis.magnitude, 0.0001f, dis.magnitude);   // 计算距离的长度 如果为 0 则表示连到一起了 
                // Each neighbour pushes with a strength of 1 over its distance. For example, 0.5
                // units gives 2 and 2 units gives 0.5.
                force += dis.normalized / disLength;  // 往我远离的方向 给一个作用力 /dislength 表示近的大 远的小               
                if (disLength < m_fComfortDis)
                {
                    // This multiplies the whole sum so far, including neighbours already counted,
                    // not just this neighbour's push.
                    force *= m_fDisFactor;
                }
            }
        }      
        return force;
    }

    // Update is called once per frame
    void Update()
    {
    }
}
