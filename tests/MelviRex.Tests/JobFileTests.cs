/*
 * Drives the job manager of FormRcs through a FormHost and checks the .job files it writes into a
 * fresh temporary folder. Each step clicks ribbon items and buttons on the form's UI thread, then
 * reads the results back through the Job type. Helpers set up dialog answers before the clicks
 * that open those dialogs, and read the grid's rows and focus back. The cases are: setting the
 * folder, new, copy, move and delete, edit and rename, refused saves and cancel, and a byte-level
 * round trip of every step type.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Navigation;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using MelviRex.Tools;
using Xunit;

namespace MelviRex.Tests
{
    /// <summary>
    /// xUnit builds a new instance for every fact, so each fact gets its own folder and its own
    /// shown form.
    /// </summary>
    public sealed class JobFileTests : IDisposable
    {
        /// <summary>
        /// The "N" format gives 32 hex digits with no hyphens, so every instance works in a folder
        /// of its own under the temp path.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        /// <summary>
        /// As a field initializer this shows the form before the constructor body makes the
        /// Programs folder; that order is harmless because nothing touches the folder until
        /// OpenFolder.
        /// </summary>
        private readonly FormHost _host = new FormHost();

        /// <summary>
        /// Only Programs is made here, so Place can write jobs before the form sees the folder; the
        /// other folders must come from Set folder.
        /// </summary>
        public JobFileTests() => Directory.CreateDirectory(Path.Combine(_dir, "Programs"));

        public void Dispose()
        {
            // The form is closed on its UI thread before the recursive delete removes the folder
            // and everything the form wrote there.
            _host.Dispose();
            Directory.Delete(_dir, true);
        }

        /// <summary>
        /// A job named "NewJob001" lives at &lt;dir&gt;/Programs/NewJob001.job, so a rename shows
        /// up as one file gone and another made.
        /// </summary>
        private string JobPath(string name) => Path.Combine(_dir, "Programs", name + ".job");

        /// <summary>
        /// Reads a job file through Job's byte constructor; a missing file throws, so calling it
        /// also asserts that the file exists.
        /// </summary>
        private Job Read(string name) => new Job(File.ReadAllBytes(JobPath(name)));

        /// <summary>
        /// Writes a job header with the given number and name and zero for the other two header
        /// values, so listing and editing start from known bytes.
        /// </summary>
        private void Place(int no, string name) => File.WriteAllBytes(JobPath(name), new Job(no, 0, 0, name).Data.ToArray());

        /// <summary>
        /// File > Set folder on the test's folder, then Menu > Job manager.
        /// </summary>
        private void OpenFolder()
        {
            // The answer has to be queued first: AnswerFolder's timer fills the dialog once it
            // appears, while the click below blocks until that modal dialog closes.
            _host.AnswerFolder(_dir);
            _host.Ui(() => _host.Get<BarButtonItem>("rbbSetFolder").PerformClick());
            // Job manager comes second because the ribbon item is only enabled once a folder is
            // set, as the start and set-folder facts check.
            _host.Ui(() => _host.Get<BarButtonItem>("rbbJobMgr").PerformClick());
        }

        private void Click(string name) => _host.Ui(() => _host.Get<SimpleButton>(name).PerformClick());

        /// <summary>
        /// The focused row handle picks the job that Copy, Up, Down, Delete and Edit act on;
        /// handles here are 0-based grid positions.
        /// </summary>
        private void Focus(int row) => _host.Ui(() => _host.Get<GridView>("gvJobMgr").FocusedRowHandle = row);

        private int Focused => _host.Ui(() => _host.Get<GridView>("gvJobMgr").FocusedRowHandle);

        /// <summary>
        /// Projects the grid's JobListItem source to (number, name) pairs, so a fact can compare
        /// the whole listing with one tuple array.
        /// </summary>
        private List<(int, string)> Rows => _host.Ui(() =>
            ((IEnumerable<JobListItem>)_host.Get<GridControl>("gcJobMgr").DataSource).Select(x => (x.Index, x.Name)).ToList());

        private NavigationPage Page => _host.Ui(() => _host.Get<NavigationFrame>("navFrame").SelectedPage);

        /// <summary>
        /// A snapshot of every job file's name and bytes; comparing two snapshots shows whether an
        /// action wrote, renamed or deleted anything.
        /// </summary>
        private Dictionary<string, byte[]> Files() =>
            Directory.GetFiles(Path.Combine(_dir, "Programs")).ToDictionary(Path.GetFileName, File.ReadAllBytes);

        [Fact]
        public void SetFolderMakesFoldersSettingsAndListsJobs()
        {
            // The job is placed before the folder is set, so the listing can only come from
            // reading the file that is already there.
            Place(5, "Old");
            OpenFolder();

            foreach (var name in new[] { "Programs", "Sounds", "Images", "Logs" })
                Assert.True(Directory.Exists(Path.Combine(_dir, name)), name);
            // The settings file that gets created has the length of a default SetInfo's data.
            Assert.Equal(new SetInfo().Data.Count, new FileInfo(Path.Combine(_dir, "valberaSetting.bin")).Length);
            _host.Ui(() =>
            {
                Assert.True(_host.Get<BarButtonItem>("rbbJobMgr").Enabled);
                Assert.True(_host.Get<BarButtonItem>("rbbSetting").Enabled);
            });
            // The listing keeps the placed number 5 and does not renumber it to 1.
            Assert.Equal(new[] { (5, "Old") }, Rows);
        }

        [Fact]
        public void NewCopyMoveAndDeleteJobs()
        {
            OpenFolder();
            Click("btJobNew");
            // Each New adds NewJobNNN with the next number, so two clicks give NewJob001 as 1 and
            // NewJob002 as 2.
            Click("btJobNew");
            Assert.Equal(1, Read("NewJob001").Header.JobNo);
            Assert.Equal(2, Read("NewJob002").Header.JobNo);

            Focus(1);
            Click("btJobCopy");
            // The copy of focused row 1 (NewJob002) is named with the suffix _Copy001 and takes
            // the next free number, 3.
            Assert.Equal(3, Read("NewJob002_Copy001").Header.JobNo);
            Assert.Equal(new[] { (1, "NewJob001"), (2, "NewJob002"), (3, "NewJob002_Copy001") }, Rows);

            Focus(1);
            // Up on row 1 swaps numbers 1 and 2 in both files, and focus follows the moved row to
            // handle 0.
            Click("btJobUp");
            Assert.Equal((1, 2), (Read("NewJob002").Header.JobNo, Read("NewJob001").Header.JobNo));
            Assert.Equal((0, (1, "NewJob002")), (Focused, Rows[0]));
            // Down swaps the numbers back and moves focus to handle 1.
            Click("btJobDown");
            Assert.Equal((2, 1), (Read("NewJob002").Header.JobNo, Read("NewJob001").Header.JobNo));
            Assert.Equal((1, (2, "NewJob002")), (Focused, Rows[1]));

            Focus(2);
            // Delete asks for confirmation first; answering Cancel leaves the file in place.
            _host.Answer(DialogResult.Cancel);
            Click("btJobDelete");
            Assert.True(File.Exists(JobPath("NewJob002_Copy001")));
            _host.Answer(DialogResult.OK);
            // After OK the file is gone, and the remaining jobs keep numbers 1 and 2 without any
            // renumbering.
            Click("btJobDelete");
            Assert.False(File.Exists(JobPath("NewJob002_Copy001")));
            Assert.Equal(new[] { (1, "NewJob001"), (2, "NewJob002") }, Rows);
        }

        [Fact]
        public void EditRenamesAndRenumbersJob()
        {
            Place(1, "First");
            Place(2, "Second");
            OpenFolder();
            Focus(1);
            // Edit on row 1 loads Second's name and number into the editors and switches the frame
            // to the step manager page.
            Click("btJobEdit");
            _host.Ui(() =>
            {
                Assert.Equal("Second", _host.Get<TextEdit>("tbJobName").Text);
                Assert.Equal(2, _host.Get<SpinEdit>("spinJobIndex").Value);
            });
            Assert.Same(_host.Get<NavigationPage>("navPageStepMgr"), Page);

            _host.Ui(() =>
            {
                _host.Get<TextEdit>("tbJobName").Text = "Renamed";
                _host.Get<SpinEdit>("spinJobIndex").Value = 7;
            });
            // Save writes the job under its new name and number, removes the old file and returns
            // to the job manager.
            Click("btJobSave");
            Assert.False(File.Exists(JobPath("Second")));
            Assert.Equal(7, Read("Renamed").Header.JobNo);
            Assert.Equal("Renamed", Read("Renamed").Header.Name);
            // The listing shows the new number 7 straight away, with no gap filling.
            Assert.Equal(new[] { (1, "First"), (7, "Renamed") }, Rows);
            Assert.Same(_host.Get<NavigationPage>("navPageJobMgr"), Page);
        }

        [Fact]
        public void SaveRefusesBadNameOrNumberAndCancelKeepsFiles()
        {
            Place(1, "First");
            Place(2, "Second");
            OpenFolder();
            var before = Files();
            Focus(0);
            Click("btJobEdit");

            // The three refused cases are a blank name, another job's name and another job's
            // number; each must turn the matching label red, leave every file alone and stay on
            // the step manager.
            foreach (var (name, no, label) in new[] { ("  ", 1, "lbJobName"), ("Second", 1, "lbJobName"), ("Other", 2, "lbJobIndex") })
            {
                _host.Ui(() =>
                {
                    _host.Get<TextEdit>("tbJobName").Text = name;
                    _host.Get<SpinEdit>("spinJobIndex").Value = no;
                });
                Click("btJobSave");
                Assert.Equal(Color.Red, _host.Ui(() => _host.Get<LabelControl>(label).ForeColor));
                Assert.Equal(before, Files());
                Assert.Same(_host.Get<NavigationPage>("navPageStepMgr"), Page);
            }

            // A name no file can take fails the save: it is shown, and the job and its file stay.
            _host.Ui(() =>
            {
                _host.Get<TextEdit>("tbJobName").Text = "A/B";
                _host.Get<SpinEdit>("spinJobIndex").Value = 1;
            });
            // The failed write brings up a message box, and answering it lets the click return.
            _host.Answer(DialogResult.OK);
            Click("btJobSave");
            Assert.Equal(before, Files());
            // The job held in memory keeps its old name and number after the failed save.
            Assert.Equal(("First", 1), _host.Ui(() => (_host.Get<Job>("JobInfo").Header.Name, _host.Get<Job>("JobInfo").Header.JobNo)));
            Assert.Same(_host.Get<NavigationPage>("navPageStepMgr"), Page);

            // Cancel asks first; answering Cancel keeps the editor open, and answering OK leaves
            // without writing anything.
            _host.Answer(DialogResult.Cancel);
            Click("btJobCancel");
            Assert.Same(_host.Get<NavigationPage>("navPageStepMgr"), Page);
            _host.Answer(DialogResult.OK);
            Click("btJobCancel");
            Assert.Equal(before, Files());
            Assert.Same(_host.Get<NavigationPage>("navPageJobMgr"), Page);
        }

        [Fact]
        public void StepsOfEveryTypeSurviveReadAndSave()
        {
            // The second argument is 5, one per entry of steps below.
            var job = new Job(4, 5, 0, "AllSteps"); // a header that counts the steps still to come
            var fastening = new Job.StepFastening { ScrewCount = 2, ImageName = "part.jpg" };
            // Every list value depends on i, so swapping or merging the two positions would change
            // the bytes.
            for (var i = 0; i < 2; i++)
                fastening.PosList.Add(new Job.Pos
                {
                    Value = new List<short> { (short)(i - 5), (short)(i + 10), 300, 4 },
                    AreaTol = new List<ushort> { 11, 12, 13, (ushort)(14 + i) },
                    OkTol = new List<ushort> { 21, 22, (ushort)(23 + i), 24 },
                    Time = new List<ushort> { 100, (ushort)(900 + i), 500 },
                    Preset = new List<ushort> { 3, (ushort)(4 + i) },
                    SubDrv = i == 1, PickUp = new List<bool> { i == 0, true }, State = true,
                    X = (ushort)(120 + i), Y = (ushort)(340 + i),
                });
            // One step of each of the five types, each given a header name and a body with
            // non-default values.
            var steps = new (Job.StepHeader, Job.StepBody)[]
            {
                (new Job.StepHeader(StepType.Fastening, "Fasten"), fastening),
                (new Job.StepHeader(StepType.Input, "In"), new Job.StepInput { Value = 5, Type = InputType.StatusLow }),
                (new Job.StepHeader(StepType.Output, "Out"), new Job.StepOutput { Type = Enumerable.Repeat(OutputType.Pulse, 12).ToList(), Time = 250 }),
                (new Job.StepHeader(StepType.Delay, "Wait"), new Job.StepDelay { Type = DelayType.Barcode, Barcode = "ABC123", Start = 2, End = 7 }),
                (new Job.StepHeader(StepType.Message, "Say"), new Job.StepMessage { StateTextMsg = true, TextMsg = new List<string> { "a", "b", "c" }, ImgMsg = "img" }),
            };
            // The header's screw count is left at 0, for the save to recount.
            var bytes = new List<byte>(job.Header.Data);
            // Builds the file layout by hand: job header, then each step's header and body, with a
            // fastening body followed by its positions' data.
            foreach (var (header, body) in steps)
            {
                bytes.AddRange(header.Data);
                bytes.AddRange(body.Data);
                if (body is Job.StepFastening f) bytes.AddRange(f.PosList.SelectMany(x => x.Data));
            }

            // Compares the step count, each step's type and name, each body's bytes and,
            // separately, the fastening positions.
            void Check(Job read)
            {
                Assert.Equal(steps.Length, read.Header.StepCount);
                Assert.Equal(steps.Select(x => (x.Item1.Type, x.Item1.Name)), read.Body.Headers.Select(x => (x.Type, x.Name)));
                Assert.Equal(steps.Select(x => x.Item2.Data), read.Body.Bodies.Select(x => x.Data));
                Assert.Equal(fastening.PosList.Select(x => x.Data), ((Job.StepFastening)read.Body.Bodies[0]).PosList.Select(x => x.Data));
            }

            // Checking the hand-built bytes first shows that Job reads this layout before the form
            // ever touches it.
            Check(new Job(bytes));
            File.WriteAllBytes(JobPath("AllSteps"), bytes.ToArray());
            OpenFolder();
            Focus(0);
            Click("btJobEdit");
            // Edit and then Save with no changes, so anything that differs afterwards comes from
            // the form's own read and write.
            Click("btJobSave");
            var saved = Read("AllSteps");
            Check(saved);
            // The save recounts screws from the two positions, so the 0 that was written becomes
            // 2.
            Assert.Equal(2, saved.Header.ScrewCount);
        }
    }
}
