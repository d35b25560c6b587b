/*
 * Fills the form's editors from job step data, controller settings, live monitor values and
 * tightening events, and writes edited settings back. UpdateStep picks the navigation page that
 * matches the step type and fills it; for fastening steps it passes the position list to
 * UpdatePos, which records the shown index in PosEditIndex. UpdateSet and ChangeSet mirror each
 * other over the shared Setting object: one copies values into controls and grid lists, and the
 * other reads the same controls and those same grid lists back. UpdateMor and EventMor take int
 * arrays and apply their UI changes through Invoke, and EventMor uses EventIndex to skip an event
 * it has already shown. The job helpers scan the ProgramName folder under FolderPath for .job
 * files and read each file's header.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars;
using SkiaSharp;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using MelviRex.Tools;
using static MelviRex.Tools.Job;

namespace MelviRex
{
    public partial class FormRcs : RibbonForm
    {
        #region 方法: 更新步序
        /// <summary>
        /// The body must be the subclass that matches header.Type, or its cast throws
        /// InvalidCastException. StepType.None leaves the page and its fields as they are, and any
        /// type not listed throws ArgumentOutOfRangeException.
        /// </summary>
        private void UpdateStep(StepHeader header, StepBody body)
        {
            switch (header.Type)
            {
                case StepType.Fastening:
                    var fastening = (StepFastening)body;
                    navFrame.SelectedPage = navPageStepFastening;
                    tbStepNameFasten.Text = header.Name;
                    toggleNonSeq.IsOn = fastening.StateNonSeq;
                    // 更新立柱
                    UpdatePos(fastening.PosList);
                    break;
                case StepType.Input:
                    var input = (StepInput)body;
                    navFrame.SelectedPage = navPageStepInput;
                    tbStepNameInput.Text = header.Name;
                    // The combo index is the enum's numeric value, so the combo's items must be in
                    // the same order as the input type values.
                    gInputType.SelectedIndex = (int)input.Type;
                    var list_i = new List<InputOutputListItem>(12);
                    // input.Value is a bit mask in which bit i marks input i+1, and only the low
                    // 12 bits are read. For example, Value 5 (binary 101) checks inputs 1 and 3.
                    for (var i = 0; i < 12; i++)
                        list_i.Add(new InputOutputListItem
                        {
                            No = i + 1,
                            Function = $@"Input {i + 1}",
                            Assign = (input.Value >> i & 1) != 0,
                        });

                    gcInput.DataSource = list_i;
                    break;
                case StepType.Output:
                    var output = (StepOutput)body;
                    navFrame.SelectedPage = navPageStepOutput;
                    tbStepNameOutput.Text = header.Name;
                    spinOutputTime.Value = output.Time;
                    var list_o = new List<InputOutputListItem>(12);
                    // output.Type needs 12 entries, and each entry cast to int must be a valid
                    // index into repOutAssign.Items. The grid row holds the item object, not the
                    // index.
                    for (var i = 0; i < 12; i++)
                        list_o.Add(new InputOutputListItem
                        {
                            No = i + 1,
                            Function = $@"Output {i + 1}",
                            Assign = repOutAssign.Items[(int)output.Type[i]],
                        });

                    gcOutput.DataSource = list_o;
                    break;
                case StepType.Delay:
                    var delay = (StepDelay)body;
                    navFrame.SelectedPage = navPageStepDelay;
                    tbStepNameDelay.Text = header.Name;
                    cbDelayType.SelectedIndex = (int)delay.Type;
                    spinDelayTime.Value = delay.Time;
                    tbDelayBarcode.Text = delay.Barcode;
                    spinDelayStart.Value = delay.Start;
                    spinDelayEnd.Value = delay.End;
                    break;
                case StepType.Message:
                    var message = (StepMessage)body;
                    navFrame.SelectedPage = navPageStepMessage;
                    tbStepNameMessage.Text = header.Name;
                    cbIsTextMsg.Checked = message.StateTextMsg;
                    cbIsImgMsg.Checked = message.StateImageMsg;
                    // TextMsg needs at least three entries, or this indexing throws.
                    tbTextMsg1.Text = message.TextMsg[0];
                    tbTextMsg2.Text = message.TextMsg[1];
                    tbTextMsg3.Text = message.TextMsg[2];
                    tbImgMsg.Text = message.ImgMsg;
                    break;
                case StepType.None:
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
        #endregion

        #region 方法: 更新立柱
        private void UpdatePos(IReadOnlyList<Pos> list, int index = 0)
        {
            // An out-of-range index returns before any control or PosEditIndex changes.
            if (index < 0 || index >= list.Count) return;
            var pos = list[index];

            spinPosIndex.Value = index + 1;
            // With TempPos set, the total shown is one less than the list holds. For example, 5
            // entries show a total of 4.
            spinPosTotal.Value = TempPos ? list.Count - 1 : list.Count;
            tbSavedCh1.Value = pos.Value[0];
            tbSavedCh2.Value = pos.Value[1];
            tbSavedCh3.Value = pos.Value[2];
            tbSavedCh4.Value = pos.Value[3];
            tbZoneCh1.Value = pos.AreaTol[0];
            tbZoneCh2.Value = pos.AreaTol[1];
            tbZoneCh3.Value = pos.AreaTol[2];
            tbZoneCh4.Value = pos.AreaTol[3];
            tbOkCh1.Value = pos.OkTol[0];
            tbOkCh2.Value = pos.OkTol[1];
            tbOkCh3.Value = pos.OkTol[2];
            tbOkCh4.Value = pos.OkTol[3];
            // Time[0] goes to the minimum, Time[1] to the maximum and Time[2] to the fastening
            // time, so the array order is not the order of the controls.
            tbFastenMin.Value = pos.Time[0];
            tbFastenTime.Value = pos.Time[2];
            tbFastenMax.Value = pos.Time[1];
            tbTighteJob.Value = pos.Preset[0];
            tbRetightJob.Value = pos.Preset[1];
            cbPickUp1.Checked = pos.PickUp[0];
            cbPickUp2.Checked = pos.PickUp[1];
            cbIsPosImg.Checked = pos.State;
            spinPosX.Value = pos.X;
            spinPosY.Value = pos.Y;
            // SubDrv false selects the first radio item, and true selects the second.
            rgFastenDriver.SelectedIndex = !pos.SubDrv ? 0 : 1;
            // Assigned last, so it changes only after every control for this position has been
            // filled.
            PosEditIndex = index;
        }
        #endregion

        #region 方法: 更新设置信息
        /// <summary>
        /// Copies every Setting field into its control. ChangeSet reads the same controls back in
        /// the same layout, so any control added or moved here must be matched there.
        /// </summary>
        private void UpdateSet()
        {
            // 工具设置
            setOper1.SelectedIndex = Setting.ToolType;
            setOper2.Checked = Setting.CountingUpMode;
            setOper3.Checked = Setting.CountingStepMode;
            setOper4.Checked = Setting.TorqueBinaryMode;
            setOper5.Checked = Setting.JobSelBinaryMode;
            setOper6.Value = Setting.DefaultJobNo;
            setOper7.Checked = Setting.SkipWithoutPassMode;
            setOper8.Checked = Setting.BackWithoutPassMode;
            setOper9.Checked = Setting.ResetWithoutPassMode;
            setOper11.Checked = Setting.JobSelWithoutPassMode;
            setOper12.Checked = Setting.JobResetDisplay;
            setOper13.Value = Setting.MinFastenTimeLimit;
            setOper14.Value = Setting.MaxFastenTimeLimit;
            setOper15.Value = Setting.StartTriggerReleaseTime;
            setOper16.Value = Setting.TempPosLossTime;
            setOper17.Value = Setting.JudgingTime;
            setOper18.Value = Setting.ReTightCount;
            setOper19.Checked = Setting.SkipNgTightMode;
            setOper20.Checked = Setting.FastenNgSignalIfSkipMode;
            setOper21.Value = Setting.AutoResetTime;
            setOper22.Checked = Setting.JobRestartMode;
            setOper23.Checked = Setting.StoreLogsMode;
            setOper24.Checked = Setting.SkipFasteningStep;
            // 编码器设置
            setEnc1.Checked = Setting.ChState[0];
            setEnc2.Checked = Setting.ChState[1];
            setEnc3.Checked = Setting.ChState[2];
            setEnc4.Checked = Setting.ChState[3];
            setEnc5.Value = Setting.ChAreaZoneTolerance[0];
            setEnc6.Value = Setting.ChAreaZoneTolerance[1];
            setEnc7.Value = Setting.ChAreaZoneTolerance[2];
            setEnc8.Value = Setting.ChAreaZoneTolerance[3];
            setEnc9.Value = Setting.ChOkZoneTolerance[0];
            setEnc10.Value = Setting.ChOkZoneTolerance[1];
            setEnc11.Value = Setting.ChOkZoneTolerance[2];
            setEnc12.Value = Setting.ChOkZoneTolerance[3];
            setEnc13.Checked = Setting.PickUpState[0, 0];
            setEnc14.Checked = Setting.PickUpState[0, 1];
            setEnc15.Checked = Setting.PickUpState[1, 0];
            setEnc16.Checked = Setting.PickUpState[1, 1];
            // The third PickUpValue index selects the second control of each pair. [0,0,0] and
            // [0,0,1] go to setEnc17 and setEnc21, and [1,1,0] and [1,1,1] go to setEnc20 and
            // setEnc24; ChangeSet builds the array with the same mapping.
            setEnc17.Value = Setting.PickUpValue[0, 0, 0];
            setEnc18.Value = Setting.PickUpValue[0, 1, 0];
            setEnc21.Value = Setting.PickUpValue[0, 0, 1];
            setEnc22.Value = Setting.PickUpValue[0, 1, 1];
            setEnc19.Value = Setting.PickUpValue[1, 0, 0];
            setEnc20.Value = Setting.PickUpValue[1, 1, 0];
            setEnc23.Value = Setting.PickUpValue[1, 0, 1];
            setEnc24.Value = Setting.PickUpValue[1, 1, 1];
            // Shows the four values joined by hyphens, for example 10-20-30-40, which ChangeSet
            // splits again on '-'.
            setEnc25.Text = $@"{Setting.ZeroPointValue[0]}-{Setting.ZeroPointValue[1]}" + $@"-{Setting.ZeroPointValue[2]}-{Setting.ZeroPointValue[3]}";
            // I/O设置
            var list_i = new List<InputOutputListItem>();
            for (var i = 0; i < 12; i++)
                list_i.Add(new InputOutputListItem
                {
                    No = i + 1,
                    Assign = repSetInputFunc.Items[Setting.InputType[i]],
                });
            // A new list replaces the data source on each call, and RefreshDataSource makes the
            // grid show it.
            gcSetInput.DataSource = list_i;
            gcSetInput.RefreshDataSource();
            var list_o = new List<InputOutputListItem>();
            for (var i = 0; i < 12; i++)
                list_o.Add(new InputOutputListItem
                {
                    No = i + 1,
                    Assign = repSetOutputFunc.Items[Setting.OutputType[i]],
                });
            gcSetOutput.DataSource = list_o;
            gcSetOutput.RefreshDataSource();
            // 通讯设置
            setNet1.Checked = Setting.SerialStateMode;
            setNet2.Checked = Setting.ExternalTriggerMode;
            setNet3.SelectedIndex = Setting.SerialMode[0];
            setNet4.SelectedIndex = Setting.SerialBaud[0];
            setNet5.SelectedIndex = Setting.SerialMode[1];
            setNet6.SelectedIndex = Setting.SerialBaud[1];
            setNet7.Checked = Setting.EthernetStateMode;
            // Each NetInfo row is shown as four numbers joined by dots, and ChangeSet splits it
            // back on '.'.
            setNet8.Text = $@"{Setting.NetInfo[0, 0]}.{Setting.NetInfo[0, 1]}." + $@"{Setting.NetInfo[0, 2]}.{Setting.NetInfo[0, 3]}";
            setNet9.Text = $@"{Setting.NetInfo[1, 0]}.{Setting.NetInfo[1, 1]}." + $@"{Setting.NetInfo[1, 2]}.{Setting.NetInfo[1, 3]}";
            setNet10.Text = $@"{Setting.NetInfo[2, 0]}.{Setting.NetInfo[2, 1]}." + $@"{Setting.NetInfo[2, 2]}.{Setting.NetInfo[2, 3]}";
            setNet11.Value = Setting.Port;
            var list_b = new List<BarcodeItem>();
            // The barcode table always shows BarcodeCount rows, so Setting.Barcode and its parallel
            // lists must each hold at least that many entries.
            for (var i = 0; i < SetInfo.BarcodeCount; i++)
            {
                list_b.Add(new BarcodeItem
                {
                    No = i + 1,
                    Barcode = Setting.Barcode[i],
                    Job = Setting.BarNo[i] + 1,
                    Start = Setting.BarStart[i],
                    End = Setting.BarEnd[i],
                });
            }

            gcBarcode.DataSource = list_b;
            gcBarcode.RefreshDataSource();
            // 其他设置
            setOther1.Text = $@"{Setting.RestPos[0]}-{Setting.RestPos[1]}-" + $@"{Setting.RestPos[2]}-{Setting.RestPos[3]}";
            setOther2.Value = Setting.Volume;
            setOther3.Text = Setting.SoundName[0];
            setOther4.Text = Setting.SoundName[1];
            setOther5.Text = Setting.SoundName[2];
            setOther6.SelectedIndex = Setting.Language;
            setOther7.Text = Setting.Password;
        }
        #endregion

        #region 方法: 更换设置信息
        /// <summary>
        /// Writes the controls back into Setting in the order UpdateSet reads them. If a parse
        /// throws partway through, the settings assigned before it keep their new values.
        /// </summary>
        private void ChangeSet()
        {
            // 工具设置
            Setting.ToolType = setOper1.SelectedIndex;
            Setting.CountingUpMode = setOper2.Checked;
            Setting.CountingStepMode = setOper3.Checked;
            Setting.TorqueBinaryMode = setOper4.Checked;
            Setting.JobSelBinaryMode = setOper5.Checked;
            // Casting the spin editor's decimal Value to int drops any fractional part.
            Setting.DefaultJobNo = (int)setOper6.Value;
            Setting.SkipWithoutPassMode = setOper7.Checked;
            Setting.BackWithoutPassMode = setOper8.Checked;
            Setting.ResetWithoutPassMode = setOper9.Checked;
            Setting.JobSelWithoutPassMode = setOper11.Checked;
            Setting.JobResetDisplay = setOper12.Checked;
            Setting.MinFastenTimeLimit = (int)setOper13.Value;
            Setting.MaxFastenTimeLimit = (int)setOper14.Value;
            Setting.StartTriggerReleaseTime = (int)setOper15.Value;
            Setting.TempPosLossTime = (int)setOper16.Value;
            Setting.JudgingTime = (int)setOper17.Value;
            Setting.ReTightCount = (int)setOper18.Value;
            Setting.SkipNgTightMode = setOper19.Checked;
            Setting.FastenNgSignalIfSkipMode = setOper20.Checked;
            Setting.AutoResetTime = (int)setOper21.Value;
            Setting.JobRestartMode = setOper22.Checked;
            Setting.StoreLogsMode = setOper23.Checked;
            Setting.SkipFasteningStep = setOper24.Checked;
            // 编码器设置
            Setting.ChState = new[] { setEnc1.Checked, setEnc2.Checked, setEnc3.Checked, setEnc4.Checked };
            Setting.ChAreaZoneTolerance = new[] { (int)setEnc5.Value, (int)setEnc6.Value, (int)setEnc7.Value, (int)setEnc8.Value };
            Setting.ChOkZoneTolerance = new[] { (int)setEnc9.Value, (int)setEnc10.Value, (int)setEnc11.Value, (int)setEnc12.Value };
            Setting.PickUpState = new[,] { { setEnc13.Checked, setEnc14.Checked }, { setEnc15.Checked, setEnc16.Checked } };
            Setting.PickUpValue = new[, ,] { { { (int)setEnc17.Value, (int)setEnc21.Value }, { (int)setEnc18.Value, (int)setEnc22.Value } }, { { (int)setEnc19.Value, (int)setEnc23.Value }, { (int)setEnc20.Value, (int)setEnc24.Value } } };
            // Each '-' separated part must parse as an int, or int.Parse throws and the settings
            // after this line are not changed. RestPos below follows the same rule.
            Setting.ZeroPointValue = setEnc25.Text.Split('-').Select(int.Parse).ToArray();
            // I/O设置
            Setting.InputType = ((List<InputOutputListItem>)gcSetInput.DataSource).Select(x => repSetInputFunc.Items.IndexOf(x.Assign)).ToArray();
            Setting.OutputType = ((List<InputOutputListItem>)gcSetOutput.DataSource).Select(x => repSetOutputFunc.Items.IndexOf(x.Assign)).ToArray();
            // 通讯设置
            Setting.SerialStateMode = setNet1.Checked;
            Setting.ExternalTriggerMode = setNet2.Checked;
            Setting.SerialMode = new[] {
                setNet3.SelectedIndex,
                setNet5.SelectedIndex,
            };
            Setting.SerialBaud = new[] {
                setNet4.SelectedIndex,
                setNet6.SelectedIndex,
            };
            Setting.EthernetStateMode = setNet7.Checked;
            // Each address text must split on '.' into at least four parts, or indexing throws
            // IndexOutOfRangeException. A part that is not a number makes Convert.ToInt32 throw
            // FormatException.
            Setting.NetInfo = new[,] {
                {
                    Convert.ToInt32(setNet8.Text.Split('.')[0]),
                    Convert.ToInt32(setNet8.Text.Split('.')[1]),
                    Convert.ToInt32(setNet8.Text.Split('.')[2]),
                    Convert.ToInt32(setNet8.Text.Split('.')[3]),
                },
                {
                    Convert.ToInt32(setNet9.Text.Split('.')[0]),
                    Convert.ToInt32(setNet9.Text.Split('.')[1]),
                    Convert.ToInt32(setNet9.Text.Split('.')[2]),
                    Convert.ToInt32(setNet9.Text.Split('.')[3]),
                },
                {
                    Convert.ToInt32(setNet10.Text.Split('.')[0]),
                    Convert.ToInt32(setNet10.Text.Split('.')[1]),
                    Convert.ToInt32(setNet10.Text.Split('.')[2]),
                    Convert.ToInt32(setNet10.Text.Split('.')[3]),
                }
            };
            Setting.Port = (int)setNet11.Value;
            // Reads back the list that UpdateSet gave the grid, including any rows edited in the
            // grid.
            var list_b = (List<BarcodeItem>)gcBarcode.DataSource;
            Setting.Barcode = new List<string>(list_b.Select(x => x.Barcode));
            // The job is shown one-based, so the 1 that UpdateSet adds is taken off again.
            Setting.BarNo = new List<int>(list_b.Select(x => x.Job - 1));
            Setting.BarStart = new List<int>(list_b.Select(x => x.Start));
            Setting.BarEnd = new List<int>(list_b.Select(x => x.End));
            // 其他设置
            Setting.RestPos = setOther1.Text.Split('-').Select(int.Parse).ToArray();
            Setting.Volume = (int)setOther2.Value;
            Setting.SoundName = new[] { setOther3.Text, setOther4.Text, setOther5.Text };
            Setting.Language = setOther6.SelectedIndex;
            // Trim drops spaces before and after the password.
            Setting.Password = setOther7.Text.Trim();
        }
        #endregion

        #region 方法: 报告事件
        /// <summary>
        /// The values layout is: 0 job number, 1 step number, 2 and 3 job counters, 4 and 5 step
        /// counters, 6 position state, 7 and 8 I/O bits, 9 to 12 saved ADC values, 13 to 16 current
        /// ADC values, and 17 to 20 flags. At least 21 entries are needed. Invoke runs the block on
        /// the form's thread and blocks the caller until it finishes.
        /// </summary>
        private void UpdateMor(IReadOnlyList<int> values)
        {
            Invoke((EventHandler)((_, _) =>
            {
                if (cbStepCount.Checked)
                {
                    lbTotScrew.Text = $@"{values[4]}";
                    // In count-up mode the label shows the number done as total minus remaining.
                    // For example, a total of 8 with 3 left shows 5. Otherwise it shows the
                    // remaining value as it is. The else branch does the same with the job
                    // counters, values[2] and values[3], instead of the step counters, values[4]
                    // and values[5].
                    lbCurScrew.Text = cbCountUp.Checked ? $@"{values[4] - values[5]}" : $@"{values[5]}";

                }
                else
                {
                    lbTotScrew.Text = $@"{values[2]}";
                    lbCurScrew.Text = cbCountUp.Checked ? $@"{values[2] - values[3]}" : $@"{values[3]}";
                }

                tbSaveAdc1.Text = $@"{values[9]}";
                tbSaveAdc2.Text = $@"{values[10]}";
                tbSaveAdc3.Text = $@"{values[11]}";
                tbSaveAdc4.Text = $@"{values[12]}";
                tbCurAdc1.Text = $@"{values[13]}";
                tbCurAdc2.Text = $@"{values[14]}";
                tbCurAdc3.Text = $@"{values[15]}";
                tbCurAdc4.Text = $@"{values[16]}";
                // Shows the low 16 bits as binary, padded to 16 digits. For example, 5 becomes
                // 0000000000000101.
                tbInputState.Text = Convert.ToString(values[7] & 0xFFFF, 2).PadLeft(16, '0');
                tbOutputState.Text = Convert.ToString(values[8] & 0xFFFF, 2).PadLeft(16, '0');
                // Any positive value checks the box, and zero or a negative value clears it.
                ceWorkPiece.Checked = values[17] > 0;
                ceToolAlarm.Checked = values[18] > 0;
                ceDReverse.Checked = values[19] > 0;
                ceDLock.Checked = values[20] > 0;
                tbJobNo.Text = $@"{values[0]}";
                tbStepNo.Text = $@"{values[1]}";
                // values[6] is one-based, so a value of 3 uses entry 2. Only values from 1 to
                // _posStateColor.Length - 1 are mapped this way; every other value shows entry 6.
                if (values[6] > 0 && values[6] < _posStateColor.Length)
                {
                    tbPosState.Properties.AppearanceReadOnly.ForeColor = _posStateColor[values[6] - 1];
                    tbPosState.Text = _posState[values[6] - 1];
                }
                else
                {
                    tbPosState.Properties.AppearanceReadOnly.ForeColor = _posStateColor[6];
                    tbPosState.Text = _posState[6];
                }
            }));
        }
        #endregion

        #region 方法: 拧紧事件
        /// <summary>
        /// Arrays whose length is not exactly 52 are ignored. values[0] is the event number, and a
        /// number equal to EventIndex is skipped, so repeated reports of the same event are listed
        /// once.
        /// </summary>
        private void EventMor(IReadOnlyList<int> values)
        {
            if (values.Count != 52) return;
            if (values[0] != EventIndex)
            {
                // EventIndex is updated before the UI check, so an event later dropped for its
                // zero time still counts as seen.
                EventIndex = values[0];
                var result = new EventResult
                {
                    no = values[0],
                    date = $@"{values[4]}:{values[5]}:{values[6]}",
                    jobNo = values[7],
                    stepNo = values[8],
                    stepType = (StepType)values[9],   // 枚举转换数类型
                    actionType = (EventResult.ActionType)values[10],
                    actionResult = values[11],
                    error = values[12],
                    jobTotal = values[13],
                    jobCur = values[14],
                    stepTotal = values[15],
                    stepCur = values[16],
                    ch1 = (short)values[17],
                    ch2 = (short)values[18],
                    ch3 = (short)values[19],
                    ch4 = (short)values[20],
                };
                // A zero first barcode byte means the event has no barcode, and result.barcode
                // keeps its default. Otherwise all 31 values are cut to bytes and decoded as
                // ASCII; the zero bytes that pad it are dropped and Trim removes the spaces.
                if (values[21] > 0)
                {
                    // Reads values[21] to values[51], which is exactly the rest of the 52-entry
                    // array. The byte cast keeps each value's low 8 bits.
                    var data = new byte[31];
                    for (var i = 0; i < data.Length; i++)
                        data[i] = (byte)values[21 + i];
                    result.barcode = System.Text.Encoding.ASCII.GetString(data).Replace("\0", "").Trim();
                }

                Invoke((EventHandler)((_, _) =>
                {
                    // The list is created on the form's thread the first time an event arrives.
                    EventList ??= new List<EventResult>();
                    // An event whose time is 0:0:0 is treated as empty and is not listed.
                    if (result.date == "0:0:0") return;
                    // The newest event goes first, at index 0.
                    EventList.Insert(0, result);
                    // The same list object is assigned again, and RefreshDataSource makes the grid
                    // redraw its new rows.
                    gcResult.DataSource = EventList;
                    gcResult.RefreshDataSource();
                }));
            }
        }
        #endregion

        #region 方法: 作业文件
        /// <summary>
        /// Makes the work folder's subfolders that are missing.
        /// </summary>
        private void CheckFolders()
        {
            // Directory.CreateDirectory does nothing for a folder that already exists and also
            // creates FolderPath if it is missing, so repeated calls only add what is absent.
            foreach (var name in new[] { ProgramName, SoundName, ImageName, LogName })
                Directory.CreateDirectory(Path.Combine(FolderPath, name));
        }

        /// <summary>
        /// The jobs in the Programs folder, in job-number order, each under its file's name.
        /// </summary>
        private List<JobListItem> InitJobList()
        {
            var list = new List<JobListItem>();
            foreach (var file in Directory.GetFiles(Path.Combine(FolderPath, ProgramName), "*.job"))
            {
                // Opens each file read-only and reads only its first JobHeader.Size bytes. A
                // shorter file passes fewer bytes to JobHeader. The using declarations close the
                // file at the end of each loop pass.
                using var f = new FileStream(file, FileMode.Open, FileAccess.Read);
                using var br = new BinaryReader(f);
                var header = new JobHeader(new List<byte>(br.ReadBytes(JobHeader.Size)));
                list.Add(new JobListItem
                {
                    Index = header.JobNo, Name = Path.GetFileNameWithoutExtension(file),
                    StepCount = header.StepCount, ScrewCount = header.ScrewCount
                });
            }

            // OrderBy is a stable sort, so files with equal job numbers keep the order in which
            // GetFiles returned them.
            return list.OrderBy(x => x.Index).ToList();
        }

        /// <summary>
        /// The lowest job number from 1 that no job has.
        /// </summary>
        private int GetEmptyJobNo()
        {
            // Reads every job file's header again. For example, used numbers {1, 2, 4} give 3.
            var used = InitJobList().Select(x => x.Index).ToList();
            var no = 1;
            while (used.Contains(no)) no++;
            return no;
        }

        /// <summary>
        /// NewJob001, NewJob002, ...: the first that no job file has.
        /// </summary>
        private string GetEmptyJobName()
        {
            // D03 pads to three digits, so 7 gives NewJob007. Only file names are checked, not the
            // job numbers inside the files.
            var i = 1;
            while (File.Exists(Path.Combine(FolderPath, ProgramName, $"NewJob{i:D03}.job"))) i++;
            return $"NewJob{i:D03}";
        }

        private static int GetAllScrew(Job job)
        {
            // Sums ScrewCount over the fastening steps only, and other step types are ignored. A
            // job with no fastening steps gives 0.
            return job.Body.Bodies.OfType<StepFastening>().Sum(x => x.ScrewCount);
        }

        private static IEnumerable<T> Swap<T>(IEnumerable<T> list, int a, int b)
        {
            // Copies the sequence first so the source is not changed. An index outside the list
            // throws ArgumentOutOfRangeException, and equal indexes return an unchanged copy.
            var result = list.ToList();
            (result[a], result[b]) = (result[b], result[a]);
            return result;
        }
        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Managed components are disposed only when disposing is true, that is, when Dispose
            // is called directly and not from a finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
