/*
 * Drives the step editors of FormRcs on a single job, NewJob001, in a fresh temporary Programs
 * folder. EditJob reaches the step manager by setting the folder, opening the job manager and
 * editing either a placed job or a newly made one. Fill puts values into controls by type, Shown
 * prints what those controls show, and Values prints the expected values in the same way, so Shows
 * compares one string. V, PosPage and PosData give each fastening position its own numbers, both
 * as page input and as the bytes a saved position must hold. The facts check that step edits stay
 * in JobInfo until Job save, that every editor round-trips, and cover position images, position
 * buttons, copies, cancels, input bits and output types.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using MelviRex.Tools;
using Xunit;
using Page = System.ValueTuple<string, object>[];

namespace MelviRex.Tests
{
    public sealed class StepTests : IDisposable
    {
        // A position's number fields on the fastening page, in the order V numbers them.
        private static readonly string[] PosSpins = new[] { "tbSavedCh", "tbZoneCh", "tbOkCh" }
            .SelectMany(x => Enumerable.Range(1, 4).Select(i => x + i))
            .Concat(new[] { "tbFastenMin", "tbFastenTime", "tbFastenMax", "tbTighteJob", "tbRetightJob", "spinPosX", "spinPosY" }).ToArray();

        private readonly string _dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        private readonly FormHost _host = new FormHost();

        public StepTests() => Directory.CreateDirectory(Path.Combine(_dir, "Programs"));

        public void Dispose()
        {
            _host.Dispose();
            Directory.Delete(_dir, true);
        }

        /// <summary>
        /// New on an empty folder names its first job NewJob001, so every fact, placed or new,
        /// reads this one file.
        /// </summary>
        private string JobFile => Path.Combine(_dir, "Programs", "NewJob001.job");
        private Job Read() => new Job(File.ReadAllBytes(JobFile));
        /// <summary>
        /// The form's in-memory job, which step edits change before Job save writes it.
        /// </summary>
        private Job JobInfo => _host.Get<Job>("JobInfo");
        private T C<T>(string name) => _host.Get<T>(name);
        private T Ui<T>(Func<T> func) => _host.Ui(func);
        private void Set(string name, object value) => Fill((name, value));

        private void Click(params string[] names)
        {
            // Each click is a separate UI call made in order, so one call can walk through several
            // editors.
            foreach (var name in names) _host.Ui(() => C<SimpleButton>(name).PerformClick());
        }

        // Puts each value into the control of that name, as a user would.
        private void Fill(params (string, object)[] page) => _host.Ui(() =>
        {
            // The value must suit the control: a number for a spin, a bool for a check box, an int
            // index for radio and combo, and a string for a text box; a member of any other type
            // is skipped.
            foreach (var (name, value) in page)
                switch (_host.Member(name))
                {
                    case SpinEdit x: x.Value = Convert.ToDecimal(value); break;
                    case CheckBox x: x.Checked = (bool)value; break;
                    case RadioGroup x: x.SelectedIndex = (int)value; break;
                    case ComboBox x: x.SelectedIndex = (int)value; break;
                    case TextBox x: x.Text = (string)value; break;
                }
        });

        // What the controls show, printed as Values prints what Fill was given.
        private string Shown(Page page) => Ui(() => string.Join("|", page.Select(f => _host.Member(f.Item1) switch
        {
            SpinEdit x => $"{(int)x.Value}",
            CheckBox x => $"{x.Checked}",
            RadioGroup x => $"{x.SelectedIndex}",
            ComboBox x => $"{x.SelectedIndex}",
            Control x => x.Text,
            _ => null,
        })));

        /// <summary>
        /// Matches Shown's formatting: a spin prints its int and a check box prints True/False, so
        /// ("a", 5), ("b", true) gives "5|True".
        /// </summary>
        private static string Values(Page page) => string.Join("|", page.Select(x => x.Item2));

        private void Shows(Page page) => Assert.Equal(Values(page), Shown(page));

        // Set folder, Job manager, then Edit on the job placed as NewJob001, or on a new one.
        private void EditJob(IEnumerable<byte> data = null)
        {
            // The job is written before the folder is set, so the job manager lists it as row 0.
            if (data != null) File.WriteAllBytes(JobFile, data.ToArray());
            _host.AnswerFolder(_dir);
            _host.Ui(() => C<BarButtonItem>("rbbSetFolder").PerformClick());
            _host.Ui(() => C<BarButtonItem>("rbbJobMgr").PerformClick());
            // With no data, New makes NewJob001 with number 1 and no steps.
            if (data == null) Click("btJobNew");
            EditAgain();
        }

        private void EditAgain()
        {
            // Row 0 is the only job, so Edit always opens NewJob001.
            Ui(() => C<GridView>("gvJobMgr").FocusedRowHandle = 0);
            Click("btJobEdit");
        }

        private void OnStep(string button, int row)
        {
            Ui(() => C<GridView>("gvStepMgr").FocusedRowHandle = row);
            Click(button);
        }

        // The step list's rows as "No Name Type".
        private string Rows => Ui(() => string.Join(", ",
            ((List<StepListItem>)C<GridControl>("gcStepMgr").DataSource).Select(x => $"{x.Index} {x.Name} {x.Type}")));

        /// <summary>
        /// Adds each body's runtime class name, so a body of the wrong type shows even when the
        /// header matches.
        /// </summary>
        private static string Steps(Job job) =>
            string.Join(", ", job.Body.Headers.Select((x, i) => $"{x.Name} {x.Type} {job.Body.Bodies[i].GetType().Name}"));

        private List<InputOutputListItem> IoRows(string grid) => Ui(() => (List<InputOutputListItem>)C<GridControl>(grid).DataSource);

        // Position index, total and channel 1 value as shown.
        private (int, int, int) Pos => Ui(() =>
            ((int)C<SpinEdit>("spinPosIndex").Value, (int)C<SpinEdit>("spinPosTotal").Value, (int)C<SpinEdit>("tbSavedCh1").Value));

        private static short[] Ch1s(Job job, int step) => ((Job.StepFastening)job.Body.Bodies[step]).PosList.Select(x => x.Value[0]).ToArray();

        // Field i of position p: all differ and channel 1 is negative.
        private static int V(int p, int i) => i == 0 ? -100 * (p + 1) : 100 * (p + 1) + i;

        /// <summary>
        /// Values of position p come from V, for example p=0 gives -100, 101, 102..., and p=1 gives
        /// -200, 201...; pick-up 1, image placement and driver 0 go to p=0, while pick-up 2 and
        /// driver 1 go to p=1.
        /// </summary>
        private static Page PosPage(int p) => PosSpins.Select((x, i) => (x, (object)V(p, i))).Concat(new (string, object)[]
            { ("cbPickUp1", p == 0), ("cbPickUp2", p == 1), ("cbIsPosImg", p == 0), ("rgFastenDriver", p) }).ToArray();

        /// <summary>
        /// The bytes a saved position p should hold: the driver choice becomes SubDrv and image
        /// placement becomes State, and Time takes fields 12, 14, 13, that is tbFastenMin,
        /// tbFastenMax and tbFastenTime.
        /// </summary>
        private static List<byte> PosData(int p)
        {
            List<ushort> U(params int[] i) => i.Select(x => (ushort)V(p, x)).ToList();
            return new Job.Pos
            {
                Value = new List<short> { (short)V(p, 0), (short)V(p, 1), (short)V(p, 2), (short)V(p, 3) },
                AreaTol = U(4, 5, 6, 7), OkTol = U(8, 9, 10, 11), Time = U(12, 14, 13), // min, max, fastening
                Preset = U(15, 16), X = (ushort)V(p, 17), Y = (ushort)V(p, 18),
                PickUp = new List<bool> { p == 0, p == 1 }, State = p == 0, SubDrv = p == 1,
            }.Data;
        }

        [Fact]
        public void StepListEditsStayInMemoryUntilJobSave()
        {
            EditJob();
            // The file as New wrote it; nothing below may change it until Job save.
            var before = File.ReadAllBytes(JobFile);
            Click("btNewInput");
            Set("tbStepNameInput", "In");
            Click("btStepSaveInput");
            Assert.Equal("1 In Input", Rows);
            Click("btNewDelay");
            Fill(("tbStepNameDelay", "Wait"), ("spinDelayTime", 777));
            Click("btStepSaveDelay");

            // Copy of row 0 appends the copy at the end as step 3 and leaves the middle step in
            // place.
            OnStep("btStepCopy", 0);
            Assert.Equal("1 In Input, 2 Wait Delay, 3 In Input", Rows);
            // Down on row 1 moves In below Wait, changes JobInfo in the same way, and moves focus
            // with it to row 2.
            OnStep("btStepDown", 1);
            Assert.Equal("1 In Input, 2 In Input, 3 Wait Delay", Rows);
            Assert.Equal("In Input StepInput, In Input StepInput, Wait Delay StepDelay", Steps(JobInfo));
            Assert.Equal(2, Ui(() => C<GridView>("gvStepMgr").FocusedRowHandle));
            Click("btStepUp");
            Assert.Equal("1 In Input, 2 Wait Delay, 3 In Input", Rows);
            Assert.Equal("In Input StepInput, Wait Delay StepDelay, In Input StepInput", Steps(JobInfo));
            // Delete removes the step from JobInfo, and the file still holds the bytes New wrote.
            OnStep("btStepDelete", 0);
            Assert.Equal("Wait Delay StepDelay, In Input StepInput", Steps(JobInfo));
            Assert.Equal(before, File.ReadAllBytes(JobFile));

            Click("btJobSave");
            // Job save writes the two remaining steps in their list order, with the delay's 777
            // intact.
            Assert.Equal("Wait Delay StepDelay, In Input StepInput", Steps(Read()));
            Assert.Equal(777, ((Job.StepDelay)Read().Body.Bodies[0]).Time);
            // The list's No column counts the steps left.
            Assert.Equal("1 Wait Delay, 2 In Input", Rows);
        }

        [Fact]
        public void EveryStepEditorSavesToFileAndShowsItAgain()
        {
            Page fastening = { ("tbStepNameFasten", "Screw"), ("toggleNonSeq", true) };
            Page input = { ("tbStepNameInput", "In"), ("gInputType", (int)InputType.StatusHigh) };
            Page output = { ("tbStepNameOutput", "Out"), ("spinOutputTime", 750) };
            Page delay = { ("tbStepNameDelay", "Wait"), ("cbDelayType", (int)DelayType.Barcode), ("spinDelayTime", 1234),
                ("tbDelayBarcode", "BC-77"), ("spinDelayStart", 3), ("spinDelayEnd", 9) };
            Page message = { ("tbStepNameMessage", "Say"), ("tbTextMsg1", "text1"), ("tbTextMsg2", "text2"), ("tbTextMsg3", "text3"),
                ("tbImgMsg", "pic"), ("cbIsTextMsg", true), ("cbIsImgMsg", true) };
            // An output combo item's index is its OutputType value, as the last fact shows, so
            // shownOut is items 2 and 3 followed by ten of item 0.
            var outTypes = C<RepositoryItemComboBox>("repOutAssign").Items;
            var shownOut = new[] { outTypes[2], outTypes[3] }.Concat(Enumerable.Repeat(outTypes[0], 10)).ToList();
            EditJob();
            Click("btNewFastening");
            // Position 0 goes in with the fastening page; Apply stores it and Next opens position
            // 2.
            Fill(fastening.Concat(PosPage(0)).ToArray());
            Click("btPosApply", "btPosNext");
            Fill(PosPage(1));
            // Apply stores position 1 before the step is saved and the Input editor opens.
            Click("btPosApply", "btStepSaveFasten", "btNewInput");
            Fill(input);
            // Rows 0 and 2 make the input value 1 + 4 = 5.
            IoRows("gcInput")[0].Assign = IoRows("gcInput")[2].Assign = true;
            Click("btStepSaveInput", "btNewOutput");
            Fill(output);
            (IoRows("gcOutput")[0].Assign, IoRows("gcOutput")[1].Assign) = (outTypes[2], outTypes[3]);
            Click("btStepSaveOutput", "btNewDelay");
            Fill(delay);
            Click("btStepSaveDelay", "btNewMessage");
            Fill(message);
            Click("btStepSaveMessage", "btJobSave");

            var job = Read();
            // Five steps, and the two applied positions give a screw count of 2.
            Assert.Equal((5, 2), (job.Header.StepCount, job.Header.ScrewCount));
            Assert.Equal(new[] { "Screw", "In", "Out", "Wait", "Say" }, job.Body.Headers.Select(x => x.Name));
            var (screws, inputs, outputs) = ((Job.StepFastening)job.Body.Bodies[0], (Job.StepInput)job.Body.Bodies[1], (Job.StepOutput)job.Body.Bodies[2]);
            var (wait, say) = ((Job.StepDelay)job.Body.Bodies[3], (Job.StepMessage)job.Body.Bodies[4]);
            Assert.Equal((true, 2), (screws.StateNonSeq, screws.ScrewCount));
            Assert.Equal(new[] { PosData(0), PosData(1) }, screws.PosList.Select(x => x.Data));
            Assert.Equal((5, InputType.StatusHigh, 750), (inputs.Value, inputs.Type, outputs.Time));
            // Items 2 and 3 are saved as Pulse and PulseContinuous, and the untouched rows as
            // None.
            Assert.Equal(new[] { OutputType.Pulse, OutputType.PulseContinuous }.Concat(Enumerable.Repeat(OutputType.None, 10)), outputs.Type);
            Assert.Equal((DelayType.Barcode, 1234, "BC-77", 3, 9), (wait.Type, wait.Time, wait.Barcode, wait.Start, wait.End));
            Assert.Equal(new[] { "text1", "text2", "text3" }, say.TextMsg);
            Assert.Equal(("pic", true, true), (say.ImgMsg, say.StateTextMsg, say.StateImageMsg));

            EditAgain();
            OnStep("btStepEdit", 0);
            // Reopening the fastening step shows position 1 of 2 with channel 1 at -100, along
            // with position 0's other fields.
            Assert.Equal((Values(fastening), (1, 2, -100), Values(PosPage(0))), (Shown(fastening), Pos, Shown(PosPage(0))));
            Click("btPosNext");
            Shows(PosPage(1));
            Click("btStepCancelFasten");
            // Each of the other editors shows its saved values, then gets a name change that
            // Cancel drops.
            foreach (var (row, page, type) in new[] { (1, input, "Input"), (2, output, "Output"), (3, delay, "Delay"), (4, message, "Message") })
            {
                OnStep("btStepEdit", row);
                Shows(page);
                Set(page[0].Item1, "Changed"); // a change that Cancel drops
                Click("btStepCancel" + type);
            }
            // The I/O grids still show the input bits 0 and 2 and the output items that were
            // saved.
            Assert.Equal(Enumerable.Range(0, 12).Select(i => (object)(i == 0 || i == 2)), IoRows("gcInput").Select(x => x.Assign));
            Assert.Equal(shownOut, IoRows("gcOutput").Select(x => x.Assign));
            Assert.Equal("1 Screw Fastening, 2 In Input, 3 Out Output, 4 Wait Delay, 5 Say Message", Rows);
            // After all the cancels, JobInfo's steps and body bytes still equal the saved file's.
            Assert.Equal(Steps(job), Steps(JobInfo));
            Assert.Equal(job.Body.Bodies.SelectMany(x => x.Data), JobInfo.Body.Bodies.SelectMany(x => x.Data));
        }

        [Fact]
        public void PositionImageKeepsImageCircleAndPlaces()
        {
            EditJob();
            // Set folder made the Images folder, where the form looks for pictures.
            var images = Path.Combine(_dir, "Images");
            foreach (var name in new[] { "part.jpg", "next.jpg" })
                using (var bmp = new Bitmap(64, 48))
                    bmp.Save(Path.Combine(images, name), ImageFormat.Jpeg);
            // A file with a .jpg name that cannot decode as an image.
            File.WriteAllText(Path.Combine(images, "bad.jpg"), "not an image");
            // Applying two positions gives the image form two screws to place.
            Click("btNewFastening", "btPosApply", "btPosNext", "btPosApply");
            Ui(() => ((Job.StepFastening)C<Job.StepBody>("StepData")).ImageName = "part.jpg");

            Exception error = null;
            (string, string, bool) opened = default;
            // Made on the UI thread, the timer ticks there while the modal image form runs; each
            // tick does nothing until a visible FormPosImage exists.
            var timer = Ui(() => new Timer { Interval = 200, Enabled = true });
            timer.Tick += (_, _) =>
            {
                if (Application.OpenForms.OfType<FormPosImage>().FirstOrDefault(x => x.Visible) is not { } form) return;
                timer.Stop();
                Control Find(string name) => form.Controls.Find(name, true)[0];
                // A throw inside Tick would be raised on the UI thread and not in the fact, so it
                // is stored and asserted afterwards; btClose is clicked either way so the modal
                // call returns.
                try
                {
                    opened = (form.FolderPath, form.FileName, ((PictureBox)Find("picImage")).Image != null);
                    form.FileName = "next.jpg"; // as its image button keeps a picked file
                    var list = (CheckedListBoxControl)Find("cbScrewList");
                    // The private mouse-up handler is invoked directly with a left click at (x, y)
                    // on the picture.
                    var mouseUp = typeof(FormPosImage).GetMethod("picImage_MouseUp", BindingFlags.Instance | BindingFlags.NonPublic);
                    // Each screw is checked and selected before the click, so the click places
                    // that screw.
                    foreach (var (i, x, y) in new[] { (0, 100, 200), (1, 300, 150) })
                    {
                        list.Items[i].CheckState = CheckState.Checked;
                        list.SelectedIndex = i;
                        mouseUp.Invoke(form, new object[] { Find("picImage"), new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });
                    }
                    form.FileName = "bad.jpg"; // a picked file that doesn't decode keeps the last picture
                    ((ComboBoxEdit)Find("cbCircleSize")).SelectedIndex = 2;
                    ((ComboBoxEdit)Find("cbCircleColor")).SelectedIndex = 3;
                }
                catch (Exception ex)
                {
                    error = ex;
                }
                ((SimpleButton)Find("btClose")).PerformClick();
            };
            // The click blocks until the image form closes.
            Click("btFastenImgSel");

            Assert.Null(error);
            // The form opened on the Images folder with part.jpg loaded.
            Assert.Equal((images, "part.jpg", true), opened);
            var step = (Job.StepFastening)C<Job.StepBody>("StepData");
            // The step takes the last picked name, even one that does not decode, along with the
            // circle size and colour indices.
            Assert.Equal(("bad.jpg", 2, 3), (step.ImageName, step.CircleSize, step.CircleColor));
            // Placed where clicked, the circle's centre.
            Assert.Equal(new[] { (true, 100, 200), (true, 300, 150) }, step.PosList.Select(x => (x.State, (int)x.X, (int)x.Y)));
            // Position 2 is on show with its placed point and image placement checked.
            Assert.Equal((2, 300m, 150m, true), Ui(() => ((int)C<SpinEdit>("spinPosIndex").Value, C<SpinEdit>("spinPosX").Value,
                C<SpinEdit>("spinPosY").Value, C<CheckEdit>("cbIsPosImg").Checked)));
        }

        [Fact]
        public void PositionButtonsFollowTheirRules()
        {
            EditJob();
            Click("btNewFastening");
            // A new fastening step shows position 1 of 0 with channel 1 at 0.
            Assert.Equal((1, 0, 0), Pos);
            Set("tbSavedCh1", 11);
            Click("btPosApply");
            Assert.Equal((1, 1, 11), Pos);
            // Next past the last stored position opens a blank one, here 2 of 1.
            Click("btPosNext");
            Assert.Equal((2, 1, 0), Pos);
            Set("tbSavedCh1", 22);
            Click("btPosApply");
            Assert.Equal((2, 2, 22), Pos);
            // Prev stops at position 1 and does not wrap.
            Click("btPosPrev", "btPosPrev");
            Assert.Equal((1, 2, 11), Pos);
            Click("btPosNext");
            Assert.Equal((2, 2, 22), Pos);
            // Next goes at most one past the last stored position: two clicks from 2 of 2 reach
            // only 3.
            Click("btPosNext", "btPosNext");
            Assert.Equal((3, 2, 0), Pos);
            Click("btPosPrev");
            Set("tbSavedCh1", 99);
            // Reset drops the unapplied 99 and shows the stored 22 again.
            Click("btPosReset");
            Assert.Equal((2, 2, 22), Pos);
            // Delete on 2 of 2 leaves a blank 2 of 1; a second Delete on that blank goes back to 1
            // of 1 showing 11.
            Click("btPosDelete");
            Assert.Equal((2, 1, 0), Pos);
            Click("btPosDelete");
            Assert.Equal((1, 1, 11), Pos);
            Click("btPosNext");
            Assert.Equal((2, 1, 0), Pos);
            // Only the applied position is saved, so the blank position 2 does not count as a
            // screw.
            Click("btStepSaveFasten");
            Assert.Equal(1, ((Job.StepFastening)JobInfo.Body.Bodies[0]).ScrewCount);
            Assert.Equal(new short[] { 11 }, Ch1s(JobInfo, 0));

            // Delete with no positions gives 0 of 0, and Next from there gives 1 of 0.
            Click("btNewFastening", "btPosDelete");
            Assert.Equal((0, 0), (Pos.Item1, Pos.Item2));
            Click("btPosNext");
            Assert.Equal((1, 0), (Pos.Item1, Pos.Item2));
            Click("btStepSaveFasten");
            Assert.Equal(0, ((Job.StepFastening)JobInfo.Body.Bodies[1]).ScrewCount);
        }

        [Fact]
        public void CopiesAndCancelledEditsLeaveStepsAlone()
        {
            EditJob();
            Click("btNewFastening");
            Fill(("tbStepNameFasten", "Orig"), ("tbSavedCh1", 1));
            Click("btPosApply", "btPosNext");
            Set("tbSavedCh1", 2);
            Click("btPosApply", "btStepSaveFasten");
            // The copy gets its own positions: editing it to 50 leaves the original's channel 1 at
            // 1.
            OnStep("btStepCopy", 0);
            OnStep("btStepEdit", 1);
            Fill(("tbStepNameFasten", "Copy"), ("tbSavedCh1", 50));
            Click("btPosApply", "btStepSaveFasten");
            OnStep("btStepEdit", 0);
            Set("tbSavedCh1", 77);
            // Cancel drops even an applied change, so the original keeps 1 and not 77.
            Click("btPosApply", "btStepCancelFasten");

            void Check(Job job)
            {
                Assert.Equal(new[] { "Orig", "Copy" }, job.Body.Headers.Select(x => x.Name));
                Assert.Equal(new short[] { 1, 2 }, Ch1s(job, 0));
                Assert.Equal(new short[] { 50, 2 }, Ch1s(job, 1));
            }

            // The same state must hold in memory and, after Job save, in the file.
            Check(JobInfo);
            Click("btJobSave");
            Check(Read());
        }

        [Fact]
        public void InputBitsAndOutputTypesReadBack()
        {
            // Output types 0, 1, 2, 3 repeated three times across the twelve rows.
            var types = Enumerable.Range(0, 12).Select(i => (OutputType)(i % 4)).ToList();
            // The step count is set by hand to match the two steps appended below.
            var job = new Job(1, 0, 0, "NewJob001") { Header = { StepCount = 2 } };
            EditJob(job.Header.Data
                .Concat(new Job.StepHeader(StepType.Input, "In").Data).Concat(new Job.StepInput { Value = 5 }.Data)
                .Concat(new Job.StepHeader(StepType.Output, "Out").Data).Concat(new Job.StepOutput { Type = types }.Data));

            OnStep("btStepEdit", 0);
            var inputs = IoRows("gcInput");
            // The stored value 5 shows as rows 0 and 2 ticked.
            Assert.Equal(Enumerable.Range(0, 12).Select(i => (object)(i == 0 || i == 2)), inputs.Select(x => x.Assign));
            (inputs[0].Assign, inputs[11].Assign) = (false, true);
            Click("btStepSaveInput");
            OnStep("btStepEdit", 1);
            var items = C<RepositoryItemComboBox>("repOutAssign").Items;
            // Row i shows the combo item whose index is that row's type value.
            Assert.Equal(types.Select(x => items[(int)x]), IoRows("gcOutput").Select(x => x.Assign));
            Click("btStepSaveOutput", "btJobSave");

            var saved = Read();
            // Clearing row 0 and ticking row 11 gives 4 | 2048 = 2052.
            Assert.Equal((1 << 2) | (1 << 11), ((Job.StepInput)saved.Body.Bodies[0]).Value);
            Assert.Equal(types, ((Job.StepOutput)saved.Body.Bodies[1]).Type);
        }
    }
}
