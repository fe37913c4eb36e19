// Stand-in for FairyGUI.UIPanel: a behaviour holding a UI tree in the scene (built from packageName/componentName, or empty).
using UnityEngine;

namespace FairyGUI
{
    public class UIPanel : MonoBehaviour
    {
        GComponent _ui;

        public string packageName;
        public string componentName;

        /// <summary>Made on first use: the component named by packageName/componentName, or an empty component.</summary>
        public GComponent ui
        {
            get
            {
                if (_ui == null)
                {
                    if (!string.IsNullOrEmpty(packageName) && !string.IsNullOrEmpty(componentName))
                        _ui = UIPackage.CreateObject(packageName, componentName) as GComponent;
                    if (_ui == null)
                        _ui = new GComponent();
                }
                return _ui;
            }
        }

        public Container container { get { return ui.container; } }

        public void SetFairyBatch(bool fairyBatching, RenderMode renderMode)
        {
            container.fairyBatching = fairyBatching;
            container.renderMode = renderMode;
        }

        void OnDestroy()
        {
            if (_ui != null)
                _ui.Dispose();
            _ui = null;
        }
    }
}
