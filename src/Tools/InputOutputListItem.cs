namespace MelviRex.Tools
{
    /// <summary>
    /// One input or output row: Assign is a bool for an input step and a combo item elsewhere.
    /// </summary>
    public class InputOutputListItem
    {
        public int No { get; set; }

        public string Function { get; set; }

        public object Assign { get; set; }
    }
}
