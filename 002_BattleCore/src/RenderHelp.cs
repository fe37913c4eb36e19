/*
 * Each LateUpdate forces the object's world rotation back to the rotation passed to Init.
 */
using UnityEngine;

/// <summary>
/// 渲染辅助，用于3.5二维渲染
/// </summary>
public class RenderHelp : MonoBehaviour
{

    Quaternion m_qInit;

    public void Init (Quaternion initQ )
    {
        m_qInit = initQ;
    }

    private void LateUpdate()
    {
        transform.rotation = m_qInit;
    }
}
