using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace MelviRex.Tools
{
    /// <summary>
    /// The station's settings as one binary record: 16-bit little-endian words and 32-byte ASCII
    /// strings, in the order of the station's registers from BaseAddress on, so word i of Data is
    /// register BaseAddress + i. The settings file holds Data as it is.
    /// </summary>
    public class SetInfo
    {
        /// <summary>
        /// Register of word 0; the block stays clear of the monitor (3200-3351) and command
        /// (4000-4006) registers.
        /// </summary>
        public const int BaseAddress = 5000;

        public const int BarcodeCount = 512;

        // Word offsets of the blocks that follow the single settings.
        private const int SoundWord = 100;
        private const int PasswordWord = 149;
        private const int BarcodeWord = 165;
        private const int BarNoWord = BarcodeWord + BarcodeCount * 16;
        private const int BarStartWord = BarNoWord + BarcodeCount;
        private const int BarEndWord = BarStartWord + BarcodeCount;

        /// <summary>
        /// Words in the record.
        /// </summary>
        public const int WordCount = BarEndWord + BarcodeCount;

        /// <summary>
        /// Default settings.
        /// </summary>
        public SetInfo()
        {
            Data = new List<byte>(new byte[WordCount * 2]);
            DefaultJobNo = 1;
            MaxFastenTimeLimit = 5000;
            StartTriggerReleaseTime = 100;
            TempPosLossTime = 500;
            JudgingTime = 100;
            ReTightCount = 3;
            ChState = new[] { true, true, true, true };
            ChAreaZoneTolerance = new[] { 200, 200, 200, 200 };
            ChOkZoneTolerance = new[] { 50, 50, 50, 50 };
            SerialBaud = new[] { 4, 4 };
            EthernetStateMode = true;
            NetInfo = new[,] { { 192, 168, 1, 10 }, { 255, 255, 255, 0 }, { 192, 168, 1, 1 } };
            Port = 502;
            Volume = 50;
        }

        /// <summary>
        /// Settings read from the settings file.
        /// </summary>
        public SetInfo(byte[] data)
        {
            Data = new List<byte>(data);
        }

        public List<byte> Data { get; set; }

        /// <summary>
        /// Puts register words read from the station, the first at register addr, in their place.
        /// </summary>
        public void SetValues(int addr, int[] values)
        {
            for (var i = 0; i < values.Length; i++)
            {
                var word = addr - BaseAddress + i;
                if (word >= 0 && word < WordCount) SetWord(word, values[i]);
            }
        }

        #region Operation
        public int ToolType { get => Word(0); set => SetWord(0, value); }
        public bool CountingUpMode { get => Word(1) != 0; set => SetFlag(1, value); }
        public bool CountingStepMode { get => Word(2) != 0; set => SetFlag(2, value); }
        public bool TorqueBinaryMode { get => Word(3) != 0; set => SetFlag(3, value); }
        public bool JobSelBinaryMode { get => Word(4) != 0; set => SetFlag(4, value); }
        public int DefaultJobNo { get => Word(5); set => SetWord(5, value); }
        public bool SkipWithoutPassMode { get => Word(6) != 0; set => SetFlag(6, value); }
        public bool BackWithoutPassMode { get => Word(7) != 0; set => SetFlag(7, value); }
        public bool ResetWithoutPassMode { get => Word(8) != 0; set => SetFlag(8, value); }
        public bool JobSelWithoutPassMode { get => Word(9) != 0; set => SetFlag(9, value); }
        public bool JobResetDisplay { get => Word(10) != 0; set => SetFlag(10, value); }
        public int MinFastenTimeLimit { get => Word(11); set => SetWord(11, value); }
        public int MaxFastenTimeLimit { get => Word(12); set => SetWord(12, value); }
        public int StartTriggerReleaseTime { get => Word(13); set => SetWord(13, value); }
        public int TempPosLossTime { get => Word(14); set => SetWord(14, value); }
        public int JudgingTime { get => Word(15); set => SetWord(15, value); }
        public int ReTightCount { get => Word(16); set => SetWord(16, value); }
        public bool SkipNgTightMode { get => Word(17) != 0; set => SetFlag(17, value); }
        public bool FastenNgSignalIfSkipMode { get => Word(18) != 0; set => SetFlag(18, value); }
        public int AutoResetTime { get => Word(19); set => SetWord(19, value); }
        public bool JobRestartMode { get => Word(20) != 0; set => SetFlag(20, value); }
        public bool StoreLogsMode { get => Word(21) != 0; set => SetFlag(21, value); }
        public bool SkipFasteningStep { get => Word(22) != 0; set => SetFlag(22, value); }
        #endregion

        #region Encoder
        public bool[] ChState
        {
            get => Words(23, 4).Select(x => x != 0).ToArray();
            set => SetWords(23, value.Select(x => x ? 1 : 0).ToArray());
        }

        public int[] ChAreaZoneTolerance { get => Words(27, 4); set => SetWords(27, value); }
        public int[] ChOkZoneTolerance { get => Words(31, 4); set => SetWords(31, value); }

        /// <summary>
        /// [pick-up, channel], one word each from word 35.
        /// </summary>
        public bool[,] PickUpState
        {
            get
            {
                var result = new bool[2, 2];
                for (var i = 0; i < 4; i++) result[i / 2, i % 2] = Word(35 + i) != 0;
                return result;
            }
            set
            {
                for (var i = 0; i < 4; i++) SetFlag(35 + i, value[i / 2, i % 2]);
            }
        }

        /// <summary>
        /// [pick-up, channel, value], one word each from word 39.
        /// </summary>
        public int[,,] PickUpValue
        {
            get
            {
                var result = new int[2, 2, 2];
                for (var i = 0; i < 8; i++) result[i / 4, i / 2 % 2, i % 2] = Word(39 + i);
                return result;
            }
            set
            {
                for (var i = 0; i < 8; i++) SetWord(39 + i, value[i / 4, i / 2 % 2, i % 2]);
            }
        }

        public int[] ZeroPointValue { get => Words(47, 4); set => SetWords(47, value); }
        #endregion

        #region Input and output
        /// <summary>
        /// The function of each of the 12 inputs and outputs, as an index into its combo items.
        /// </summary>
        public int[] InputType { get => Words(51, 12); set => SetWords(51, value); }
        public int[] OutputType { get => Words(63, 12); set => SetWords(63, value); }
        #endregion

        #region Network
        public bool SerialStateMode { get => Word(75) != 0; set => SetFlag(75, value); }
        public bool ExternalTriggerMode { get => Word(76) != 0; set => SetFlag(76, value); }
        public int[] SerialMode { get => Words(77, 2); set => SetWords(77, value); }
        public int[] SerialBaud { get => Words(79, 2); set => SetWords(79, value); }
        public bool EthernetStateMode { get => Word(81) != 0; set => SetFlag(81, value); }

        /// <summary>
        /// [address, mask, gateway][four numbers], one word each from word 82.
        /// </summary>
        public int[,] NetInfo
        {
            get
            {
                var result = new int[3, 4];
                for (var i = 0; i < 12; i++) result[i / 4, i % 4] = Word(82 + i);
                return result;
            }
            set
            {
                for (var i = 0; i < 12; i++) SetWord(82 + i, value[i / 4, i % 4]);
            }
        }

        public int Port { get => Word(94); set => SetWord(94, value); }

        public List<string> Barcode
        {
            // UpdateSet reads the whole list once a row, so it is decoded again only after a write.
            get => new List<string>(_barcode ??= Enumerable.Range(0, BarcodeCount).Select(i => Text(BarcodeWord + i * 16)).ToList());
            set
            {
                for (var i = 0; i < BarcodeCount; i++) SetText(BarcodeWord + i * 16, value[i]);
            }
        }

        /// <summary>
        /// The job of each barcode, zero-based.
        /// </summary>
        public List<int> BarNo { get => Words(BarNoWord, BarcodeCount).ToList(); set => SetWords(BarNoWord, value); }
        public List<int> BarStart { get => Words(BarStartWord, BarcodeCount).ToList(); set => SetWords(BarStartWord, value); }
        public List<int> BarEnd { get => Words(BarEndWord, BarcodeCount).ToList(); set => SetWords(BarEndWord, value); }
        #endregion

        #region Other
        public int[] RestPos { get => Words(95, 4); set => SetWords(95, value); }
        public int Volume { get => Word(99); set => SetWord(99, value); }

        public string[] SoundName
        {
            get => Enumerable.Range(0, 3).Select(i => Text(SoundWord + i * 16)).ToArray();
            set
            {
                for (var i = 0; i < 3; i++) SetText(SoundWord + i * 16, value[i]);
            }
        }

        public int Language { get => Word(148); set => SetWord(148, value); }
        public string Password { get => Text(PasswordWord); set => SetText(PasswordWord, value); }
        #endregion

        private List<string> _barcode;

        private int Word(int word) => Data[word * 2 + 1] << 8 | Data[word * 2];

        private void SetWord(int word, int value)
        {
            _barcode = null;
            Data[word * 2 + 1] = (byte)((value >> 8) & 0xFF);
            Data[word * 2] = (byte)(value & 0xFF);
        }

        private void SetFlag(int word, bool value) => SetWord(word, value ? 1 : 0);

        private int[] Words(int word, int count)
        {
            var result = new int[count];
            for (var i = 0; i < count; i++) result[i] = Word(word + i);
            return result;
        }

        private void SetWords(int word, IReadOnlyList<int> values)
        {
            for (var i = 0; i < values.Count; i++) SetWord(word + i, values[i]);
        }

        /// <summary>
        /// A 32-byte ASCII field; zero bytes pad it and are dropped when read.
        /// </summary>
        private string Text(int word) => Encoding.ASCII.GetString(Data.GetRange(word * 2, 32).ToArray()).Replace("\0", "");

        private void SetText(int word, string value)
        {
            _barcode = null;
            var bytes = Encoding.ASCII.GetBytes(value ?? "");
            for (var i = 0; i < 32; i++) Data[word * 2 + i] = i < bytes.Length ? bytes[i] : (byte)0;
        }
    }
}
