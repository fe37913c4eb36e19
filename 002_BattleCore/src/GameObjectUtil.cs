/*
 * Unity scene helpers on a singleton. They find and destroy children by tag or name, scale a panel
 * or the battle camera to fit the screen against the 1334 by 750 layout, and set sorting layer and
 * order on renderers. Each method works only on what it is passed and keeps no state.
 */
using UnityEngine;

public class GameObjectUtil : Singleton<GameObjectUtil>
{
    /// <summary>
    /// Checks direct children only, in sibling order, and returns the first match or null.
    /// </summary>
    public GameObject FindChildByTag(GameObject go, string tag)
    {
        int childCount = go.transform.childCount;
        for (int i = 0; i < childCount; i++)
        {
            if (go.transform.GetChild(i).tag == tag)
            {
                return go.transform.GetChild(i).gameObject;
            }
        }
        return null;
    }

    public void RemoveChildren(GameObject go, bool clearInactive = false)
    {
        int childCount = go.transform.childCount;
        // The count is read once. Destroy takes effect after the frame, so GetChild(i) still sees
        // every original child during the loop.
        for (int i = 0; i < childCount; i++)
        {
            GameObject child = go.transform.GetChild(i).gameObject;

            if (!clearInactive && !child.activeSelf)
            {
                continue;
            }
            
            GameObject.Destroy(child);
        }
    }

    // 深度遍历
    public GameObject FindObjectByName(GameObject parent, string name)
    {
        // Passing true includes inactive objects. The result also holds the parent's own
        // Transform, so the parent can match itself, and the first match in hierarchy order wins.
        Component[] trs = parent.GetComponentsInChildren(typeof(Transform), true);
        if (trs == null)
        {
            return null;
        }
        foreach (Transform tr in trs)
        {
            if (tr.name == name)
            {
                return tr.gameObject;
            }
        }
        return null;
    }

    // 清空子节点
    public void RemoveChildByName(GameObject go, string childName)
    {
        if (go == null)
        {
            return;
        }
        // Transform.Find accepts a slash-separated path, and only the first matching child is
        // destroyed.
        Transform child = go.transform.Find(childName);
        if (child != null)
        {
            GameObject.Destroy(child.gameObject);
        }
    }

    // 等比设计分辨率适配，这里适用于高度优先的界面，宽度容易超出屏幕
    // 屏幕大小是定的 设计分辨率大小是定的
    // 调整panel的scale等比缩小panel
    public float ZoomToDesignResolution(GameObject panel)
    {
        float scale = 1;
        float designScreenRatio = 1334f / 750;

        float ratio = (float)Screen.width / (float)Screen.height;
        // The panel is only ever shrunk. On a 4:3 screen the scale is 1.333 / 1.779 ≈ 0.75, while
        // wider screens keep scale 1 and the panel is left untouched.
        if (ratio < designScreenRatio)
        {
            scale = ratio / designScreenRatio;
            panel.transform.localScale = Vector3.one * scale;
        }
        return scale;
    }

    // 缩放Camera的FOV，战斗
    public float ZoomBattleCamera(Camera camera)
    {
        float designScreenRatio = 750f / 1334;
        float ratio = (float)Screen.height / (float)Screen.width;

        // Taller-than-design screens widen the FOV. On a 4:3 landscape screen, 0.75 / 0.562 ≈ 1.33
        // times the base, and the result is truncated to a whole number.
        float fov = GameDefine.BattleCameraFov * ratio / designScreenRatio;
        fov = (int)fov;
        camera.fieldOfView = fov;

        return fov;
    }

    // 改变gameobj子孙节点上的sortinglayername/order
    public void ChangeSortOrders(GameObject obj, string sortLayerName, int sortOrder)
    {
        if (obj == null)
        {
            return;
        }
        Component[] spriterenders = obj.GetComponentsInChildren(typeof(SpriteRenderer), true);
        if (spriterenders != null)
        {
            foreach (var compt in spriterenders)
            {
                SpriteRenderer sprite = (SpriteRenderer)compt;
                // An empty layer name or a negative order leaves that property unchanged, so
                // either can be set alone.
                if (!string.IsNullOrEmpty(sortLayerName))
                {
                    sprite.sortingLayerName = sortLayerName;
                }
                if (sortOrder >= 0)
                {
                    sprite.sortingOrder = sortOrder;
                }
            }
        }

        // Mesh renderers get the same treatment as sprite renderers, including inactive
        // descendants.
        Component[] meshRenders = obj.GetComponentsInChildren(typeof(MeshRenderer), true);
        if (meshRenders != null)
        {
            foreach (var compt in meshRenders)
            {
                var mesh = (MeshRenderer)compt;
                if (!string.IsNullOrEmpty(sortLayerName))
                {
                    mesh.sortingLayerName = sortLayerName;
                }
                if (sortOrder >= 0)
                {
                    mesh.sortingOrder = sortOrder;
                }
            }
        }
    }

    // 改变gameobj(包括子节点的第一个节点)自身renderer上的sortinglayername/order
    public void ChangeSortOrder(GameObject obj, string sortLayerName, int sortOrder = -1)
    {
        if (obj == null)
        {
            return;
        }

        // Only components on obj itself are touched, never its children.
        SpriteRenderer spriterender = obj.GetComponent<SpriteRenderer>();
        if (spriterender != null)
        {
            if (!string.IsNullOrEmpty(sortLayerName))
            {
                spriterender.sortingLayerName = sortLayerName;
            }
            if (sortOrder >= 0)
            {
                spriterender.sortingOrder = sortOrder;
            }

            // The sprite renderer is switched on even when neither property changes.
            spriterender.enabled = true;
        }

        // GetComponent<Renderer> can return the same SpriteRenderer handled above, which only sets
        // the same values again.
        Renderer render = obj.GetComponent<Renderer>();
        if (render != null)
        {

            if (!string.IsNullOrEmpty(sortLayerName))
            {
                render.sortingLayerName = sortLayerName;
            }
            if (sortOrder >= 0)
            {
                render.sortingOrder = sortOrder;
            }
        }
    }
}
