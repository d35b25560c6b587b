/*
 * Main window of a remote tool that connects over TCP to an IP address and port entered on the
 * ribbon, polls the remote end on a timer and shows what it sends back. FormRcs_Load creates the
 * TcpManager and attaches three callbacks. The Connect button starts or closes a connection, and
 * OnConnectionChanged turns the polling timer and the live-only buttons on or off to match. Each
 * timer tick sends a state request that depends on the page shown in navFrame. OnDataReceived
 * decodes Read replies into Setting and refreshes the settings view, and passes Monitor replies to
 * whichever live page is on screen, so the selected page decides both what is asked for and where
 * the answer goes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO.Compression;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using MelviRex.Tools;

namespace MelviRex
{
    public partial class FormRcs : DevExpress.XtraBars.Ribbon.RibbonForm
    {
        private const string ProgramName = "Programs";
        private const string SoundName = "Sounds";
        private const string ImageName = "Images";
       
        private const string LogName = "Logs";

        private IContainer components;
        private DevExpress.XtraBars.Ribbon.RibbonControl ribbon;
        private DevExpress.XtraBars.Ribbon.RibbonPage rbpSystem;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup rbpgView;
        private DevExpress.XtraBars.SkinPaletteRibbonGalleryBarItem skinPalette;
        private DevExpress.XtraBars.SkinDropDownButtonItem skinDropDownButtonItem1;
        private DevExpress.XtraBars.Ribbon.RibbonPage rbpMenu;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup rbpgMenu;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup rbpgConnection;
        private DevExpress.XtraBars.BarButtonItem rbbConnect;
        /// <summary>
        /// The connect handler reads this as text. An empty value makes ToString throw, and that is
        /// caught there.
        /// </summary>
        private DevExpress.XtraBars.BarEditItem rbbConIpAddr;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repIpAddr;
        /// <summary>
        /// The connect handler converts this with Convert.ToInt32, so an empty value becomes port 0
        /// rather than an error.
        /// </summary>
        private DevExpress.XtraBars.BarEditItem rbbConPort;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repPort;
        private DevExpress.XtraBars.BarButtonItem rbbOperation;
        private DevExpress.XtraBars.BarButtonItem rbbJobMgr;
        private DevExpress.XtraBars.BarButtonItem rbbSetting;
        /// <summary>
        /// The selected page is shared state. OnConnectionChanged moves it on disconnect,
        /// workTimer_Tick picks its request from it, and OnDataReceived uses it to route Monitor
        /// replies.
        /// </summary>
        private DevExpress.XtraBars.Navigation.NavigationFrame navFrame;
        private DevExpress.XtraBars.Navigation.NavigationPage navPageOperation;
        private DevExpress.XtraBars.Navigation.NavigationPage navPageJobMgr;
        private LabelControl lbTotScrew;
        private LabelControl lbCurScrew;
        private TextEdit tbSaveAdc4;
        private TextEdit tbSaveAdc3;
        private TextEdit tbSaveAdc2;
        private TextEdit tbSaveAdc1;
        private TextEdit tbCurAdc4;
        private TextEdit tbCurAdc3;
        private TextEdit tbCurAdc2;
        private TextEdit tbCurAdc1;
        private SimpleButton btStepReset;
        private SimpleButton btJobReset;
        private SimpleButton btNext;
        private SimpleButton btReset;
        private SimpleButton btBack;
        private DevExpress.XtraBars.BarButtonItem rbbSetFolder;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup rbpgFile;
        private DevExpress.XtraGrid.GridControl gcJobMgr;
        private DevExpress.XtraGrid.Views.Grid.GridView gvJobMgr;
        private SimpleButton btJobCopy;
        private SimpleButton btJobEdit;
        private SimpleButton btJobDelete;
        private SimpleButton btJobNew;
        private SimpleButton btJobDown;
        private SimpleButton btJobUp;
        private DevExpress.XtraGrid.Columns.GridColumn colJobNo;
        private DevExpress.XtraGrid.Columns.GridColumn colJobName;
        private DevExpress.XtraGrid.Columns.GridColumn colJobStep;
        private DevExpress.XtraGrid.Columns.GridColumn colJobScrew;
        private DevExpress.XtraBars.Navigation.NavigationPage navPageStepMgr;
        private DevExpress.XtraGrid.GridControl gcStepMgr;
        private DevExpress.XtraGrid.Views.Grid.GridView gvStepMgr;
        private DevExpress.XtraGrid.Columns.GridColumn colStepNo;
        private DevExpress.XtraGrid.Columns.GridColumn colStepName;
        private DevExpress.XtraGrid.Columns.GridColumn colStepType;
        private SimpleButton btStepCopy;
        private SimpleButton btStepDelete;
        private SimpleButton btStepDown;
        private SimpleButton btStepUp;
        private SimpleButton btStepEdit;
        private SpinEdit spinJobIndex;
        private SeparatorControl separatorControl1;
        private SimpleButton btNewMessage;
        private SimpleButton btNewDelay;
        private SimpleButton btNewOutput;
        private SimpleButton btNewInput;
        private SimpleButton btNewFastening;
        private DevExpress.XtraBars.Navigation.NavigationPage navPageStepFastening;
        private DevExpress.XtraBars.Navigation.NavigationPage navPageStepInput;
        private DevExpress.XtraBars.Navigation.NavigationPage navPageStepOutput;
        private DevExpress.XtraBars.Navigation.NavigationPage navPageStepMessage;
        private TextEdit tbJobName;
        private SimpleButton btJobCancel;
        private SimpleButton btJobSave;
        private SeparatorControl separatorControl2;
        private SimpleButton btPosNext;
        private SimpleButton btPosPrev;
        private SimpleButton btPosReset;
        private SimpleButton btPosDelete;
        private SimpleButton btPosApply;
        private SimpleButton btStepCancelFasten;
        private SimpleButton btStepSaveFasten;
        private TextEdit textEdit1;
        private TextEdit tbStepNameFasten;
        private SpinEdit tbOkCh4;
        private SpinEdit tbOkCh3;
        private SpinEdit tbOkCh2;
        private SpinEdit tbOkCh1;
        private SpinEdit tbZoneCh4;
        private SpinEdit tbZoneCh3;
        private SpinEdit tbZoneCh2;
        private SpinEdit tbZoneCh1;
        private SpinEdit tbSavedCh4;
        private SpinEdit tbSavedCh3;
        private SpinEdit tbSavedCh2;
        private SpinEdit tbSavedCh1;
        private SeparatorControl separatorControl4;
        private SpinEdit spinPosTotal;
        private SpinEdit spinPosIndex;
        private ToggleSwitch toggleNonSeq;
        private RadioGroup rgFastenDriver;
        private CheckEdit cbPickUp2;
        private CheckEdit cbPickUp1;
        private SpinEdit tbRetightJob;
        private SpinEdit tbTighteJob;
        private SpinEdit tbFastenMax;
        private SpinEdit tbFastenTime;
        private SpinEdit tbFastenMin;
        private TextEdit tbStepNameInput;
        private TextEdit textEdit3;
        private SimpleButton btStepCancelInput;
        private SimpleButton btStepSaveInput;
        private RadioGroup gInputType;
        private DevExpress.XtraGrid.GridControl gcInput;
        private DevExpress.XtraGrid.Views.Grid.GridView gvInput;
        private DevExpress.XtraGrid.Columns.GridColumn colInputNo;
        private DevExpress.XtraGrid.Columns.GridColumn colInputFunction;
        private DevExpress.XtraGrid.Columns.GridColumn colInputAssign;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repInputAssign;
        private LabelControl lbJobName;
        private LabelControl lbJobIndex;
        private TextEdit tbStepNameOutput;
        private TextEdit textEdit4;
        private SimpleButton btStepCancelOutput;
        private SimpleButton btStepSaveOutput;
        private TextEdit tbStepNameMessage;
        private TextEdit textEdit8;
        private SimpleButton btStepCancelMessage;
        private SimpleButton btStepSaveMessage;
        private SpinEdit spinOutputTime;
        private DevExpress.XtraBars.Navigation.NavigationPage navPageStepDelay;
        private TextEdit tbStepNameDelay;
        private TextEdit textEdit6;
        private SimpleButton btStepCancelDelay;
        private SimpleButton btStepSaveDelay;
        private DevExpress.XtraGrid.GridControl gcOutput;
        private DevExpress.XtraGrid.Views.Grid.GridView gvOutput;
        private DevExpress.XtraGrid.Columns.GridColumn colOutNo;
        private DevExpress.XtraGrid.Columns.GridColumn colOutFunction;
        private DevExpress.XtraGrid.Columns.GridColumn colOutAssign;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repOutAssign;
        private GroupControl groupControl6;
        private CheckEdit cbIsPosImg;
        private SpinEdit spinPosY;
        private SpinEdit spinPosX;
        private DevExpress.XtraBars.Navigation.NavigationPage navPageSetting;
        private SimpleButton btSetSave;
        private SimpleButton btSetCancel;
        private SeparatorControl separatorControl3;
        private SimpleButton btSetNetwork;
        private SimpleButton btSetOutput;
        private SimpleButton btSetInput;
        private SimpleButton btSetEncoder;
        private SimpleButton btSetOperation;
        private SimpleButton btSetOther;
        private DevExpress.XtraBars.Navigation.NavigationFrame navSetFrame;
        private SimpleButton btSetNext;
        private SimpleButton btSetPrev;
        private DevExpress.XtraBars.Navigation.NavigationPage navSetPageOper12;
        private RadioGroup setOper1;
        private SpinEdit setOper6;
        private CheckEdit setOper5;
        private CheckEdit setOper4;
        private CheckEdit setOper3;
        private CheckEdit setOper2;
        private SeparatorControl separatorControl5;
        private CheckEdit setOper12;
        private CheckEdit setOper11;
        private CheckEdit setOper9;
        private CheckEdit setOper8;
        private CheckEdit setOper7;
        private DevExpress.XtraBars.Navigation.NavigationPage navSetPageOper345;
        private SeparatorControl separatorControl6;
        private SpinEdit setOper17;
        private SpinEdit setOper16;
        private SpinEdit setOper15;
        private SpinEdit setOper14;
        private SpinEdit setOper13;
        private SpinEdit setOper18;
        private SpinEdit setOper21;
        private CheckEdit setOper20;
        private CheckEdit setOper19;
        private CheckEdit setOper24;
        private CheckEdit setOper23;
        private CheckEdit setOper22;
        private DevExpress.XtraBars.Navigation.NavigationPage navSetPageEnc12;
        private SeparatorControl separatorControl7;
        private CheckEdit setEnc4;
        private CheckEdit setEnc3;
        private CheckEdit setEnc2;
        private CheckEdit setEnc1;
        private SpinEdit setEnc9;
        private SpinEdit setEnc5;
        private SpinEdit setEnc8;
        private SpinEdit setEnc11;
        private SpinEdit setEnc7;
        private SpinEdit setEnc10;
        private SpinEdit setEnc6;
        private SpinEdit setEnc18;
        private SpinEdit setEnc17;
        private CheckEdit setEnc14;
        private SpinEdit setEnc22;
        private SpinEdit setEnc21;
        private TextEdit setEnc25;
        private SpinEdit setEnc24;
        private SpinEdit setEnc23;
        private SpinEdit setEnc20;
        private SpinEdit setEnc19;
        private CheckEdit setEnc16;
        private CheckEdit setEnc15;
        private SpinEdit setEnc12;
        private CheckEdit setEnc13;
        private DevExpress.XtraBars.Navigation.NavigationPage navSetPageInput;
        private DevExpress.XtraBars.Navigation.NavigationPage navSetPageOutput;
        private DevExpress.XtraGrid.GridControl gcSetInput;
        private DevExpress.XtraGrid.Views.Grid.GridView gvSetInput;
        private DevExpress.XtraGrid.Columns.GridColumn colSetInputNo;
        private DevExpress.XtraGrid.Columns.GridColumn colSetInputFunc;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repSetInputFunc;
        private DevExpress.XtraGrid.GridControl gcSetOutput;
        private DevExpress.XtraGrid.Views.Grid.GridView gvSetOutput;
        private DevExpress.XtraGrid.Columns.GridColumn colSetOutputNo;
        private DevExpress.XtraGrid.Columns.GridColumn colSetOutputFunc;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repSetOutputFunc;
        private DevExpress.XtraBars.Navigation.NavigationPage navSetPageNet1;
        private DevExpress.XtraBars.Navigation.NavigationPage navSetPageOther;
        private ComboBoxEdit setNet6;
        private ComboBoxEdit setNet5;
        private ComboBoxEdit setNet4;
        private ComboBoxEdit setNet3;
        private CheckEdit setNet2;
        private CheckEdit setNet1;
        private SeparatorControl separatorControl8;
        private TextEdit setNet8;
        private CheckEdit setNet7;
        private SpinEdit setNet11;
        private TextEdit setNet10;
        private TextEdit setNet9;
        private DevExpress.XtraBars.Navigation.NavigationPage navSetPageNet2;
        private DevExpress.XtraGrid.GridControl gcBarcode;
        private DevExpress.XtraGrid.Views.Grid.GridView gvBarcode;
        private DevExpress.XtraGrid.Columns.GridColumn colBarNo;
        private DevExpress.XtraGrid.Columns.GridColumn colBarBarcode;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repBarcode;
        private DevExpress.XtraGrid.Columns.GridColumn colBarJob;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repJob;
        private DevExpress.XtraGrid.Columns.GridColumn colBarStart;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repStartEnd;
        private DevExpress.XtraGrid.Columns.GridColumn colBarEnd;
        private SimpleButton simpleButton4;
        private SimpleButton simpleButton3;
        private TrackBarControl setOther2;
        private ButtonEdit setOther5;
        private ButtonEdit setOther4;
        private ButtonEdit setOther3;
        private ComboBoxEdit setOther6;
        private SeparatorControl separatorControl9;
        private ButtonEdit setOther7;
        /// <summary>
        /// OnConnectionChanged turns this on while a connection is up and off when it drops, so
        /// requests are only sent while connected. The type is the Windows Forms timer, so Tick
        /// runs on the UI thread.
        /// </summary>
        private Timer workTimer;
        private GroupControl groupControl7;
        private CheckEdit cbStepCount;
        private CheckEdit cbCountUp;
        private GroupControl groupControl8;
        private TextEdit tbOutputState;
        private TextEdit tbInputState;
        private TextEdit tbStepNo;
        private TextEdit tbJobNo;
        private TextEdit tbPosState;
        private GroupControl groupControl9;
        private SimpleButton btJobChange;
        private SpinEdit spinJobNo;
        private SimpleButton btSetSaveDevice;
        private SimpleButton btSetLoadDevice;
        private SimpleButton btFastenImgSel;
        private GroupControl groupControl10;
        private CheckEdit ceDLock;
        private CheckEdit ceDReverse;
        private CheckEdit ceToolAlarm;
        private CheckEdit ceWorkPiece;
        private DevExpress.XtraBars.Navigation.NavigationPage navPageEventMor;
        private DevExpress.XtraGrid.GridControl gcResult;
        private DevExpress.XtraGrid.Views.Grid.GridView gvResult;
        private DevExpress.XtraGrid.Columns.GridColumn colNo;
        private DevExpress.XtraGrid.Columns.GridColumn colTime;
        private DevExpress.XtraGrid.Columns.GridColumn colEventJobNo;
        private DevExpress.XtraGrid.Columns.GridColumn colEventStepNo;
        private DevExpress.XtraGrid.Columns.GridColumn colEventStepType;
        private DevExpress.XtraGrid.Columns.GridColumn colActionType;
        private DevExpress.XtraGrid.Columns.GridColumn colActionResult;
        private DevExpress.XtraGrid.Columns.GridColumn colError;
        private DevExpress.XtraGrid.Columns.GridColumn colJobTotal;
        private DevExpress.XtraGrid.Columns.GridColumn colJobCur;
        private DevExpress.XtraGrid.Columns.GridColumn colStepTotal;
        private DevExpress.XtraGrid.Columns.GridColumn colStepCur;
        private DevExpress.XtraGrid.Columns.GridColumn colch1;
        private DevExpress.XtraGrid.Columns.GridColumn colch2;
        private DevExpress.XtraGrid.Columns.GridColumn colch3;
        private DevExpress.XtraGrid.Columns.GridColumn colch4;
        private DevExpress.XtraGrid.Columns.GridColumn colbarcode;
        private DevExpress.XtraBars.BarButtonItem rbbOperationEvent;
        private DevExpress.XtraBars.Navigation.NavigationPage navPageEmpty;
        private GroupControl groupControl11;
        private SpinEdit spinDelayEnd;
        private SpinEdit spinDelayStart;
        private TextEdit tbDelayBarcode;
        private SpinEdit spinDelayTime;
        private ComboBoxEdit cbDelayType;
        private GroupControl groupControl5;
        private GroupControl groupControl12;
        private ButtonEdit tbImgMsg;
        private CheckEdit cbIsImgMsg;
        private GroupControl gcTextMsg;
        private TextEdit tbTextMsg3;
        private TextEdit tbTextMsg2;
        private TextEdit tbTextMsg1;
        private CheckEdit cbIsTextMsg;
        private TextEdit setOther1;
        
        /// <summary>
        /// Created in FormRcs_Load, so it is null until the form has loaded.
        /// </summary>
        private TcpManager TcpMgr { get; set; }
        private string FolderPath { get; set; }
        private Job JobInfo { get; set; }
        private Job.StepHeader StepInfo { get; set; }
        private Job.StepBody StepData { get; set; }

        private bool NewStep { get; set; } 
        private bool TempPos { get; set; }
        private bool EditState { get; set; }
        private int StepEditIndex { get; set; }
        private int PosEditIndex { get; set; }

        private int SetIndex { get; set; }
        private int SetSubIndex { get; set; }

        /// <summary>
        /// While this is null, Read replies are decoded and then dropped without updating anything.
        /// </summary>
        private SetInfo Setting { get; set; }

        private int EventIndex { get; set; }
        private List<EventResult> EventList { get; set; }

        /// <summary>
        /// Parallel to _posState: both arrays hold seven entries in the same order, so one index
        /// from 0 to 6 picks a matching text and colour. For example, 2 gives "Position OK" in
        /// ForestGreen, and 6 gives "-" in Gray.
        /// </summary>
        private readonly Color[] _posStateColor = {Color.Red, Color.Orange, Color.ForestGreen, Color.Blue, Color.Brown, Color.DeepSkyBlue, Color.Gray};
        private readonly string[] _posState = { @"Position NOT", @"Position NEAR", @"Position OK", @"Position FASTEN", @"Position PICK", @"Position REST", @"-" };

        /// <summary>
        /// Sets up the connection manager and the window title once the form loads. The callbacks
        /// are set in the object initializer, so they are in place before any Connect call can
        /// raise them.
        /// </summary>
        private void FormRcs_Load(object sender, EventArgs e)
        {
            TcpMgr = new TcpManager
            {
                MsgConnectionChanged = OnConnectionChanged,
                MsgReceived = OnDataReceived,
                // A refused connect reports only an error, so the state is shown again for a retry.
                // The state is read on the UI thread: read on the error's thread it can be older
                // than a close shown meanwhile, and would show "Disconnect" again.
                MsgError = _ => Invoke(new Action(() => OnConnectionChanged(TcpMgr.IsConnect)))
            };

            Text = "VALBERATouch remote software " + $"v{System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.Major}" + $".{System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.Minor}" + $".{System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.Build}" + $".{System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.MinorRevision}";

        }
        /// <summary>
        /// Only builds the designer controls. TcpMgr and the title are set later in FormRcs_Load.
        /// </summary>
        public FormRcs()
        {
            InitializeComponent();
        }


        #region Connection group
        /// <summary>
        /// Acts as a toggle on one button. If no connection is up and no attempt is pending, it
        /// starts a connect. In every other case it calls Close, so a click while the caption reads
        /// "Connecting" ends the pending attempt instead of starting a second one.
        /// </summary>
        private void rbbConnect_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                // The caption doubles as the "attempt pending" flag. It is set to "Connecting"
                // below and replaced only when OnConnectionChanged runs, either from a real state
                // change or from the MsgError callback.
                if (!TcpMgr.IsConnect && rbbConnect.Caption != "Connecting")
                {
                    string ipAddress = rbbConIpAddr.EditValue.ToString();
                    int port = Convert.ToInt32(rbbConPort.EditValue);
                    // If Connect returns false the caption is left as it was. No attempt is marked
                    // pending, and the next click tries again.
                    if (TcpMgr.Connect(ipAddress, port)) rbbConnect.Caption = "Connecting";
                }
                else
                {
                    TcpMgr.Close();
                }
            }
            catch (Exception ex)
            {
                // Errors are only written to the console, as the form name followed by the
                // exception message. The button state is left unchanged.
                Console.WriteLine($@"{this}_rbbConnect");
                Console.WriteLine(ex.Message ?? "");
            }

        }

        /// <summary>
        /// Runs the UI changes through Invoke, because the callback can arrive on another thread.
        /// Invoke blocks the caller until the delegate has run. When called from the MsgError path,
        /// which already runs on the UI thread, it simply runs the delegate at once.
        /// </summary>
        private void OnConnectionChanged(bool state)
        {
            Invoke(new EventHandler(delegate (object o, EventArgs e)
            {
                // The caption shows the action the next click takes: "Disconnect" while connected,
                // "Connect" otherwise. It also clears the "Connecting" marker that
                // rbbConnect_ItemClick relies on.
                rbbConnect.Caption = state ? "Disconnect" : "Connect";
                // Stopping the timer on disconnect stops state requests. Starting it on connect
                // begins polling at once, without a click.
                workTimer.Enabled = state;

                // The live monitor pages and the device save/load buttons need an open connection,
                // so they follow the state.
                rbbOperation.Enabled = state;
                rbbOperationEvent.Enabled = state;
                btSetSaveDevice.Enabled = state;
                btSetLoadDevice.Enabled = state;
                
                // On disconnect the operator is moved off live pages. With no folder chosen only
                // the empty page is shown; otherwise the job manager, which works from files. A job
                // or settings edit keeps its page, so its Save and Cancel stay in reach.
                if (!state && (navFrame.SelectedPage == navPageOperation || navFrame.SelectedPage == navPageEventMor))
                {
                    if(string.IsNullOrWhiteSpace(FolderPath)) navFrame.SelectedPage = navPageEmpty;
                    else navFrame.SelectedPage = navPageJobMgr;                    
                }
                
            }));
            
        }
        /// <summary>
        /// Handles frames passed in by the TcpManager callback. For Read and Monitor, the first
        /// payload byte must equal the number of bytes after it, and those bytes are read as
        /// big-endian signed 16-bit values. For example, {4, 0x01, 0x02, 0xFF, 0xFE} passes the
        /// check and decodes to {258, -2}. Frames that fail a check are dropped with no reply or
        /// error.
        /// </summary>
        private void OnDataReceived(Command cmd, int addr, byte[] message)
        {
            // Every frame is logged to the console with its command, address and payload length,
            // including frames rejected below.
            Console.WriteLine($"{cmd} // {addr} // {message.Length}");

            switch (cmd)
            {
                // A Read reply carries values from a block starting at addr. They go into Setting,
                // and then the settings view is redrawn.
                case Command.Read:
                {
                    // An empty payload has no count byte, so it is dropped before message[0] is
                    // read.
                    if (message.Length == 0) break;
                    // message[0] is a byte, so count is between 0 and 255.
                    int count = message[0];
                    // A zero count means no data, so SetValues and UpdateSet are skipped.
                    if (count <= 0) break;
                    // A count that does not match the bytes actually received drops the whole
                    // frame, so no partial block is stored.
                    if (count != message.Length - 1) break;

                    // An odd count loses its last byte. For example, count 5 gives 2 values and
                    // byte 5 is ignored.
                    int size = count / 2;
                    int[] arr = new int[size];

                    for (int i = 0; i < size; i++)
                    {
                        // The high byte comes first. The cast to short sign-extends, so 0xFF,0xFE
                        // becomes -2 rather than 65534.
                        arr[i] = (short)((message[i * 2 + 1] << 8) | message[i * 2 + 2]);
                    }

                    // The check comes after decoding, so a reply that arrives before Setting
                    // exists is lost and not kept for later.
                    if (Setting == null) break;
                    // SetValues runs on the thread that delivered the frame. Only UpdateSet is
                    // passed to the UI thread, and it reads Setting after this call has finished.
                    Setting.SetValues(addr, arr);
                    
                    // Invoke waits until UpdateSet has finished, so the next frame is not handled
                    // before the view has caught up.
                    Invoke(new EventHandler(delegate (object o, EventArgs e)
                    {
                        UpdateSet();
                    }));
                }
                    break;

                // A Monitor reply carries live state, which goes to the page that is currently
                // shown.
                case Command.Monitor:
                {
                    if (message.Length == 0) break;
                    int count = message[0];
                    // Unlike Read, a zero count passes here. A frame of just {0} decodes to an
                    // empty array, which is still handed on.
                    if (count != message.Length - 1) break;

                    int size = count / 2;
                    int[] arr = new int[size];

                    for (int i = 0; i < size; i++)
                    {
                        arr[i] = (short)((message[i * 2 + 1] << 8) | message[i * 2 + 2]);
                    }

                    // Only the page on screen when the frame arrives is updated, so a reply that
                    // lands after a page switch goes to whichever of the two pages is shown, or is
                    // dropped.
                    if (navFrame.SelectedPage == navPageOperation) UpdateMor(arr);
                    else if (navFrame.SelectedPage == navPageEventMor) EventMor(arr);
                }
                    break;
                // Write and Graph replies are accepted but not used. Any other command falls
                // through the switch the same way.
                case Command.Write: 
                case Command.Graph: break;
            }
        }
        #endregion
        /// <summary>
        /// Sends one state request per tick, chosen by the page on screen. On any other page,
        /// including the editors and settings, nothing is sent, so polling pauses without stopping
        /// the timer.
        /// </summary>
        private void workTimer_Tick(object sender, EventArgs e)
        {
            // The two branches match the Monitor routing in OnDataReceived. The operation page
            // asks with 3200 and 23, and the event page with 3300 and 52. If the page changes
            // before a reply arrives, that reply goes to the newly shown page or is dropped.
            if(navFrame.SelectedPage == navPageOperation) TcpMgr.GetState(3200, 23);
            else if (navFrame.SelectedPage == navPageEventMor) TcpMgr.GetState(3300, 52);
        }
 
    }
}
