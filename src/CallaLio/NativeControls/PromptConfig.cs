using System;

namespace CallaLio.NativeControls
{
    /// <summary>What a PromptView asks, its two answers and what to do with the answer.</summary>
    public class PromptConfig
    {
        public string Message { get; private set; }
        public string OkText { get; set; } = "OK";
        public string CancelText { get; set; } = "Cancel";
        /// <summary>Gets true for OK, false for Cancel.</summary>
        public Action<bool> OnAction { get; set; }

        public void SetMessage(string message) => Message = message;
    }
}
