namespace MelviRex.Tools
{
    /// <summary>
    /// One row of the step list of the job being edited.
    /// </summary>
    public class StepListItem
    {
        public int Index { get; set; }

        public string Name { get; set; }

        public StepType Type { get; set; }
    }
}
