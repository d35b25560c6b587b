namespace MelviRex.Tools
{
    /// <summary>
    /// One event reported by the station, as the event monitor shows it.
    /// </summary>
    public class EventResult
    {
        /// <summary>
        /// What the station did; a value with no member shows as its number.
        /// </summary>
        public enum ActionType
        {
            None,
            Fastening,
            Loosening,
            Next,
            Back,
            Reset,
            JobReset,
            StepReset,
            JobChange
        }

        public int no { get; set; }

        public string date { get; set; }

        public int jobNo { get; set; }

        public int stepNo { get; set; }

        public StepType stepType { get; set; }

        public ActionType actionType { get; set; }

        public int actionResult { get; set; }

        public int error { get; set; }

        public int jobTotal { get; set; }

        public int jobCur { get; set; }

        public int stepTotal { get; set; }

        public int stepCur { get; set; }

        public int ch1 { get; set; }

        public int ch2 { get; set; }

        public int ch3 { get; set; }

        public int ch4 { get; set; }

        public string barcode { get; set; }
    }
}
