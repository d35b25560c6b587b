/*
 * Event handlers for the form's ribbon and buttons: page navigation, commands sent through TcpMgr,
 * managing the job files under FolderPath and ProgramName, editing a job's steps and fastening
 * positions in memory, and the settings file and its transfer to the device. Jobs are kept as one
 * binary file per job, named after the job and ending in ".job"; the grid lists are rebuilt from
 * those files through InitJobList after every change on disk. A job opened with btJobEdit lives in
 * JobInfo, and every step and position handler works on it until btJobSave writes it back or
 * btJobCancel drops it. A step under edit is held apart in StepInfo and StepData, with NewStep,
 * StepEditIndex, PosEditIndex and TempPos recording where it goes and whether its last position is
 * still unapplied. EditState is set while a job or the settings are open and blocks the ribbon
 * until a Save or Cancel clears it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using MelviRex.Tools;

namespace MelviRex
{
    public partial class FormRcs : RibbonForm
    {
        /// <summary>
        /// Handles every ribbon item by its Name; items not listed in the switch do nothing.
        /// </summary>
        private void rbbItems_ItemClick(object sender, ItemClickEventArgs e)
        {
            // While a job or the settings are being edited, the ribbon refuses to switch pages, so
            // JobInfo or Setting cannot be left behind half edited.
            if (EditState)
            {
                MessageBox.Show("Please save or cancel first.", "Setting");
                return;
            }
            
            switch (e.Item.Name)
            {
                // Choosing a folder turns on the job and settings items, which need FolderPath to
                // build their paths.
                case "rbbSetFolder":
                {
                    using var fb = new FolderBrowserDialog();
                    if (fb.ShowDialog() == DialogResult.OK)
                    {
                        FolderPath = fb.SelectedPath;
                        rbbJobMgr.Enabled = true;
                        rbbSetting.Enabled = true;
                        CheckFolders();

                        // A missing settings file is created with SetInfo's default bytes, so
                        // rbbSetting later finds a file to read; an existing file is left
                        // untouched.
                        if (!File.Exists(Path.Combine(FolderPath, "valberaSetting.bin")))
                        {
                            using var f = new FileStream(Path.Combine(FolderPath, "valberaSetting.bin"), FileMode.Create);
                            using var bw = new BinaryWriter(f);
                            var data = new SetInfo();
                            bw.Write(data.Data.ToArray());
                        }

                        // The job grid is filled from the files in the newly chosen folder.
                        gcJobMgr.DataSource = InitJobList();
                        gcJobMgr.RefreshDataSource();
                    }

                    break;
                }

                // The three items below only switch the visible page and load nothing.
                case "rbbOperation":
                    navFrame.SelectedPage = navPageOperation;
                    break;

                case "rbbOperationEvent":
                    navFrame.SelectedPage = navPageEventMor;
                    break;

                case "rbbJobMgr":
                    navFrame.SelectedPage = navPageJobMgr;
                    break;

                // Settings are always read anew from the file, so edits dropped by btSetCancel do
                // not survive into the next visit.
                case "rbbSetting":
                    var fi = Path.Combine(FolderPath, "valberaSetting.bin");
                    if (!File.Exists(fi))
                    {
                        // With no file yet, a default SetInfo is both written to disk and used for
                        // editing.
                        using var f = new FileStream(fi, FileMode.Create);
                        using var bw = new BinaryWriter(f);
                        Setting = new SetInfo();
                        bw.Write(Setting.Data.ToArray());
                    }
                    else
                    {
                        using (var fe = new FileStream(fi, FileMode.Open))
                        {
                            using (var br = new BinaryReader(fe))
                            {
                                // The whole file is read in one call; its length is cast to int
                                // for ReadBytes.
                                Setting = new SetInfo(br.ReadBytes((int) fe.Length));
                            }
                        }
                    }

                    // Editing starts on the first settings page, category 0 and sub page 0, which
                    // btSetItems's table maps to navSetPageOper12, the page selected below.
                    EditState = true;
                    SetIndex = 0;
                    SetSubIndex = 0;
                    UpdateSet();
                    navFrame.SelectedPage = navPageSetting;
                    navSetFrame.SelectedPage = navSetPageOper12;
                    break;
            }
        }

        /// <summary>
        /// Each command button sends its own fixed number through TcpMgr.SetValue with the value 1;
        /// only btJobChange sends a different value, the job number from spinJobNo.
        /// </summary>
        private void btOperAction_Click(object sender, EventArgs e)
        {
            if (sender is not SimpleButton bt)
                return;

            switch (bt.Name)
            {
                case "btJobReset":
                    TcpMgr.SetValue(4001, 1);
                    break;

                case "btStepReset":
                    TcpMgr.SetValue(4002, 1);
                    break;

                case "btBack":
                    TcpMgr.SetValue(4004, 1);
                    break;

                case "btReset":
                    TcpMgr.SetValue(4000, 1);
                    break;

                case "btNext":
                    TcpMgr.SetValue(4003, 1);
                    break;
                
                case "btJobChange":
                    // The spin editor's decimal value is truncated to an int before it is sent.
                    TcpMgr.SetValue(4006, (int) spinJobNo.Value);
                    break;
            }
        }

        /// <summary>
        /// New, Copy, Edit and Delete for job files; each acts on the file named after the job in
        /// the focused grid row and refreshes the grid from disk afterwards.
        /// </summary>
        private void btJobItems_Click(object sender, EventArgs e)
        {
            if (sender is not SimpleButton bt)
                return;

            switch (bt.Name)
            {
                case "btJobNew":
                    // GetEmptyJobNo and GetEmptyJobName give the number and name for the job, and
                    // the name also becomes the file name.
                    var jobInfo = new Job(GetEmptyJobNo(), 0, 0, GetEmptyJobName());
                    var path1 = Path.Combine(FolderPath, ProgramName, jobInfo.Header.Name) + ".job";
                    try
                    {
                        using (var f = new FileStream(path1, FileMode.Create, FileAccess.Write))
                        {
                            using (var bw = new BinaryWriter(f))
                            {
                                bw.Write(jobInfo.Data.ToArray());
                            }
                        }

                        // After the grid is reloaded, MoveLast focuses its last row.
                        gcJobMgr.DataSource = InitJobList();
                        gcJobMgr.RefreshDataSource();
                        gvJobMgr.MoveLast();
                    }
                    catch (Exception exception)
                    {
                        // Failures are only written to the console; the grid keeps whatever it
                        // showed before.
                        Console.WriteLine($"{this}_btJobNew");
                        Console.WriteLine(exception.Message);
                    }

                    break;

                case "btJobCopy":
                    if (gvJobMgr.RowCount > 0 && gvJobMgr.FocusedRowHandle < 0)
                        return;
                    try
                    {
                        // The focused row's JobListItem supplies the name of the file to copy.
                        var jobListInfo = gvJobMgr.GetRow(gvJobMgr.FocusedRowHandle) as JobListItem;
                        if (jobListInfo != null)
                        {
                            var path0 = Path.Combine(FolderPath, ProgramName, jobListInfo.Name) + ".job";
                            Job newJob;
                            using (var f = new FileStream(path0, FileMode.Open))
                            {
                                using (var br = new BinaryReader(f))
                                {
                                    // The copy is read from the source file's bytes and then given
                                    // a job number of its own, so it does not share the source's
                                    // number.
                                    newJob = new Job(br.ReadBytes((int) f.Length)) {Header = {JobNo = GetEmptyJobNo()}};
                                }
                            }

                            var path = string.Empty;
                            // Tries up to 255 suffixes, 001 to 255, and keeps the first name whose
                            // file does not exist yet.
                            for (var i = 0; i < byte.MaxValue; i++)
                            {
                                // The suffix "_Copy001" adds 8 characters and names are limited to
                                // 32; for example a 4 character name gives a 12 character copy
                                // name, while a 25 character name would reach 33 and so the copy
                                // is named "CopyJob001" instead.
                                var name = newJob.Header.Name.Length + 8 > 32
                                    ? $"CopyJob{i + 1:D03}"
                                    : $"{newJob.Header.Name}_Copy{i + 1:D03}";
                                path = Path.Combine(FolderPath, ProgramName, name) + ".job";
                                if (!File.Exists(path))
                                {
                                    newJob.Header.Name = name;
                                    break;
                                }
                            }

                            using (var f = new FileStream(path, FileMode.Create))
                            {
                                using (var bw = new BinaryWriter(f))
                                {
                                    // Header and body are written as two parts, header first, in
                                    // the order the file is read back by the Job constructor.
                                    bw.Write(newJob.Header.Data.ToArray());
                                    bw.Write(newJob.Body.Data.ToArray());
                                }
                            }

                            gcJobMgr.DataSource = InitJobList();
                            gcJobMgr.RefreshDataSource();
                            gvJobMgr.MoveLast();
                        }
                    }
                    catch (Exception exception)
                    {
                        Console.WriteLine($"{this}_btJobCopy");
                        Console.WriteLine(exception.Message);
                    }

                    break;

                case "btJobEdit":
                    // Editing needs a focused row; with an empty grid or no focus nothing happens.
                    if (gvJobMgr.RowCount == 0 || gvJobMgr.FocusedRowHandle < 0)
                        return;
                    try
                    {
                        var jobListInfo = gvJobMgr.GetRow(gvJobMgr.FocusedRowHandle) as JobListItem;
                        if (jobListInfo != null)
                        {
                            var path0 = Path.Combine(FolderPath, ProgramName, jobListInfo.Name) + ".job";
                            using (var f = new FileStream(path0, FileMode.Open))
                            {
                                using (var br = new BinaryReader(f))
                                {
                                    // The file's bytes go into JobInfo, which from here on is the
                                    // job every step handler changes.
                                    JobInfo = new Job(new List<byte>(br.ReadBytes((int) f.Length)));
                                }
                            }

                            // The step grid is built from the first StepCount body headers,
                            // numbered from 1.
                            var steps = new List<StepListItem>();
                            for (var i = 0; i < JobInfo.Header.StepCount; i++)
                                steps.Add(new StepListItem
                                {
                                    Index = i + 1, Name = JobInfo.Body.Headers[i].Name, Type = JobInfo.Body.Headers[i].Type
                                });
                            
                            // EditState is set before the page changes, so the ribbon stays
                            // blocked until Save or Cancel on the step page.
                            EditState = true;
                            gcStepMgr.DataSource = steps;
                            gcStepMgr.RefreshDataSource();
                            tbJobName.Text = JobInfo.Header.Name;
                            // The job's name and number are shown for editing; btJobSave checks
                            // them again before writing.
                            spinJobIndex.Value = JobInfo.Header.JobNo;
                            navFrame.SelectedPage = navPageStepMgr;
                        }
                    }
                    catch (Exception exception)
                    {
                        Console.WriteLine($"{this}_btJobEdit");
                        Console.WriteLine(exception.Message);
                    }

                    break;

                case "btJobDelete":
                    if (gvJobMgr.RowCount > 0 && gvJobMgr.FocusedRowHandle < 0)
                        return;
                    // The file is deleted only after the user confirms; if the file is already
                    // gone, the grid is not reloaded.
                    if (MessageBox.Show("Do you want to delete this job?", "Delete", MessageBoxButtons.OKCancel,
                            MessageBoxIcon.Question) == DialogResult.OK)
                        try
                        {
                            var jobListInfo = gvJobMgr.GetRow(gvJobMgr.FocusedRowHandle) as JobListItem;
                            if (jobListInfo != null)
                            {
                                var path = Path.Combine(FolderPath, ProgramName, jobListInfo.Name) + ".job";
                                if (File.Exists(path))
                                {
                                    File.Delete(path);
                                    gcJobMgr.DataSource = InitJobList();
                                    gcJobMgr.RefreshDataSource();
                                }
                            }
                        }
                        catch (Exception exception)
                        {
                            Console.WriteLine($"{this}_btJobDelete");
                            Console.WriteLine(exception.Message);
                        }

                    break;
            }
        }
        

        /// <summary>
        /// Moving a job up or down swaps the job numbers stored inside the two files and rewrites
        /// both; the files keep their names.
        /// </summary>
        private void btJobMove_Click(object sender, EventArgs e)
        {
            if (sender is not SimpleButton bt)
                return;

            if (gvJobMgr.RowCount > 0 && gvJobMgr.FocusedRowHandle < 0)
                return;
            // FocusedRowHandle is the grid row index of the job being moved.
            var fromIndex = gvJobMgr.FocusedRowHandle;
            var toIndex = 0;
            switch (bt.Name)
            {
                // Up from the first row does nothing, since there is no row above it.
                case "btJobUp":
                    if (fromIndex > 0)
                        toIndex = fromIndex - 1;
                    else
                        return;
                    break;
                case "btJobDown":
                    if (toIndex < gvJobMgr.RowCount - 1)
                        toIndex = fromIndex + 1;
                    else
                        return;
                    break;
                default:
                    return;
            }

            // 當前項目
            if (gvJobMgr.GetRow(fromIndex) is not JobListItem item1) return;
            // 目標交換項目
            if (gvJobMgr.GetRow(toIndex) is not JobListItem item2) return;
            
            // The file names come from the grid rows, so the rows must match the files on disk.
            var path1 = Path.Combine(FolderPath, ProgramName, item1.Name) + ".job";
            var path2 = Path.Combine(FolderPath, ProgramName, item2.Name) + ".job";

            try
            {
                // Both jobs are read completely before either file is opened for writing.
                Job job1;
                Job job2;
                using (var f = new FileStream(path1, FileMode.Open))
                {
                    using (var frb = new BinaryReader(f))
                        job1 = new Job(new List<byte>(frb.ReadBytes((int) f.Length)));
                }

                using (var f = new FileStream(path2, FileMode.Open))
                {
                    using (var brb = new BinaryReader(f))
                        job2 = new Job(new List<byte>(brb.ReadBytes((int) f.Length)));
                }

                (job1.Header.JobNo, job2.Header.JobNo) = (job2.Header.JobNo, job1.Header.JobNo);

                // Each file gets its own job back, header then body, now carrying the other job's
                // number.
                using (var f = new FileStream(path1, FileMode.Create))
                {
                    using (var f2 = new FileStream(path2, FileMode.Open))
                    {
                        using (var fwb = new BinaryWriter(f))
                        {
                            using (var fwb2 = new BinaryWriter(f2))
                            {
                                fwb.Write(job1.Header.Data.ToArray());
                                fwb2.Write(job2.Header.Data.ToArray());
                                fwb.Write(job1.Body.Data.ToArray());
                                fwb2.Write(job2.Body.Data.ToArray());
                            }
                        }
                    }
                }

                // The grid is reloaded and the focus follows the moved job to its new row.
                gcJobMgr.DataSource = InitJobList();
                gcJobMgr.RefreshDataSource();
                gvJobMgr.FocusedRowHandle = toIndex;
            }
            catch (Exception exception)
            {
                Console.WriteLine($"{this}_btJobMove");
                Console.WriteLine(exception.Message);
            }
        }

        /// <summary>
        /// Save checks the name and number, then writes JobInfo to a temporary file and puts it in
        /// place; Cancel drops the edit after confirmation.
        /// </summary>
        private void btJobConfirm_Click(object sender, EventArgs e)
        {
            if (sender is not SimpleButton bt)
                return;

            switch (bt.Name)
            {
                case "btJobSave":
                    // A name that is empty after trimming or longer than 32 characters marks the
                    // label red and stops the save.
                    var jobName = tbJobName.Text.Trim();
                    lbJobName.ForeColor = jobName.Length == 0 || jobName.Length > 32 ? Color.Red : Color.Black;
                    if (lbJobName.ForeColor != Color.Black)
                        return;
                    // The check runs against the job list shown in the grid, taken from its data
                    // source.
                    if (gcJobMgr.DataSource is not IEnumerable<JobListItem> temp) return;
                    var jobInfoList = temp.ToList();
                    // Every other job, found by an Index different from this job's JobNo, is
                    // compared by name and number; the first clash marks the clashing label red
                    // and stops the save without writing.
                    foreach (var other in from jobInfo in jobInfoList
                             where JobInfo.Header.JobNo != jobInfo.Index
                             select jobInfo)
                    {
                        lbJobName.ForeColor = other.Name == tbJobName.Text.Trim() ? Color.Red : Color.Black;
                        lbJobIndex.ForeColor = other.Index == spinJobIndex.Value ? Color.Red : Color.Black;
                        if (lbJobName.ForeColor != Color.Black || lbJobIndex.ForeColor != Color.Black)
                            return;
                    }

                    // A failed save leaves the job's header as it was, so a retry still finds its file.
                    var headerOld = JobInfo.Header.Data.ToList();
                    try
                    {
                        // The old path uses the name stored in the header before the rename below;
                        // the new path uses the edited name.
                        var pathOld = Path.Combine(FolderPath, ProgramName, JobInfo.Header.Name) + ".job";
                        var path = Path.Combine(FolderPath, ProgramName, jobName) + ".job";
                        // Job number, step count, screw count and name are refreshed from the
                        // editor and the step list, so the header matches the body being written.
                        JobInfo.Header.JobNo = (int) spinJobIndex.Value;
                        JobInfo.Header.StepCount = JobInfo.Body.Headers.Count;
                        JobInfo.Header.ScrewCount = GetAllScrew(JobInfo);
                        JobInfo.Header.Name = jobName;
                        // The body is written step by step: each step header, then its body, and
                        // for a fastening step its first ScrewCount positions after the body.
                        using (var f = new FileStream(path + ".tmp", FileMode.Create))
                        {
                            using (var bw = new BinaryWriter(f))
                            {
                                bw.Write(JobInfo.Header.Data.ToArray());
                                for (var i = 0; i < JobInfo.Body.Headers.Count; i++)
                                {
                                    var header = JobInfo.Body.Headers[i];
                                    var body = JobInfo.Body.Bodies[i];
                                    bw.Write(header.Data.ToArray());
                                    bw.Write(body.Data.ToArray());
                                    // Only fastening steps carry position records; other step
                                    // types end after their body.
                                    if (header.Type != StepType.Fastening)
                                        continue;

                                    // The cast is checked only by the header's Type, so a
                                    // Fastening header must always sit beside a StepFastening
                                    // body.
                                    var fasInfo = (Job.StepFastening) body;
                                    for (var j = 0; j < fasInfo.ScrewCount; j++)
                                        bw.Write(fasInfo.PosList[j].Data.ToArray());
                                }
                            }
                        }

                        // The job is written in full before the file under the old name goes, so a
                        // failed save loses nothing, and a renamed job leaves no old file behind.
                        if (File.Exists(pathOld))
                            File.Delete(pathOld);
                        // File.Delete does not throw when the file is missing, so this clears the
                        // target for File.Move, which would fail if a file stood there.
                        File.Delete(path);
                        File.Move(path + ".tmp", path);

                        // The edit ends only after the file is in place; the job list is reloaded
                        // to show the new name or number.
                        EditState = false;
                        gcJobMgr.DataSource = InitJobList();
                        gcJobMgr.RefreshDataSource();
                        navFrame.SelectedPage = navPageJobMgr;
                    }
                    catch (Exception exception)
                    {
                        JobInfo.Header.Data = headerOld;
                        Console.WriteLine($"{this}_btJobSave");
                        Console.WriteLine(exception.Message);
                        // Besides the console, a failed save is shown to the user, and the job
                        // stays open for another try.
                        MessageBox.Show(exception.Message, "Save");
                    }

                    break;

                // Cancel only leaves the editor; JobInfo is not written, and the next Edit reads
                // the job from its file again.
                case "btJobCancel":
                    if (MessageBox.Show("Do you want to cancel this job?", "Cancel", MessageBoxButtons.OKCancel,
                            MessageBoxIcon.Question) == DialogResult.OK)
                    {
                        EditState = false;
                        navFrame.SelectedPage = navPageJobMgr;
                    }

                    break;
            }
        }

        /// <summary>
        /// Copy, Edit and Delete act on the step in the focused row of the step grid, whose row
        /// index is also the step's index in JobInfo's Headers and Bodies.
        /// </summary>
        private void btStepItems_Click(object sender, EventArgs e)
        {
            if (sender is not SimpleButton bt)
                return;

            if (gvStepMgr.RowCount == 0 || gvStepMgr.FocusedRowHandle < 0)
                return;
            var stepIndex = gvStepMgr.FocusedRowHandle;

            switch (bt.Name)
            {
                case "btStepCopy":
                    // The copy's header is built from a copy of the source header's bytes and
                    // appended at the end of the job.
                    JobInfo.Body.Headers.Add(new Job.StepHeader(JobInfo.Body.Headers[stepIndex].Data.ToList()));
                    // The body is rebuilt from the source body's bytes as the type the header
                    // names; a step of type None gets no body here.
                    switch (JobInfo.Body.Headers[JobInfo.Body.Headers.Count - 1].Type)
                    {
                        case StepType.Fastening:
                            JobInfo.Body.Bodies.Add(new Job.StepFastening(JobInfo.Body.Bodies[stepIndex].Data.ToList()));
                            break;
                        case StepType.Input:
                            JobInfo.Body.Bodies.Add(new Job.StepInput(JobInfo.Body.Bodies[stepIndex].Data.ToList()));
                            break;
                        case StepType.Output:
                            JobInfo.Body.Bodies.Add(new Job.StepOutput(JobInfo.Body.Bodies[stepIndex].Data.ToList()));
                            break;
                        case StepType.Delay:
                            JobInfo.Body.Bodies.Add(new Job.StepDelay(JobInfo.Body.Bodies[stepIndex].Data.ToList()));
                            break;
                        case StepType.Message:
                            JobInfo.Body.Bodies.Add(new Job.StepMessage(JobInfo.Body.Bodies[stepIndex].Data.ToList()));
                            break;
                        case StepType.None:
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }

                    // A fastening step also needs its positions, which are kept outside the body's
                    // bytes.
                    if (JobInfo.Body.Headers[JobInfo.Body.Headers.Count - 1].Type == StepType.Fastening)
                    {
                        if (JobInfo.Body.Bodies[stepIndex] is not Job.StepFastening oldBody) return;
                        if (JobInfo.Body.Bodies[JobInfo.Body.Bodies.Count - 1] is not Job.StepFastening
                            lastBody) return;
                        // The new fastening body gets copies of the source step's positions.
                        lastBody.PosList.AddRange(oldBody.PosList.Select(x => new Job.Pos(x.Data.ToList())));
                    }

                    // The grid row for the new step is numbered by the new step count, so it is
                    // always the last row.
                    var steps = gcStepMgr.DataSource as List<StepListItem>;
                    steps?.Add(new StepListItem
                    {
                        Index = JobInfo.Body.Headers.Count, Name = JobInfo.Body.Headers[steps.Count].Name,
                        Type = JobInfo.Body.Headers[steps.Count].Type
                    });
                    // After the grid is refreshed, MoveLast focuses the new step.
                    gcStepMgr.DataSource = steps;
                    gcStepMgr.RefreshDataSource();
                    gvStepMgr.MoveLast();
                    break;

                case "btStepEdit":
                    // StepEditIndex records which step btStepConfirm replaces on Save, and editing
                    // starts at position 0.
                    StepEditIndex = stepIndex;
                    PosEditIndex = 0;
                    // The header is also copied, so a name changed in the editor reaches JobInfo
                    // only on Save.
                    StepInfo = new Job.StepHeader(JobInfo.Body.Headers[StepEditIndex].Data.ToList());
                    switch (StepInfo.Type)
                    {
                        case StepType.Fastening:
                            // Editing works on a copy of the body and its positions, so the step
                            // inside JobInfo stays as it was until the edit is saved.
                            StepData = new Job.StepFastening(JobInfo.Body.Bodies[StepEditIndex].Data.ToList());
                            ((Job.StepFastening) StepData).PosList =
                                ((Job.StepFastening) JobInfo.Body.Bodies[StepEditIndex]).PosList.Select(x => new Job.Pos(x.Data.ToList())).ToList();
                            // An existing fastening step is opened with no unapplied position at
                            // the end of its list.
                            TempPos = false;
                            break;
                        case StepType.Input:
                            StepData = new Job.StepInput(JobInfo.Body.Bodies[StepEditIndex].Data.ToList());
                            break;
                        case StepType.Output:
                            StepData = new Job.StepOutput(JobInfo.Body.Bodies[StepEditIndex].Data.ToList());
                            break;
                        case StepType.Delay:
                            StepData = new Job.StepDelay(JobInfo.Body.Bodies[StepEditIndex].Data.ToList());
                            break;
                        case StepType.Message:
                            StepData = new Job.StepMessage(JobInfo.Body.Bodies[StepEditIndex].Data.ToList());
                            break;
                        case StepType.None:
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }

                    // UpdateStep shows the editor for StepInfo's type and fills it from StepData.
                    UpdateStep(StepInfo, StepData);
                    break;

                case "btStepDelete":
                    // Header and body are removed at the same index so each header keeps its body.
                    JobInfo.Body.Headers.RemoveAt(stepIndex);
                    JobInfo.Body.Bodies.RemoveAt(stepIndex);
                    var list = gcStepMgr.DataSource as List<StepListItem>;
                    list?.RemoveAt(stepIndex);
                    // The remaining rows are renumbered from 1 so Index stays equal to the row's
                    // position plus one.
                    for (var i = 0; i < list?.Count; i++)
                        list[i].Index = i + 1;
                    gcStepMgr.DataSource = list;
                    gcStepMgr.RefreshDataSource();
                    break;
            }
        }

        /// <summary>
        /// Moves the focused step one place up or down, in JobInfo and in the grid together.
        /// </summary>
        private void btStepMove_Click(object sender, EventArgs e)
        {
            if (sender is not SimpleButton bt)
                return;

            if (gvStepMgr.RowCount > 0 && gvStepMgr.FocusedRowHandle < 0)
                return;
            var fromIndex = gvStepMgr.FocusedRowHandle;
            var toIndex = 0;

            switch (bt.Name)
            {
                case "btStepUp":
                    // Up from the first step leaves toIndex at 0, the same row.
                    if (fromIndex > 0)
                        toIndex = fromIndex - 1;
                    break;
                case "btStepDown":
                    if (toIndex < gvStepMgr.RowCount - 1)
                        toIndex = fromIndex + 1;
                    break;
            }

            // A target outside the grid's rows ends the move without changing anything.
            if (toIndex < 0 || toIndex >= gvStepMgr.RowCount)
                return;
            // Headers and Bodies are reordered with the same pair of indexes, so each header stays
            // beside its body.
            JobInfo.Body.Headers = Swap(JobInfo.Body.Headers, fromIndex, toIndex).ToList();
            JobInfo.Body.Bodies = Swap(JobInfo.Body.Bodies, fromIndex, toIndex).ToList();
            
            var items = new List<StepListItem>();
            // The grid is rebuilt from the step list itself, which new, copied and deleted steps
            // have changed since the job was loaded.
            for (var i = 0; i < JobInfo.Body.Headers.Count; i++)
            {
                items.Add(new StepListItem
                {
                    Index = i + 1, 
                    Name = JobInfo.Body.Headers[i].Name, 
                    Type = JobInfo.Body.Headers[i].Type
                });
            }
            gcStepMgr.DataSource = items;
            gcStepMgr.RefreshDataSource();
            // The focus follows the moved step to its new row.
            gvStepMgr.FocusedRowHandle = toIndex;
        }

        /// <summary>
        /// Each New button starts the editor with an empty step of its type and a default name
        /// equal to the type.
        /// </summary>
        private void btStepNew_Click(object sender, EventArgs e)
        {
            if (sender is not SimpleButton bt)
                return;

            // The new step is built in its editor and joins the job only on the editor's Save.
            switch (bt.Name)
            {
                case "btNewFastening":
                    // The header carries the type and the name that the Save handler later
                    // overwrites from its text box.
                    StepInfo = new Job.StepHeader(StepType.Fastening, "Fastening");
                    StepData = new Job.StepFastening();
                    // It starts with one position being added, left out of the total until applied.
                    ((Job.StepFastening) StepData).PosList.Add(new Job.Pos());
                    TempPos = true;
                    break;
                case "btNewInput":
                    StepInfo = new Job.StepHeader(StepType.Input, "Input");
                    StepData = new Job.StepInput();
                    break;
                case "btNewOutput":
                    StepInfo = new Job.StepHeader(StepType.Output, "Output");
                    StepData = new Job.StepOutput();
                    break;
                case "btNewDelay":
                    StepInfo = new Job.StepHeader(StepType.Delay, "Delay");
                    StepData = new Job.StepDelay();
                    break;
                case "btNewMessage":
                    StepInfo = new Job.StepHeader(StepType.Message, "Message");
                    StepData = new Job.StepMessage();
                    break;
                default:
                    return;
            }

            // NewStep tells btStepConfirm to append the step instead of replacing the one at
            // StepEditIndex.
            NewStep = true;
            PosEditIndex = 0;
            UpdateStep(StepInfo, StepData);
        }

        /// <summary>
        /// The Save buttons copy their page's fields into StepInfo and StepData and then either
        /// append the step or replace the one being edited.
        /// </summary>
        private void btStepConfirm_Click(object sender, EventArgs e)
        {
            if (sender is not SimpleButton bt)
                return;

            // Cancel goes back and leaves the job as it was; the editor worked on copies.
            if (bt.Name.StartsWith("btStepCancel"))
            {
                NewStep = false;
                navFrame.SelectedPage = navPageStepMgr;
                return;
            }

            try
            {
                switch (bt.Name)
                {
                    case "btStepSaveFasten":
                        // Each cast matches the button's page, so StepData must be of the type the
                        // editor was opened with.
                        var fastening = (Job.StepFastening) StepData;
                        StepInfo.Name = tbStepNameFasten.Text;
                        fastening.StateNonSeq = toggleNonSeq.IsOn;
                        // A temp position that was never applied is not part of the step.
                        if (TempPos)
                            fastening.PosList.RemoveAt(fastening.PosList.Count - 1);
                        TempPos = false;
                        // ScrewCount is set from the number of applied positions, which btJobSave
                        // relies on when it writes the position records.
                        fastening.ScrewCount = fastening.PosList.Count;
                        break;
                    case "btStepSaveInput":
                        var input = (Job.StepInput) StepData;
                        StepInfo.Name = tbStepNameInput.Text;
                        // The input type is the index selected in the radio group, so the group's
                        // item order must follow InputType's values.
                        input.Type = (InputType) gInputType.SelectedIndex;
                        // An assigned Input i+1 sets bit i of Value.
                        input.Value = ((List<InputOutputListItem>) gcInput.DataSource)
                            .Select((x, i) => x.Assign is true ? 1 << i : 0).Sum();
                        break;
                    case "btStepSaveOutput":
                        var output = (Job.StepOutput) StepData;
                        StepInfo.Name = tbStepNameOutput.Text;
                        output.Time = (int) spinOutputTime.Value;
                        // Each output row's chosen item is turned into an OutputType by its
                        // position in repOutAssign's item list, so that list's order must follow
                        // OutputType's values.
                        output.Type = ((List<InputOutputListItem>) gcOutput.DataSource)
                            .Select(x => (OutputType) repOutAssign.Items.IndexOf(x.Assign)).ToList();
                        break;
                    case "btStepSaveDelay":
                        var delay = (Job.StepDelay) StepData;
                        StepInfo.Name = tbStepNameDelay.Text;
                        delay.Type = (DelayType) cbDelayType.SelectedIndex;
                        delay.Time = (int) spinDelayTime.Value;
                        delay.Barcode = tbDelayBarcode.Text;
                        delay.Start = (int) spinDelayStart.Value;
                        delay.End = (int) spinDelayEnd.Value;
                        break;
                    case "btStepSaveMessage":
                        var message = (Job.StepMessage) StepData;
                        StepInfo.Name = tbStepNameMessage.Text;
                        message.StateTextMsg = cbIsTextMsg.Checked;
                        message.StateImageMsg = cbIsImgMsg.Checked;
                        // Exactly three text lines are stored, in the order of the three text
                        // boxes.
                        message.TextMsg = new List<string> { tbTextMsg1.Text, tbTextMsg2.Text, tbTextMsg3.Text };
                        message.ImgMsg = tbImgMsg.Text;
                        break;
                    default:
                        return;
                }

                // The step grid's data source must be a List of StepListItem for the row to be
                // added or renamed.
                var steps = (List<StepListItem>) gcStepMgr.DataSource;
                if (NewStep)
                {
                    JobInfo.Body.Headers.Add(StepInfo);
                    JobInfo.Body.Bodies.Add(StepData);
                    // A new step is appended after the last one and numbered by the row count, so
                    // it becomes step Count + 1.
                    steps.Add(new StepListItem { Index = steps.Count + 1, Name = StepInfo.Name, Type = StepInfo.Type });
                    NewStep = false;
                }
                else
                {
                    // An edited step replaces the old header and body at its index; only the row's
                    // name changes, since the type cannot change in the editor.
                    JobInfo.Body.Headers[StepEditIndex] = StepInfo;
                    JobInfo.Body.Bodies[StepEditIndex] = StepData;
                    steps[StepEditIndex].Name = StepInfo.Name;
                }

                // Any failure above leaves the editor page open and is only written to the
                // console.
                gcStepMgr.RefreshDataSource();
                navFrame.SelectedPage = navPageStepMgr;
            }
            catch (Exception exception)
            {
                Console.WriteLine($"{this}_btStepSave");
                Console.WriteLine(exception.Message);
            }
        }

        /// <summary>
        /// Moves through, applies, deletes and resets positions of the fastening step under edit;
        /// other step types are ignored.
        /// </summary>
        private void btPosItems_Click(object sender, EventArgs e)
        {
            if (sender is not SimpleButton bt || StepData is not Job.StepFastening fastening)
                return;

            // list is the step's own position list, so every change here changes StepData
            // directly.
            var list = fastening.PosList;
            try
            {
                switch (bt.Name)
                {
                    case "btPosPrev":
                        // Going back from position 0 passes -1 to UpdatePos.
                        UpdatePos(list, PosEditIndex - 1);
                        break;
                    case "btPosNext":
                        // Next past the last position adds a new one, temp until it is applied.
                        if (PosEditIndex + 1 >= list.Count && !TempPos)
                        {
                            list.Add(new Job.Pos());
                            TempPos = true;
                        }

                        // Min keeps Next on the last position; for example with three positions at
                        // index 2 a fourth is added and shown, and a further Next stays on index
                        // 3.
                        UpdatePos(list, Math.Min(PosEditIndex + 1, list.Count - 1));
                        break;
                    case "btPosApply":
                        // Apply copies the editor fields into the position at PosEditIndex.
                        var pos = list[PosEditIndex];
                        // Four channel values in each of the first three lists, in channel order 1
                        // to 4.
                        pos.Value = new List<short> { (short) tbSavedCh1.Value, (short) tbSavedCh2.Value, (short) tbSavedCh3.Value, (short) tbSavedCh4.Value };
                        pos.AreaTol = new List<ushort> { (ushort) tbZoneCh1.Value, (ushort) tbZoneCh2.Value, (ushort) tbZoneCh3.Value, (ushort) tbZoneCh4.Value };
                        pos.OkTol = new List<ushort> { (ushort) tbOkCh1.Value, (ushort) tbOkCh2.Value, (ushort) tbOkCh3.Value, (ushort) tbOkCh4.Value };
                        // Time keeps UpdatePos's order: 0 minimum, 1 maximum, 2 fastening time.
                        pos.Time = new List<ushort> { (ushort) tbFastenMin.Value, (ushort) tbFastenMax.Value, (ushort) tbFastenTime.Value };
                        // Preset holds the tightening job first, then the retightening job.
                        pos.Preset = new List<ushort> { (ushort) tbTighteJob.Value, (ushort) tbRetightJob.Value };
                        pos.PickUp = new List<bool> { cbPickUp1.Checked, cbPickUp2.Checked };
                        pos.State = cbIsPosImg.Checked;
                        pos.X = (ushort) spinPosX.Value;
                        pos.Y = (ushort) spinPosY.Value;
                        // SubDrv is true only when the second driver option, index 1, is selected.
                        pos.SubDrv = rgFastenDriver.SelectedIndex == 1;
                        // An applied temp position becomes one of the step's positions.
                        if (PosEditIndex == list.Count - 1)
                            TempPos = false;
                        UpdatePos(list, PosEditIndex);
                        break;
                    case "btPosDelete":
                        // Deleting the unapplied temp position ends the temp state, so a later
                        // Next may add another.
                        if (TempPos && PosEditIndex == list.Count - 1)
                            TempPos = false;
                        list.RemoveAt(PosEditIndex);
                        // With no positions left, both the index and the total show 0.
                        if (list.Count == 0)
                            spinPosIndex.Value = spinPosTotal.Value = 0;
                        // The editor shows the position that took the deleted one's place, or the
                        // new last one when the last was deleted.
                        UpdatePos(list, Math.Min(PosEditIndex, list.Count - 1));
                        break;
                    case "btPosReset":
                        // Reset shows the position's stored values again, dropping unapplied
                        // changes in the fields.
                        UpdatePos(list, PosEditIndex);
                        break;
                }
            }
            catch (Exception exception)
            {
                Console.WriteLine($"{this}_btPosItems");
                Console.WriteLine(exception.Message);
            }
        }

        /// <summary>
        /// Opens the image dialog with the step's image, circle settings and each position's State,
        /// X and Y, and copies them back when the dialog closes.
        /// </summary>
        private void btFastenImgSel_Click(object sender, EventArgs e)
        {
            if (StepData is not Job.StepFastening fastening)
                return;

            using var form = new FormPosImage
            {
                FolderPath = Path.Combine(FolderPath, ImageName),
                FileName = fastening.ImageName,
                CircleColor = fastening.CircleColor,
                CircleSize = fastening.CircleSize,
                PosList = fastening.PosList.Select(x => new PosItem { State = x.State, X = x.X, Y = x.Y }).ToList()
            };
            // The values are copied back however the dialog was closed.
            form.ShowDialog(this);

            fastening.ImageName = form.FileName;
            fastening.CircleColor = form.CircleColor;
            fastening.CircleSize = form.CircleSize;
            // Positions are matched by index, so the dialog's list must keep at least as many
            // entries as the step has.
            for (var i = 0; i < fastening.PosList.Count; i++)
            {
                fastening.PosList[i].State = form.PosList[i].State;
                fastening.PosList[i].X = (ushort) form.PosList[i].X;
                fastening.PosList[i].Y = (ushort) form.PosList[i].Y;
            }

            // The position editor is refreshed because X, Y and State may have changed.
            UpdatePos(fastening.PosList, PosEditIndex);
        }

        /// <summary>
        /// Moves between settings pages: Prev and Next step through every page in order, and a
        /// category button jumps to that category's first page.
        /// </summary>
        private void btSetItems_Click(object sender, EventArgs e)
        {
            if (sender is not SimpleButton bt)
                return;

            // The settings pages by category, in the order Prev and Next go through them.
            var pages = new[]
            {
                new[] { navSetPageOper12, navSetPageOper345 }, new[] { navSetPageEnc12 }, new[] { navSetPageInput },
                new[] { navSetPageOutput }, new[] { navSetPageNet1, navSetPageNet2 }, new[] { navSetPageOther }
            };
            // The category buttons are listed in the same order as the page groups above, so a
            // button's index picks its group.
            var categories = new[] { "btSetOperation", "btSetEncoder", "btSetInput", "btSetOutput", "btSetNetwork", "btSetOther" };

            switch (bt.Name)
            {
                case "btSetPrev":
                    // Prev goes back within the category, or to the last page of the previous one;
                    // for example from Enc12 at (1,0) it goes to (0,1), Oper345.
                    if (SetSubIndex > 0)
                        SetSubIndex--;
                    else if (SetIndex > 0)
                        SetSubIndex = pages[--SetIndex].Length - 1;
                    break;
                case "btSetNext":
                    // Next goes forward within the category, or to the first page of the next; on
                    // the last page of the last category it stays put.
                    if (SetSubIndex < pages[SetIndex].Length - 1)
                        SetSubIndex++;
                    else if (SetIndex < pages.Length - 1)
                    {
                        SetIndex++;
                        SetSubIndex = 0;
                    }
                    break;
                default:
                    SetIndex = Array.IndexOf(categories, bt.Name);
                    SetSubIndex = 0;
                    break;
            }

            // SetIndex and SetSubIndex are kept in range by the cases above, so the chosen page
            // always exists in the table.
            navSetFrame.SelectedPage = pages[SetIndex][SetSubIndex];
        }

        /// <summary>
        /// Save writes the edited settings to the settings file and leaves the editor; Cancel
        /// leaves it without writing.
        /// </summary>
        private void btSetConfirm_Click(object sender, EventArgs e)
        {
            if (sender is not SimpleButton bt)
                return;

            switch (bt.Name)
            {
                case "btSetSave":
                    try
                    {
                        // A field ChangeSet can't parse throws before anything is written, and
                        // the page stays.
                        ChangeSet();
                        // The whole Setting buffer replaces the file's content.
                        File.WriteAllBytes(Path.Combine(FolderPath, "valberaSetting.bin"), Setting.Data.ToArray());
                        // EditState is cleared only after a successful write, so a failed save
                        // keeps the ribbon blocked.
                        EditState = false;
                        navFrame.SelectedPage = navPageJobMgr;
                    }
                    catch (Exception exception)
                    {
                        Console.WriteLine($"{this}_btSetSave");
                        Console.WriteLine(exception.Message);
                    }

                    break;

                case "btSetCancel":
                    // The edits live only in Setting, which the next Setting reads anew.
                    EditState = false;
                    navFrame.SelectedPage = navPageJobMgr;
                    break;
            }
        }

        /// <summary>
        /// Load asks the device for the settings block; Save sends the block from the current
        /// editor fields to the device.
        /// </summary>
        private void btSetDevice_Click(object sender, EventArgs e)
        {
            if (sender is not SimpleButton bt)
                return;

            try
            {
                switch (bt.Name)
                {
                    case "btSetLoadDevice":
                        // A reply counts its bytes in one byte, so the block is read in pieces of
                        // 120 words; each reply reaches SetValues and UpdateSet in OnDataReceived.
                        for (var i = 0; i < SetInfo.WordCount; i += 120)
                            TcpMgr.GetValue(SetInfo.BaseAddress + i, Math.Min(120, SetInfo.WordCount - i));
                        break;

                    case "btSetSaveDevice":
                        // The fields are read into Setting first, so the values sent are the ones
                        // on the page, not the ones last loaded.
                        ChangeSet();
                        // Each word is made from two bytes of Setting.Data, low byte first; for
                        // example bytes 0x34 then 0x12 give 0x1234.
                        for (var i = 0; i < SetInfo.WordCount; i++)
                            TcpMgr.AddValue(SetInfo.BaseAddress + i, Setting.Data[i * 2 + 1] << 8 | Setting.Data[i * 2]);
                        break;
                }
            }
            catch (Exception exception)
            {
                Console.WriteLine($"{this}_btSetDevice");
                Console.WriteLine(exception.Message);
            }
        }
    }
}
