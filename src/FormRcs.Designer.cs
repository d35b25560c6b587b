using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Navigation;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using MelviRex.Tools;

namespace MelviRex
{
    partial class FormRcs
    {
        /// <summary>
        /// Each page is a flow of label-and-editor rows; the handlers find the buttons by Name.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            SuspendLayout();

            #region Ribbon
            ribbon = new RibbonControl { Name = "ribbon" };
            rbpMenu = new RibbonPage { Name = "rbpMenu", Text = "Menu" };
            rbpgConnection = new RibbonPageGroup { Name = "rbpgConnection", Text = "Connection" };
            rbpgFile = new RibbonPageGroup { Name = "rbpgFile", Text = "File" };
            rbpgMenu = new RibbonPageGroup { Name = "rbpgMenu", Text = "Menu" };
            rbbConIpAddr = new BarEditItem { Name = "rbbConIpAddr", Caption = "IP", Edit = repIpAddr = new RepositoryItemTextEdit(), EditValue = "127.0.0.1" };
            rbbConPort = new BarEditItem { Name = "rbbConPort", Caption = "Port", Edit = repPort = new RepositoryItemSpinEdit(), EditValue = 502 };
            rbbConnect = new BarButtonItem { Name = "rbbConnect", Caption = "Connect" };
            rbbConnect.ItemClick += rbbConnect_ItemClick;
            rbbSetFolder = MakeItem("rbbSetFolder", "Set folder");
            rbbOperation = MakeItem("rbbOperation", "Operation");
            rbbOperationEvent = MakeItem("rbbOperationEvent", "Event monitor");
            rbbJobMgr = MakeItem("rbbJobMgr", "Job manager");
            rbbSetting = MakeItem("rbbSetting", "Setting");
            rbpgConnection.ItemLinks.AddRange(new BarItem[] { rbbConIpAddr, rbbConPort, rbbConnect });
            rbpgFile.ItemLinks.Add(rbbSetFolder);
            rbpgMenu.ItemLinks.AddRange(new BarItem[] { rbbOperation, rbbOperationEvent, rbbJobMgr, rbbSetting });
            rbpMenu.Groups.AddRange(new[] { rbpgConnection, rbpgFile, rbpgMenu });
            ribbon.Pages.Add(rbpMenu);
            // Job manager and Setting wait for a folder; the live pages wait for a connection.
            rbbOperation.Enabled = false;
            rbbOperationEvent.Enabled = false;
            rbbJobMgr.Enabled = false;
            rbbSetting.Enabled = false;
            #endregion

            #region Empty, operation and event monitor
            navPageEmpty = MakePage("navPageEmpty", "Empty", MakeRow("Choose a work folder (File > Set folder), or connect to the station."));

            tbJobNo = MakeText("tbJobNo", true);
            tbStepNo = MakeText("tbStepNo", true);
            tbPosState = MakeText("tbPosState", true);
            lbTotScrew = MakeLabel("lbTotScrew", "0");
            lbCurScrew = MakeLabel("lbCurScrew", "0");
            cbCountUp = MakeCheck("cbCountUp", "Count up");
            cbStepCount = MakeCheck("cbStepCount", "Step count");
            tbSaveAdc1 = MakeText("tbSaveAdc1", true);
            tbSaveAdc2 = MakeText("tbSaveAdc2", true);
            tbSaveAdc3 = MakeText("tbSaveAdc3", true);
            tbSaveAdc4 = MakeText("tbSaveAdc4", true);
            tbCurAdc1 = MakeText("tbCurAdc1", true);
            tbCurAdc2 = MakeText("tbCurAdc2", true);
            tbCurAdc3 = MakeText("tbCurAdc3", true);
            tbCurAdc4 = MakeText("tbCurAdc4", true);
            tbInputState = MakeText("tbInputState", true);
            tbOutputState = MakeText("tbOutputState", true);
            ceWorkPiece = MakeCheck("ceWorkPiece", "Work piece");
            ceToolAlarm = MakeCheck("ceToolAlarm", "Tool alarm");
            ceDReverse = MakeCheck("ceDReverse", "Driver reverse");
            ceDLock = MakeCheck("ceDLock", "Driver lock");
            btReset = MakeButton("btReset", "Reset", btOperAction_Click);
            btJobReset = MakeButton("btJobReset", "Job reset", btOperAction_Click);
            btStepReset = MakeButton("btStepReset", "Step reset", btOperAction_Click);
            btNext = MakeButton("btNext", "Next", btOperAction_Click);
            btBack = MakeButton("btBack", "Back", btOperAction_Click);
            spinJobNo = MakeSpin("spinJobNo");
            btJobChange = MakeButton("btJobChange", "Job change", btOperAction_Click);
            navPageOperation = MakePage("navPageOperation", "Operation",
                MakeRow("Job", tbJobNo, "Step", tbStepNo, "Position", tbPosState),
                MakeRow("Total", lbTotScrew, "Current", lbCurScrew, cbCountUp, cbStepCount),
                MakeRow("Saved ch1-4", tbSaveAdc1, tbSaveAdc2, tbSaveAdc3, tbSaveAdc4),
                MakeRow("Current ch1-4", tbCurAdc1, tbCurAdc2, tbCurAdc3, tbCurAdc4),
                MakeRow("Inputs", tbInputState, "Outputs", tbOutputState),
                MakeRow(ceWorkPiece, ceToolAlarm, ceDReverse, ceDLock),
                MakeRow(btReset, btJobReset, btStepReset, btNext, btBack),
                MakeRow("Job", spinJobNo, btJobChange));

            gcResult = MakeGrid("gcResult", gvResult = new GridView { Name = "gvResult", OptionsBehavior = { Editable = false } },
                colNo = MakeColumn("colNo", "No", "no"),
                colTime = MakeColumn("colTime", "Time", "date"),
                colEventJobNo = MakeColumn("colEventJobNo", "Job", "jobNo"),
                colEventStepNo = MakeColumn("colEventStepNo", "Step", "stepNo"),
                colEventStepType = MakeColumn("colEventStepType", "Step type", "stepType"),
                colActionType = MakeColumn("colActionType", "Action", "actionType"),
                colActionResult = MakeColumn("colActionResult", "Result", "actionResult"),
                colError = MakeColumn("colError", "Error", "error"),
                colJobTotal = MakeColumn("colJobTotal", "Job total", "jobTotal"),
                colJobCur = MakeColumn("colJobCur", "Job current", "jobCur"),
                colStepTotal = MakeColumn("colStepTotal", "Step total", "stepTotal"),
                colStepCur = MakeColumn("colStepCur", "Step current", "stepCur"),
                colch1 = MakeColumn("colch1", "Ch1", "ch1"),
                colch2 = MakeColumn("colch2", "Ch2", "ch2"),
                colch3 = MakeColumn("colch3", "Ch3", "ch3"),
                colch4 = MakeColumn("colch4", "Ch4", "ch4"),
                colbarcode = MakeColumn("colbarcode", "Barcode", "barcode"));
            gcResult.Width = 980;
            navPageEventMor = MakePage("navPageEventMor", "Event monitor", gcResult);
            #endregion

            #region Job manager and step manager
            gcJobMgr = MakeGrid("gcJobMgr", gvJobMgr = new GridView { Name = "gvJobMgr", OptionsBehavior = { Editable = false } },
                colJobNo = MakeColumn("colJobNo", "No", "Index"),
                colJobName = MakeColumn("colJobName", "Name", "Name"),
                colJobStep = MakeColumn("colJobStep", "Steps", "StepCount"),
                colJobScrew = MakeColumn("colJobScrew", "Screws", "ScrewCount"));
            btJobNew = MakeButton("btJobNew", "New", btJobItems_Click);
            btJobCopy = MakeButton("btJobCopy", "Copy", btJobItems_Click);
            btJobEdit = MakeButton("btJobEdit", "Edit", btJobItems_Click);
            btJobDelete = MakeButton("btJobDelete", "Delete", btJobItems_Click);
            btJobUp = MakeButton("btJobUp", "Up", btJobMove_Click);
            btJobDown = MakeButton("btJobDown", "Down", btJobMove_Click);
            navPageJobMgr = MakePage("navPageJobMgr", "Job manager", gcJobMgr,
                MakeRow(btJobNew, btJobCopy, btJobEdit, btJobDelete, btJobUp, btJobDown));

            lbJobName = MakeLabel("lbJobName", "Job name");
            tbJobName = MakeText("tbJobName");
            lbJobIndex = MakeLabel("lbJobIndex", "Job number");
            spinJobIndex = MakeSpin("spinJobIndex");
            btJobSave = MakeButton("btJobSave", "Save", btJobConfirm_Click);
            btJobCancel = MakeButton("btJobCancel", "Cancel", btJobConfirm_Click);
            gcStepMgr = MakeGrid("gcStepMgr", gvStepMgr = new GridView { Name = "gvStepMgr", OptionsBehavior = { Editable = false } },
                colStepNo = MakeColumn("colStepNo", "No", "Index"),
                colStepName = MakeColumn("colStepName", "Name", "Name"),
                colStepType = MakeColumn("colStepType", "Type", "Type"));
            btNewFastening = MakeButton("btNewFastening", "New fastening", btStepNew_Click);
            btNewInput = MakeButton("btNewInput", "New input", btStepNew_Click);
            btNewOutput = MakeButton("btNewOutput", "New output", btStepNew_Click);
            btNewDelay = MakeButton("btNewDelay", "New delay", btStepNew_Click);
            btNewMessage = MakeButton("btNewMessage", "New message", btStepNew_Click);
            btStepEdit = MakeButton("btStepEdit", "Edit", btStepItems_Click);
            btStepCopy = MakeButton("btStepCopy", "Copy", btStepItems_Click);
            btStepDelete = MakeButton("btStepDelete", "Delete", btStepItems_Click);
            btStepUp = MakeButton("btStepUp", "Up", btStepMove_Click);
            btStepDown = MakeButton("btStepDown", "Down", btStepMove_Click);
            navPageStepMgr = MakePage("navPageStepMgr", "Step manager",
                MakeRow(lbJobName, tbJobName, lbJobIndex, spinJobIndex, btJobSave, btJobCancel),
                gcStepMgr,
                MakeRow(btNewFastening, btNewInput, btNewOutput, btNewDelay, btNewMessage),
                MakeRow(btStepEdit, btStepCopy, btStepDelete, btStepUp, btStepDown));
            #endregion

            #region Step pages
            tbStepNameFasten = MakeText("tbStepNameFasten", maxLength: 32);
            btStepSaveFasten = MakeButton("btStepSaveFasten", "Save", btStepConfirm_Click);
            btStepCancelFasten = MakeButton("btStepCancelFasten", "Cancel", btStepConfirm_Click);
            btPosPrev = MakeButton("btPosPrev", "Prev", btPosItems_Click);
            spinPosIndex = MakeSpin("spinPosIndex");
            spinPosTotal = MakeSpin("spinPosTotal");
            btPosNext = MakeButton("btPosNext", "Next", btPosItems_Click);
            btPosApply = MakeButton("btPosApply", "Apply", btPosItems_Click);
            btPosDelete = MakeButton("btPosDelete", "Delete", btPosItems_Click);
            btPosReset = MakeButton("btPosReset", "Reset", btPosItems_Click);
            tbSavedCh1 = MakeSpin("tbSavedCh1");
            tbSavedCh2 = MakeSpin("tbSavedCh2");
            tbSavedCh3 = MakeSpin("tbSavedCh3");
            tbSavedCh4 = MakeSpin("tbSavedCh4");
            tbZoneCh1 = MakeSpin("tbZoneCh1");
            tbZoneCh2 = MakeSpin("tbZoneCh2");
            tbZoneCh3 = MakeSpin("tbZoneCh3");
            tbZoneCh4 = MakeSpin("tbZoneCh4");
            tbOkCh1 = MakeSpin("tbOkCh1");
            tbOkCh2 = MakeSpin("tbOkCh2");
            tbOkCh3 = MakeSpin("tbOkCh3");
            tbOkCh4 = MakeSpin("tbOkCh4");
            tbFastenMin = MakeSpin("tbFastenMin");
            tbFastenTime = MakeSpin("tbFastenTime");
            tbFastenMax = MakeSpin("tbFastenMax");
            tbTighteJob = MakeSpin("tbTighteJob");
            tbRetightJob = MakeSpin("tbRetightJob");
            cbPickUp1 = MakeCheck("cbPickUp1", "Pick-up 1");
            cbPickUp2 = MakeCheck("cbPickUp2", "Pick-up 2");
            rgFastenDriver = MakeRadio("rgFastenDriver", "Main driver", "Sub driver");
            toggleNonSeq = new ToggleSwitch { Name = "toggleNonSeq", Text = "Non-sequential" };
            cbIsPosImg = MakeCheck("cbIsPosImg", "On image");
            spinPosX = MakeSpin("spinPosX");
            spinPosY = MakeSpin("spinPosY");
            btFastenImgSel = MakeButton("btFastenImgSel", "Position image", btFastenImgSel_Click);
            navPageStepFastening = MakePage("navPageStepFastening", "Fastening step",
                MakeRow("Step name", tbStepNameFasten, btStepSaveFasten, btStepCancelFasten),
                MakeRow("Position", btPosPrev, spinPosIndex, "of", spinPosTotal, btPosNext, btPosApply, btPosDelete, btPosReset),
                MakeRow("Value ch1-4", tbSavedCh1, tbSavedCh2, tbSavedCh3, tbSavedCh4),
                MakeRow("Area tolerance", tbZoneCh1, tbZoneCh2, tbZoneCh3, tbZoneCh4),
                MakeRow("OK tolerance", tbOkCh1, tbOkCh2, tbOkCh3, tbOkCh4),
                MakeRow("Time min", tbFastenMin, "fastening", tbFastenTime, "max", tbFastenMax),
                MakeRow("Preset tighten", tbTighteJob, "retighten", tbRetightJob),
                MakeRow(cbPickUp1, cbPickUp2, "Driver", rgFastenDriver, toggleNonSeq),
                MakeRow(cbIsPosImg, "X", spinPosX, "Y", spinPosY, btFastenImgSel));

            tbStepNameInput = MakeText("tbStepNameInput", maxLength: 32);
            gInputType = MakeRadio("gInputType", Enum.GetNames(typeof(InputType)));
            gcInput = MakeGrid("gcInput", gvInput = new GridView { Name = "gvInput" },
                colInputNo = MakeColumn("colInputNo", "No", "No", allowEdit: false),
                colInputFunction = MakeColumn("colInputFunction", "Function", "Function", allowEdit: false),
                colInputAssign = MakeColumn("colInputAssign", "Assign", "Assign", repInputAssign = new RepositoryItemCheckEdit()));
            btStepSaveInput = MakeButton("btStepSaveInput", "Save", btStepConfirm_Click);
            btStepCancelInput = MakeButton("btStepCancelInput", "Cancel", btStepConfirm_Click);
            navPageStepInput = MakePage("navPageStepInput", "Input step",
                MakeRow("Step name", tbStepNameInput, btStepSaveInput, btStepCancelInput),
                MakeRow("Type", gInputType), gcInput);

            tbStepNameOutput = MakeText("tbStepNameOutput", maxLength: 32);
            spinOutputTime = MakeSpin("spinOutputTime");
            repOutAssign = new RepositoryItemComboBox();
            repOutAssign.Items.AddRange(Enum.GetNames(typeof(OutputType)));
            gcOutput = MakeGrid("gcOutput", gvOutput = new GridView { Name = "gvOutput" },
                colOutNo = MakeColumn("colOutNo", "No", "No", allowEdit: false),
                colOutFunction = MakeColumn("colOutFunction", "Function", "Function", allowEdit: false),
                colOutAssign = MakeColumn("colOutAssign", "Type", "Assign", repOutAssign));
            btStepSaveOutput = MakeButton("btStepSaveOutput", "Save", btStepConfirm_Click);
            btStepCancelOutput = MakeButton("btStepCancelOutput", "Cancel", btStepConfirm_Click);
            navPageStepOutput = MakePage("navPageStepOutput", "Output step",
                MakeRow("Step name", tbStepNameOutput, btStepSaveOutput, btStepCancelOutput),
                MakeRow("Time", spinOutputTime), gcOutput);

            tbStepNameDelay = MakeText("tbStepNameDelay", maxLength: 32);
            cbDelayType = MakeCombo("cbDelayType", Enum.GetNames(typeof(DelayType)));
            spinDelayTime = MakeSpin("spinDelayTime");
            tbDelayBarcode = MakeText("tbDelayBarcode", maxLength: 32);
            spinDelayStart = MakeSpin("spinDelayStart");
            spinDelayEnd = MakeSpin("spinDelayEnd");
            btStepSaveDelay = MakeButton("btStepSaveDelay", "Save", btStepConfirm_Click);
            btStepCancelDelay = MakeButton("btStepCancelDelay", "Cancel", btStepConfirm_Click);
            navPageStepDelay = MakePage("navPageStepDelay", "Delay step",
                MakeRow("Step name", tbStepNameDelay, btStepSaveDelay, btStepCancelDelay),
                MakeRow("Type", cbDelayType, "Time", spinDelayTime),
                MakeRow("Barcode", tbDelayBarcode, "Start", spinDelayStart, "End", spinDelayEnd));

            tbStepNameMessage = MakeText("tbStepNameMessage", maxLength: 32);
            cbIsTextMsg = MakeCheck("cbIsTextMsg", "Text message");
            tbTextMsg1 = MakeText("tbTextMsg1", maxLength: 32);
            tbTextMsg2 = MakeText("tbTextMsg2", maxLength: 32);
            tbTextMsg3 = MakeText("tbTextMsg3", maxLength: 32);
            cbIsImgMsg = MakeCheck("cbIsImgMsg", "Image message");
            tbImgMsg = new ButtonEdit { Name = "tbImgMsg", Properties = { MaxLength = 32 } };
            btStepSaveMessage = MakeButton("btStepSaveMessage", "Save", btStepConfirm_Click);
            btStepCancelMessage = MakeButton("btStepCancelMessage", "Cancel", btStepConfirm_Click);
            navPageStepMessage = MakePage("navPageStepMessage", "Message step",
                MakeRow("Step name", tbStepNameMessage, btStepSaveMessage, btStepCancelMessage),
                MakeRow(cbIsTextMsg, tbTextMsg1, tbTextMsg2, tbTextMsg3),
                MakeRow(cbIsImgMsg, tbImgMsg));
            #endregion

            #region Settings
            btSetOperation = MakeButton("btSetOperation", "Operation", btSetItems_Click);
            btSetEncoder = MakeButton("btSetEncoder", "Encoder", btSetItems_Click);
            btSetInput = MakeButton("btSetInput", "Input", btSetItems_Click);
            btSetOutput = MakeButton("btSetOutput", "Output", btSetItems_Click);
            btSetNetwork = MakeButton("btSetNetwork", "Network", btSetItems_Click);
            btSetOther = MakeButton("btSetOther", "Other", btSetItems_Click);
            btSetPrev = MakeButton("btSetPrev", "Prev", btSetItems_Click);
            btSetNext = MakeButton("btSetNext", "Next", btSetItems_Click);
            btSetSave = MakeButton("btSetSave", "Save", btSetConfirm_Click);
            btSetCancel = MakeButton("btSetCancel", "Cancel", btSetConfirm_Click);
            btSetLoadDevice = MakeButton("btSetLoadDevice", "Load from device", btSetDevice_Click);
            btSetSaveDevice = MakeButton("btSetSaveDevice", "Save to device", btSetDevice_Click);
            btSetLoadDevice.Enabled = false;
            btSetSaveDevice.Enabled = false;

            setOper1 = MakeRadio("setOper1", "Type 1", "Type 2", "Type 3", "Type 4");
            setOper2 = MakeCheck("setOper2", "Counting up");
            setOper3 = MakeCheck("setOper3", "Counting steps");
            setOper4 = MakeCheck("setOper4", "Torque binary");
            setOper5 = MakeCheck("setOper5", "Job select binary");
            setOper6 = MakeSpin("setOper6");
            setOper7 = MakeCheck("setOper7", "Skip without password");
            setOper8 = MakeCheck("setOper8", "Back without password");
            setOper9 = MakeCheck("setOper9", "Reset without password");
            setOper11 = MakeCheck("setOper11", "Job select without password");
            setOper12 = MakeCheck("setOper12", "Job reset display");
            navSetPageOper12 = MakePage("navSetPageOper12", "Operation 1-2",
                MakeRow("Tool type", setOper1), MakeRow(setOper2, setOper3, setOper4, setOper5),
                MakeRow("Default job", setOper6), MakeRow(setOper7, setOper8, setOper9, setOper11, setOper12));
            setOper13 = MakeSpin("setOper13");
            setOper14 = MakeSpin("setOper14");
            setOper15 = MakeSpin("setOper15");
            setOper16 = MakeSpin("setOper16");
            setOper17 = MakeSpin("setOper17");
            setOper18 = MakeSpin("setOper18");
            setOper19 = MakeCheck("setOper19", "Skip NG tightening");
            setOper20 = MakeCheck("setOper20", "Fastening NG signal on skip");
            setOper21 = MakeSpin("setOper21");
            setOper22 = MakeCheck("setOper22", "Job restart");
            setOper23 = MakeCheck("setOper23", "Store logs");
            setOper24 = MakeCheck("setOper24", "Skip fastening step");
            navSetPageOper345 = MakePage("navSetPageOper345", "Operation 3-5",
                MakeRow("Fastening time min", setOper13, "max", setOper14),
                MakeRow("Start trigger release", setOper15, "Temporary position loss", setOper16),
                MakeRow("Judging time", setOper17, "Retighten count", setOper18, "Auto reset", setOper21),
                MakeRow(setOper19, setOper20), MakeRow(setOper22, setOper23, setOper24));

            setEnc1 = MakeCheck("setEnc1", "Ch1");
            setEnc2 = MakeCheck("setEnc2", "Ch2");
            setEnc3 = MakeCheck("setEnc3", "Ch3");
            setEnc4 = MakeCheck("setEnc4", "Ch4");
            setEnc5 = MakeSpin("setEnc5");
            setEnc6 = MakeSpin("setEnc6");
            setEnc7 = MakeSpin("setEnc7");
            setEnc8 = MakeSpin("setEnc8");
            setEnc9 = MakeSpin("setEnc9");
            setEnc10 = MakeSpin("setEnc10");
            setEnc11 = MakeSpin("setEnc11");
            setEnc12 = MakeSpin("setEnc12");
            setEnc13 = MakeCheck("setEnc13", "Pick-up 1 ch1");
            setEnc14 = MakeCheck("setEnc14", "Pick-up 1 ch2");
            setEnc15 = MakeCheck("setEnc15", "Pick-up 2 ch1");
            setEnc16 = MakeCheck("setEnc16", "Pick-up 2 ch2");
            setEnc17 = MakeSpin("setEnc17");
            setEnc18 = MakeSpin("setEnc18");
            setEnc19 = MakeSpin("setEnc19");
            setEnc20 = MakeSpin("setEnc20");
            setEnc21 = MakeSpin("setEnc21");
            setEnc22 = MakeSpin("setEnc22");
            setEnc23 = MakeSpin("setEnc23");
            setEnc24 = MakeSpin("setEnc24");
            setEnc25 = MakeText("setEnc25");
            navSetPageEnc12 = MakePage("navSetPageEnc12", "Encoder 1-2",
                MakeRow("Channels", setEnc1, setEnc2, setEnc3, setEnc4),
                MakeRow("Area zone", setEnc5, setEnc6, setEnc7, setEnc8),
                MakeRow("OK zone", setEnc9, setEnc10, setEnc11, setEnc12),
                MakeRow(setEnc13, setEnc17, setEnc21), MakeRow(setEnc14, setEnc18, setEnc22),
                MakeRow(setEnc15, setEnc19, setEnc23), MakeRow(setEnc16, setEnc20, setEnc24),
                MakeRow("Zero point", setEnc25));

            repSetInputFunc = new RepositoryItemComboBox();
            repSetInputFunc.Items.AddRange(MakeFunctions());
            gcSetInput = MakeGrid("gcSetInput", gvSetInput = new GridView { Name = "gvSetInput" },
                colSetInputNo = MakeColumn("colSetInputNo", "Input", "No", allowEdit: false),
                colSetInputFunc = MakeColumn("colSetInputFunc", "Function", "Assign", repSetInputFunc));
            navSetPageInput = MakePage("navSetPageInput", "Input", gcSetInput);
            repSetOutputFunc = new RepositoryItemComboBox();
            repSetOutputFunc.Items.AddRange(MakeFunctions());
            gcSetOutput = MakeGrid("gcSetOutput", gvSetOutput = new GridView { Name = "gvSetOutput" },
                colSetOutputNo = MakeColumn("colSetOutputNo", "Output", "No", allowEdit: false),
                colSetOutputFunc = MakeColumn("colSetOutputFunc", "Function", "Assign", repSetOutputFunc));
            navSetPageOutput = MakePage("navSetPageOutput", "Output", gcSetOutput);

            setNet1 = MakeCheck("setNet1", "Serial");
            setNet2 = MakeCheck("setNet2", "External trigger");
            setNet3 = MakeCombo("setNet3", "Mode 1", "Mode 2", "Mode 3", "Mode 4");
            setNet4 = MakeCombo("setNet4", "9600", "19200", "38400", "57600", "115200");
            setNet5 = MakeCombo("setNet5", "Mode 1", "Mode 2", "Mode 3", "Mode 4");
            setNet6 = MakeCombo("setNet6", "9600", "19200", "38400", "57600", "115200");
            setNet7 = MakeCheck("setNet7", "Ethernet");
            setNet8 = MakeText("setNet8");
            setNet9 = MakeText("setNet9");
            setNet10 = MakeText("setNet10");
            setNet11 = MakeSpin("setNet11");
            navSetPageNet1 = MakePage("navSetPageNet1", "Network 1",
                MakeRow(setNet1, setNet2),
                MakeRow("Serial 1 mode", setNet3, "baud", setNet4),
                MakeRow("Serial 2 mode", setNet5, "baud", setNet6),
                MakeRow(setNet7, "Address", setNet8, "Mask", setNet9, "Gateway", setNet10, "Port", setNet11));
            gcBarcode = MakeGrid("gcBarcode", gvBarcode = new GridView { Name = "gvBarcode" },
                colBarNo = MakeColumn("colBarNo", "No", "No", allowEdit: false),
                colBarBarcode = MakeColumn("colBarBarcode", "Barcode", "Barcode", repBarcode = new RepositoryItemTextEdit { MaxLength = 32 }),
                colBarJob = MakeColumn("colBarJob", "Job", "Job", repJob = new RepositoryItemSpinEdit()),
                colBarStart = MakeColumn("colBarStart", "Start", "Start", repStartEnd = new RepositoryItemSpinEdit()),
                colBarEnd = MakeColumn("colBarEnd", "End", "End", repStartEnd));
            gcBarcode.Height = 400;
            navSetPageNet2 = MakePage("navSetPageNet2", "Network 2", gcBarcode);

            setOther1 = MakeText("setOther1");
            setOther2 = new TrackBarControl { Name = "setOther2", Properties = { Maximum = 100 } };
            setOther3 = new ButtonEdit { Name = "setOther3", Properties = { MaxLength = 32 } };
            setOther4 = new ButtonEdit { Name = "setOther4", Properties = { MaxLength = 32 } };
            setOther5 = new ButtonEdit { Name = "setOther5", Properties = { MaxLength = 32 } };
            setOther6 = MakeCombo("setOther6", "English", "Korean", "Chinese");
            setOther7 = new ButtonEdit { Name = "setOther7", Properties = { MaxLength = 32 } };
            navSetPageOther = MakePage("navSetPageOther", "Other",
                MakeRow("Rest position", setOther1), MakeRow("Volume", setOther2),
                MakeRow("Sounds", setOther3, setOther4, setOther5),
                MakeRow("Language", setOther6), MakeRow("Password", setOther7));

            navSetFrame = new NavigationFrame { Name = "navSetFrame", Width = 980, Height = 440 };
            navSetFrame.Pages.AddRange(new[] { navSetPageOper12, navSetPageOper345, navSetPageEnc12, navSetPageInput, navSetPageOutput, navSetPageNet1, navSetPageNet2, navSetPageOther });
            navSetFrame.SelectedPage = navSetPageOper12;
            navPageSetting = MakePage("navPageSetting", "Setting",
                MakeRow(btSetOperation, btSetEncoder, btSetInput, btSetOutput, btSetNetwork, btSetOther),
                MakeRow(btSetPrev, btSetNext, btSetSave, btSetCancel, btSetLoadDevice, btSetSaveDevice),
                navSetFrame);
            #endregion

            navFrame = new NavigationFrame { Name = "navFrame", Dock = DockStyle.Fill };
            navFrame.Pages.AddRange(new[] { navPageEmpty, navPageOperation, navPageEventMor, navPageJobMgr, navPageStepMgr, navPageStepFastening, navPageStepInput, navPageStepOutput, navPageStepDelay, navPageStepMessage, navPageSetting });
            navFrame.SelectedPage = navPageEmpty;

            workTimer = new Timer(components) { Interval = 500 };
            workTimer.Tick += workTimer_Tick;

            ClientSize = new System.Drawing.Size(1024, 720);
            Controls.Add(navFrame);
            Controls.Add(ribbon);
            Name = "FormRcs";
            Load += FormRcs_Load;
            ResumeLayout(false);
        }

        #region Designer helpers
        private BarButtonItem MakeItem(string name, string caption)
        {
            var item = new BarButtonItem { Name = name, Caption = caption };
            item.ItemClick += rbbItems_ItemClick;
            return item;
        }

        private static SimpleButton MakeButton(string name, string text, EventHandler click)
        {
            var button = new SimpleButton { Name = name, Text = text };
            if (click != null) button.Click += click;
            return button;
        }

        private static LabelControl MakeLabel(string name, string text) => new LabelControl { Name = name, Text = text };

        private static TextEdit MakeText(string name, bool readOnly = false, int maxLength = 0) =>
            new TextEdit { Name = name, Properties = { ReadOnly = readOnly, MaxLength = maxLength } };

        private static SpinEdit MakeSpin(string name) => new SpinEdit { Name = name };

        private static CheckEdit MakeCheck(string name, string text) => new CheckEdit { Name = name, Text = text };

        private static ComboBoxEdit MakeCombo(string name, params object[] items)
        {
            var combo = new ComboBoxEdit { Name = name };
            combo.Properties.Items.AddRange(items);
            return combo;
        }

        private static RadioGroup MakeRadio(string name, params string[] items)
        {
            var radio = new RadioGroup { Name = name };
            radio.Properties.Items.AddRange(items.Select(x => new RadioGroupItem(null, x)).ToArray());
            return radio;
        }

        /// <summary>
        /// Function names of the station's inputs and outputs, by index.
        /// </summary>
        private static object[] MakeFunctions() =>
            new object[] { "None" }.Concat(Enumerable.Range(1, 15).Select(x => (object)$"Function {x}")).ToArray();

        private static GridControl MakeGrid(string name, GridView view, params GridColumn[] columns)
        {
            view.Columns.AddRange(columns);
            var grid = new GridControl { Name = name, MainView = view };
            view.GridControl = grid;
            return grid;
        }

        private static GridColumn MakeColumn(string name, string caption, string field, RepositoryItem edit = null, bool allowEdit = true) =>
            new GridColumn { Name = name, Caption = caption, FieldName = field, ColumnEdit = edit, OptionsColumn = { AllowEdit = allowEdit } };

        /// <summary>
        /// One row: each string becomes a label before the control that follows it.
        /// </summary>
        private static FlowLayoutPanel MakeRow(params object[] items)
        {
            var row = new FlowLayoutPanel { AutoSize = true, WrapContents = false };
            foreach (var item in items)
                row.Controls.Add(item as Control ?? new Label { Text = (string)item, AutoSize = true, Anchor = AnchorStyles.Left });
            return row;
        }

        private static NavigationPage MakePage(string name, string caption, params Control[] rows)
        {
            var page = new NavigationPage { Name = name, Caption = caption };
            page.Controls.AddRange(rows);
            return page;
        }
        #endregion
    }
}
