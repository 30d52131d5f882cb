using System;

namespace TalmeLix.Helpers
{
    /// <summary>
    /// What the platform's date picker shows, and where its answer goes.
    /// </summary>
    public class DatePromptConfig
    {
        public string Title { get; set; }
        public DateTime? SelectedDate { get; set; }
        public DateTime? MinimumDate { get; set; }
        public DateTime? MaximumDate { get; set; }
        public bool IsCancellable { get; set; }
        public string CancelText { get; set; }
        public string OkText { get; set; }
        public Action<DatePromptResult> OnAction { get; set; }
        public Dialogs.DateType DateType { get; set; }
    }
}
