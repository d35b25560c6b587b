/*
 * Drives the setting pages of FormRcs through a FormHost and checks valberaSetting.bin in a fresh
 * temporary folder against a SetInfo built by the fact itself. Put and Value set and read a
 * control by its runtime type, while Rows and Item reach grid data sources and combo items; all
 * four have to be called inside Ui. The facts cover an edit on every page checked byte for byte
 * and again on reopening, Prev/Next and category navigation, repeated saves of unchanged barcode
 * jobs, and a malformed field that is refused and then dropped by Cancel.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Navigation;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using MelviRex.Tools;
using Xunit;

namespace MelviRex.Tests
{
    public sealed class SettingTests : IDisposable
    {
        /// <summary>
        /// The sub-pages in the order Next walks them; the navigation fact uses these indices, for
        /// example 5 for the first Network page and 7 for Other.
        /// </summary>
        private static readonly string[] Pages =
            { "navSetPageOper12", "navSetPageOper345", "navSetPageEnc12", "navSetPageInput", "navSetPageOutput", "navSetPageNet1", "navSetPageNet2", "navSetPageOther" };

        private readonly string _dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        private readonly FormHost _host = new FormHost();

        /// <summary>
        /// Only the root folder is made; valberaSetting.bin and the subfolders come from Set
        /// folder.
        /// </summary>
        public SettingTests() => Directory.CreateDirectory(_dir);

        public void Dispose()
        {
            _host.Dispose();
            Directory.Delete(_dir, true);
        }

        private string FilePath => Path.Combine(_dir, "valberaSetting.bin");

        /// <summary>
        /// Parses the whole settings file through SetInfo's byte constructor.
        /// </summary>
        private SetInfo Read() => new SetInfo(File.ReadAllBytes(FilePath));

        private void Ribbon(string name) => _host.Ui(() => _host.Get<BarButtonItem>(name).PerformClick());

        private void Click(string name) => _host.Ui(() => _host.Get<SimpleButton>(name).PerformClick());

        private void OpenFolder()
        {
            _host.AnswerFolder(_dir);
            // Unlike in the job facts, Job manager is not opened here, so the main frame keeps
            // whatever page Set folder leaves.
            Ribbon("rbbSetFolder");
        }

        /// <summary>
        /// The name of the setting sub-page on show; Main below gives the main frame's page.
        /// </summary>
        private string Shown => _host.Ui(() => _host.Get<NavigationFrame>("navSetFrame").SelectedPage.Name);

        private string Main => _host.Ui(() => _host.Get<NavigationFrame>("navFrame").SelectedPage.Name);

        private bool Editing => _host.Get<bool>("EditState");

        // The next four run on the UI thread.
        private List<T> Rows<T>(string grid) => (List<T>)_host.Get<GridControl>(grid).DataSource;

        /// <summary>
        /// Returns the combo's item object itself, so grid cells can be given it and later compared
        /// by reference.
        /// </summary>
        private object Item(string combo, int i) => _host.Get<RepositoryItemComboBox>(combo).Items[i];

        /// <summary>
        /// The value must suit the control: an int for radio, combo and track bar, a bool for a
        /// check box, a string for a text box, and any number for a spin; a member of another type
        /// is skipped without error.
        /// </summary>
        private void Put(string name, object value)
        {
            switch (_host.Member(name))
            {
                case SpinEdit x: x.Value = Convert.ToDecimal(value); break;
                case CheckEdit x: x.Checked = (bool)value; break;
                case RadioGroup x: x.SelectedIndex = (int)value; break;
                case ComboBoxEdit x: x.SelectedIndex = (int)value; break;
                case TrackBarControl x: x.Value = (int)value; break;
                case TextBox x: x.Text = (string)value; break;
            }
        }

        /// <summary>
        /// The reverse of Put: a spin reads back as int, so ("setOper14", 4321) compares equal to
        /// what was put, and any other control gives null.
        /// </summary>
        private object Value(string name) => _host.Member(name) switch
        {
            SpinEdit x => (int)x.Value,
            CheckEdit x => x.Checked,
            RadioGroup x => x.SelectedIndex,
            ComboBoxEdit x => x.SelectedIndex,
            TrackBarControl x => x.Value,
            TextBox x => x.Text,
            _ => null,
        };

        [Fact]
        public void SaveWritesEveryPageAndSettingShowsItAgain()
        {
            OpenFolder();
            // The file as Set folder first wrote it; the saved file must equal this with exactly
            // the edits below applied.
            var want = Read();
            Ribbon("rbbSetting");
            Assert.Equal(("navPageSetting", "navSetPageOper12", true), (Main, Shown, Editing));
            // Job manager while editing raises a message box; after it is answered OK the main
            // frame still shows the setting page.
            _host.Answer(DialogResult.OK);
            Ribbon("rbbJobMgr");
            Assert.Equal("navPageSetting", Main);

            // One page's edits each, made once Next has brought the page up.
            var edits = new[]
            {
                new (string, object)[] { ("setOper1", 2), ("setOper3", true), ("setOper6", 7) },
                new (string, object)[] { ("setOper14", 4321) },
                Enumerable.Range(0, 8).Select(i => ($"setEnc{17 + i}", (object)(11 + i))).Append(("setEnc25", "1-2-3-4")).ToArray(),
                new (string, object)[0],
                new (string, object)[0],
                new (string, object)[] { ("setNet3", 2), ("setNet8", "10.0.0.5"), ("setNet9", "255.255.0.0"), ("setNet10", "10.0.0.1"), ("setNet11", 5020) },
                new (string, object)[0],
                new (string, object)[] { ("setOther2", 77), ("setOther3", "beep.wav"), ("setOther6", 2), ("setOther7", "secret") },
            };
            (string, int, int, int) bar0 = ("ABC", 3, 1, 4), bar9 = ("XYZ9", 10, 2, 6);
            // Next is clicked before every page after the first, so each page's edits are made
            // while that page is up.
            for (var p = 0; p < Pages.Length; p++)
            {
                if (p > 0) Click("btSetNext");
                Assert.Equal(Pages[p], Shown);
                _host.Ui(() =>
                {
                    foreach (var (name, value) in edits[p]) Put(name, value);
                    // The grid cell takes the combo's own item; the saved InputType for row 3 is
                    // then 3, its index.
                    if (p == 3) Rows<InputOutputListItem>("gcSetInput")[3].Assign = Item("repSetInputFunc", 3);
                    if (p == 4) Rows<InputOutputListItem>("gcSetOutput")[5].Assign = Item("repSetOutputFunc", 7);
                    // Only page 6 holds the barcode grid.
                    if (p != 6) return;
                    var rows = Rows<BarcodeItem>("gcBarcode");
                    (rows[0].Barcode, rows[0].Job, rows[0].Start, rows[0].End) = bar0;
                    (rows[9].Barcode, rows[9].Job, rows[9].Start, rows[9].End) = bar9;
                });
            }

            Click("btSetSave");
            // Save returns to the job manager and ends editing.
            Assert.Equal(("navPageJobMgr", false), (Main, Editing));

            (want.ToolType, want.CountingStepMode, want.DefaultJobNo, want.MaxFastenTimeLimit) = (2, true, 7, 4321);
            // setEnc17..24 sit in rows (pick-up, channel) with value 1 then value 2.
            want.PickUpValue = new[,,] { { { 11, 15 }, { 12, 16 } }, { { 13, 17 }, { 14, 18 } } };
            // setEnc25's "1-2-3-4" is split on dashes into the four zero-point values.
            want.ZeroPointValue = new[] { 1, 2, 3, 4 };
            // Input row 3 set to combo item 3 and output row 5 set to item 7 are stored as those
            // item indices.
            want.InputType = want.InputType.Select((x, i) => i == 3 ? 3 : x).ToArray();
            want.OutputType = want.OutputType.Select((x, i) => i == 5 ? 7 : x).ToArray();
            // setNet3 at radio index 2 lands in the first serial mode, and the second keeps its
            // file value.
            want.SerialMode = new[] { 2, want.SerialMode[1] };
            // The three dotted strings from setNet8..10 are stored as rows of four numbers.
            want.NetInfo = new[,] { { 10, 0, 0, 5 }, { 255, 255, 0, 0 }, { 10, 0, 0, 1 } };
            want.Port = 5020;
            // The four barcode arrays are taken, edited at rows 0 and 9 and assigned back through
            // their properties; the grid's jobs 3 and 10 are stored one lower, as 2 and 9.
            var (codes, nos, starts, ends) = (want.Barcode, want.BarNo, want.BarStart, want.BarEnd);
            (codes[0], nos[0], starts[0], ends[0]) = ("ABC", 2, 1, 4);
            (codes[9], nos[9], starts[9], ends[9]) = ("XYZ9", 9, 2, 6);
            (want.Barcode, want.BarNo, want.BarStart, want.BarEnd) = (codes, nos, starts, ends);
            (want.Volume, want.SoundName, want.Language, want.Password) = (77, new[] { "beep.wav", want.SoundName[1], want.SoundName[2] }, 2, "secret");
            var saved = Read();
            // This makes the shown-minus-one rule explicit before the whole-file comparison.
            Assert.Equal((2, 9), (saved.BarNo[0], saved.BarNo[9]));
            Assert.Equal(want.Data, saved.Data);

            Ribbon("rbbSetting");
            // Reopening starts again at the first page with editing on.
            Assert.Equal(("navPageSetting", "navSetPageOper12", true), (Main, Shown, Editing));
            _host.Ui(() =>
            {
                // Every value put on any page reads back the same; the name is kept in the tuple
                // so a failure names the field.
                foreach (var (name, value) in edits.SelectMany(x => x))
                    Assert.Equal((name, value), (name, Value(name)));
                Assert.Same(Item("repSetInputFunc", 3), Rows<InputOutputListItem>("gcSetInput")[3].Assign);
                Assert.Same(Item("repSetOutputFunc", 7), Rows<InputOutputListItem>("gcSetOutput")[5].Assign);
                var rows = Rows<BarcodeItem>("gcBarcode");
                Assert.Equal(bar0, (rows[0].Barcode, rows[0].Job, rows[0].Start, rows[0].End));
                Assert.Equal(bar9, (rows[9].Barcode, rows[9].Job, rows[9].Start, rows[9].End));
            });
        }

        [Fact]
        public void PrevNextWalkThePagesAndCategoriesJump()
        {
            OpenFolder();
            Ribbon("rbbSetting");
            // Next walks forward through all pages and then Prev walks back from the last one.
            foreach (var (button, order) in new[] { ("btSetNext", Pages), ("btSetPrev", Enumerable.Reverse(Pages).ToArray()) })
            {
                Assert.Equal(order[0], Shown);
                // Appending the last page once more adds one extra click, so the button must stay
                // put at the end instead of wrapping around.
                foreach (var page in order.Skip(1).Append(order.Last()))
                {
                    Click(button);
                    Assert.Equal(page, Shown);
                }
            }

            // Each category's first page, then Prev and Next on from Network's.
            var steps = new[] { ("btSetOther", 7), ("btSetOutput", 4), ("btSetEncoder", 2), ("btSetInput", 3), ("btSetOperation", 0), ("btSetNetwork", 5),
                ("btSetPrev", 4), ("btSetNext", 5), ("btSetNext", 6), ("btSetNext", 7) };
            // Each category button jumps to its category's first page; from Network's page 5, Prev
            // gives Output's page 4 and Next then runs on through 5, 6 and 7.
            foreach (var (button, page) in steps)
            {
                Click(button);
                Assert.Equal(Pages[page], Shown);
            }

            // Opening again starts over at the first page.
            Click("btSetCancel");
            // After Cancel, opening the settings again shows page 0 and not the Other page it left
            // on.
            Ribbon("rbbSetting");
            Assert.Equal(Pages[0], Shown);
            Click("btSetNext");
            Assert.Equal(Pages[1], Shown);
        }

        [Fact]
        public void SavingUnchangedSettingsKeepsBarcodeJobs()
        {
            var placed = new SetInfo();
            // The BarNo array is taken, set at rows 0, 1 and 511, and assigned back, so the file
            // starts with known jobs.
            var nos = placed.BarNo;
            (nos[0], nos[1], nos[511]) = (4, 0, 99);
            placed.BarNo = nos;
            File.WriteAllBytes(FilePath, placed.Data.ToArray());
            OpenFolder();

            // A second pass saves again from the first save's output, so any drift in the stored
            // numbers would build up and show.
            for (var i = 0; i < 2; i++)
            {
                Ribbon("rbbSetting");
                // The grid shows stored job 4 as 5, one more than stored.
                Assert.Equal(5, _host.Ui(() => Rows<BarcodeItem>("gcBarcode")[0].Job));
                Click("btSetSave");
                var saved = Read();
                // The stored numbers 0 and 99 also survive, and the whole file stays
                // byte-identical to what was placed.
                Assert.Equal((4, 0, 99), (saved.BarNo[0], saved.BarNo[1], saved.BarNo[511]));
                Assert.Equal(placed.Data, saved.Data);
            }
        }

        [Fact]
        public void MalformedFieldWritesNothingAndCancelDropsEdits()
        {
            OpenFolder();
            var before = File.ReadAllBytes(FilePath);
            Ribbon("rbbSetting");
            _host.Ui(() => Put("setOper6", 9));
            Click("btSetOther");
            // "a-b" is not four dash-separated numbers, so Save must write nothing and stay on the
            // Other page with editing still on.
            _host.Ui(() => Put("setOther1", "a-b"));
            Click("btSetSave");
            Assert.Equal(before, File.ReadAllBytes(FilePath));
            Assert.Equal(("navPageSetting", "navSetPageOther", true), (Main, Shown, Editing));

            // The field is made valid before Cancel, so the file stays unchanged because Cancel
            // drops the edits and not because the field is bad.
            _host.Ui(() => Put("setOther1", "1-2-3-4"));
            Click("btSetCancel");
            Assert.Equal(before, File.ReadAllBytes(FilePath));
            Assert.Equal(("navPageJobMgr", false), (Main, Editing));

            Ribbon("rbbSetting");
            // On reopening, setOper6 shows 1 and setOther1 "0-0-0-0", the values from the file, so
            // the earlier edits are gone.
            Assert.Equal((1, "0-0-0-0"), _host.Ui(() => ((int)Value("setOper6"), (string)Value("setOther1"))));
        }
    }
}
