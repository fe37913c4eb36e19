/*
 * Empty base for FairyGUI HUD components; subclasses override SetData and Destroy.
 */
using UnityEngine;
using FairyGUI;
using Object = System.Object;

public class BaseHud : GComponent {
    public BaseHud() {
    }

    public virtual void SetData(Object serverData) {

    }

    public virtual void Destroy() {
        
    }
}
