/*
 * Each LateUpdate, places this object at the target's position plus offset, skipping when no
 * target is set.
 */
using UnityEngine;

public class AEFollowTarget : MonoBehaviour
{
    public Transform target;
    public Vector3 offset =  new Vector3(0, 0, 10);

    void LateUpdate()
    {
        if (target == null)
            return;

        transform.position = target.position + offset;
    }
}
