// Stand-in for FairyGUI.TypingEffect: shows a text field's text one character per Print call.
namespace FairyGUI
{
    public class TypingEffect
    {
        readonly GTextField _textField;
        int _printed;
        bool _started;

        public TypingEffect(GTextField textField)
        {
            _textField = textField;
        }

        /// <summary>Starts over on the text field's current text, with nothing printed yet.</summary>
        public void Start()
        {
            _printed = 0;
            _started = true;
        }

        /// <summary>Prints the next character; returns false once the whole text is out (and the effect ends).</summary>
        public bool Print()
        {
            if (!_started)
                return false;
            string text = _textField.text ?? string.Empty;
            if (_printed < text.Length)
            {
                _printed++;
                return true;
            }
            Cancel();
            return false;
        }

        /// <summary>Ends the effect with the whole text shown.</summary>
        public void Cancel()
        {
            _started = false;
        }
    }
}
