namespace MelviRex.Tools
{
    /// <summary>
    /// One row of the job list: Name is the name the job's file is stored under.
    /// </summary>
    public class JobListItem
    {
        public int Index { get; set; }

        public string Name { get; set; }

        public int StepCount { get; set; }

        public int ScrewCount { get; set; }
    }
}
