// Stand-in for FairyGUI.UIPanel: a behaviour holding a UI tree in the scene (an empty root component the game adds to).
using UnityEngine;

namespace FairyGUI
{
    public class UIPanel : MonoBehaviour
    {
        GComponent _ui;

        /// <summary>The panel's root component, made empty on first use (no scene gives it a package component here).</summary>
        public GComponent ui { get { return _ui ?? (_ui = new GComponent { _panel = this }); } }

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
