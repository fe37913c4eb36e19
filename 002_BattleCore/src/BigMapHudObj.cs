/*
 * Holds the state of one big-map HUD: its anchor transform, component, offset, id and type name.
 * OnCreate overwrites every field, so a pooled holder can be reused, and visible does nothing when
 * there is no component.
 */
using FairyGUI;
using UnityEngine;

public class BigMapHudObj
{    
    public Transform m_Parent;
    public BaseHud m_GCom;
    public Vector3 m_offset;
    public int m_hudId;
    public string m_hudTypeName;
    public bool m_isUsing = false;

    public void OnCreate(Transform targetTran, BaseHud gComp, Vector3 offset, int guid, string hudName)
    {
        m_Parent = targetTran;
        m_GCom = gComp;
        m_offset = offset;
        m_hudId = guid;
        m_hudTypeName = hudName;
        m_isUsing = true;
    }

    public void visible(bool vis)
    {
        if (m_GCom != null)
        {
            m_GCom.visible = vis;
        }
    }
}
