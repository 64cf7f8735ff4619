using System;

namespace UI.Input
{
    /// <summary>
    /// Wraps a handler delegate so a prompt can hand the entered value back; Type decides how the
    /// entered text is parsed before Update.
    /// </summary>
    public class TextPromptValue
    {
        public TextPromptValueType Type;
        public delegate bool ValueChanged(object value);
        public object value;
        public Delegate HandleValueChange;

        public TextPromptValue(Delegate aHandler)
        {
            HandleValueChange = aHandler;
        }

        public bool Update(object value)
        {
            // The handler is invoked with its own target, and its return value is cast to bool, so
            // it must return a bool.
            return (bool)HandleValueChange.DynamicInvoke(new object[] { value });
        }
    }
}
