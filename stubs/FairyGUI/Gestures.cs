// Stand-in for FairyGUI.LongPressGesture: holds its settings and events; no touch input reaches the UI here, so it never fires.
namespace FairyGUI
{
    public class LongPressGesture
    {
        public float trigger = 1.5f;
        public float interval = 1;
        public EventListener onAction { get; private set; }
        public EventListener onEnd { get; private set; }

        public LongPressGesture(GObject host)
        {
            onAction = new EventListener(this, "onLongPressAction");
            onEnd = new EventListener(this, "onLongPressEnd");
        }
    }
}
