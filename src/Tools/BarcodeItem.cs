namespace MelviRex.Tools
{
    /// <summary>
    /// One row of the barcode table; Job is shown one-based.
    /// </summary>
    public class BarcodeItem
    {
        public int No { get; set; }

        public string Barcode { get; set; }

        public int Job { get; set; }

        public int Start { get; set; }

        public int End { get; set; }
    }
}
