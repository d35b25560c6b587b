/*
 * Tests for the controller form, driven through FormHost and checked against a loopback Modbus TCP
 * peer that records every request it gets. Each test gets its own temporary folder, form host and
 * peer, and Dispose disconnects the form before closing the peer and the host. The helpers click
 * ribbon items and buttons, read captions, page names and control texts, and poll with Until or
 * Wait until the form or the peer reaches the state a test expects. Some tests skip the socket and
 * call TcpManager, SetInfo or the form's private OnDataReceived directly, and read TcpManager's
 * private send queue by reflection.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Navigation;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using MelviRex.Tools;
using Xunit;

namespace MelviRex.Tests
{
    /// <summary>
    /// A loopback Modbus TCP peer: a register table answering functions 3 and 4 with a byte count
    /// and big-endian words, and 6 with an echo; it records every request.
    /// </summary>
    internal sealed class ModbusPeer : IDisposable
    {
        /// <summary>
        /// Port 0 lets the system pick a free loopback port, which the constructor reads back into
        /// Port.
        /// </summary>
        private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);
        private readonly List<TcpClient> _clients = new List<TcpClient>();
        /// <summary>
        /// Holds each request's function, its address and the word at bytes 10-11, which is a count
        /// for a read and a value for a write; serve threads add to it while the test reads it, so
        /// both sides lock it.
        /// </summary>
        private readonly List<(int Fn, int Addr, int Value)> _seen = new List<(int, int, int)>();
        /// <summary>
        /// One entry for each 16-bit address. Serve threads and Set both lock it.
        /// </summary>
        private readonly ushort[] _regs = new ushort[65536];

        public ModbusPeer()
        {
            _listener.Start();
            Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
            new Thread(Accept) { IsBackground = true }.Start();
        }

        public int Port { get; }

        /// <summary>
        /// Milliseconds slept before each reply on every connection, so a test can hold replies
        /// back.
        /// </summary>
        public int Delay { get; set; }

        // Bytes left off the end of each reply.
        public int Cut { get; set; }

        /// <summary>
        /// Returns a copy made under the lock, so callers can enumerate it while requests keep
        /// arriving.
        /// </summary>
        public List<(int Fn, int Addr, int Value)> Seen { get { lock (_seen) return _seen.ToList(); } }

        /// <summary>
        /// Writes consecutive registers from addr and keeps only the low 16 bits, so -2 is stored
        /// as 65534.
        /// </summary>
        public void Set(int addr, params int[] values)
        {
            lock (_regs) for (var i = 0; i < values.Length; i++) _regs[addr + i] = unchecked((ushort)values[i]);
        }

        private void Accept()
        {
            try
            {
                // Ends when Dispose stops the listener and AcceptTcpClient throws.
                while (true)
                {
                    var client = _listener.AcceptTcpClient();
                    lock (_clients) _clients.Add(client);
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
            }
            catch (Exception) { /* stopped */ }
        }

        private void Serve(TcpClient client)
        {
            try
            {
                var stream = client.GetStream();
                var req = new byte[12];
                // Requests are read as fixed 12-byte frames, and the loop ends when the client
                // closes.
                while (ReadAll(stream, req))
                {
                    // The first 7 bytes are the frame header; then come the function, a big-endian
                    // address and a big-endian value or count.
                    int fn = req[7], addr = req[8] << 8 | req[9], value = req[10] << 8 | req[11];
                    lock (_seen) _seen.Add((fn, addr, value));
                    var reply = (byte[])req.Clone();
                    // A write stores the value and echoes the request unchanged.
                    if (fn == 6) lock (_regs) _regs[addr] = (ushort)value;
                    else
                    {
                        // Every other function is answered as a read of value words: for a count
                        // of 23 the reply has 55 bytes, a length field of 49 and a byte count of
                        // 46.
                        reply = new byte[9 + 2 * value];
                        Array.Copy(req, reply, 8);
                        (reply[4], reply[5], reply[8]) = ((byte)((3 + 2 * value) >> 8), (byte)(3 + 2 * value), (byte)(2 * value));
                        lock (_regs)
                            for (var i = 0; i < value; i++)
                                (reply[9 + 2 * i], reply[10 + 2 * i]) = ((byte)(_regs[addr + i] >> 8), (byte)_regs[addr + i]);
                    }
                    Thread.Sleep(Delay);
                    // Cut drops bytes from the end, so the length field and byte count claim more
                    // than arrives.
                    stream.Write(reply, 0, reply.Length - Cut);
                }
            }
            catch (Exception) { /* closed */ }
        }

        /// <summary>
        /// Fills the buffer across partial reads and gives false once Read returns 0 at end of
        /// stream.
        /// </summary>
        private static bool ReadAll(Stream stream, byte[] buffer)
        {
            for (int n = 0, r; n < buffer.Length; n += r)
                if ((r = stream.Read(buffer, n, buffer.Length - n)) == 0) return false;
            return true;
        }

        /// <summary>
        /// Stops listening and closes every accepted connection.
        /// </summary>
        public void Dispose()
        {
            // Stopping the listener ends Accept, and closing the clients ends their Serve loops.
            _listener.Stop();
            lock (_clients) _clients.ForEach(x => x.Close());
        }
    }

    /// <summary>
    /// xUnit builds a new instance for each test, so every test starts with a fresh folder, host
    /// and peer.
    /// </summary>
    public sealed class ControllerTests : IDisposable
    {
        /// <summary>
        /// Controls that the tests expect enabled only while connected; LiveEnabled reports them in
        /// this order.
        /// </summary>
        private static readonly string[] Live = { "rbbOperation", "rbbOperationEvent", "btSetLoadDevice", "btSetSaveDevice" };

        private readonly string _dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        private readonly FormHost _host = new FormHost();
        private readonly ModbusPeer _peer = new ModbusPeer();

        public void Dispose()
        {
            // Disconnect first, so no callback reaches a closed form.
            try
            {
                // Clicking rbbConnect while it shows "Disconnect" closes the connection, and the
                // wait makes sure that finished before the peer and the form go away.
                if (Caption == "Disconnect") Ribbon("rbbConnect");
                Wait(() => Caption != "Disconnect", "disconnect");
            }
            finally
            {
                _peer.Dispose();
                _host.Dispose();
                if (Directory.Exists(_dir)) Directory.Delete(_dir, true);
            }
        }

        private string Caption => _host.Ui(() => _host.Get<BarButtonItem>("rbbConnect").Caption);

        private string Page => _host.Ui(() => _host.Get<NavigationFrame>("navFrame").SelectedPage.Name);

        private void Ribbon(string name) => _host.Ui(() => _host.Get<BarButtonItem>(name).PerformClick());

        private void Click(string name) => _host.Ui(() => _host.Get<SimpleButton>(name).PerformClick());

        private string Text(string name) => _host.Ui(() => _host.Get<System.Windows.Forms.Control>(name).Text);

        private bool[] LiveEnabled => _host.Ui(() => Live.Select(x => _host.Member(x) is BarItem b ? b.Enabled : ((SimpleButton)_host.Member(x)).Enabled).ToArray());

        /// <summary>
        /// Checks done every 50 ms and gives false once more than ms have passed; done is checked
        /// again after the last sleep, so a state reached right at the deadline still counts.
        /// </summary>
        private static bool Until(Func<bool> done, int ms)
        {
            var watch = Stopwatch.StartNew();
            while (!done())
            {
                if (watch.ElapsedMilliseconds > ms) return false;
                Thread.Sleep(50);
            }
            return true;
        }

        /// <summary>
        /// Fails the test with "timed out: " and the description when done stays false past the
        /// limit, 10 s by default.
        /// </summary>
        private static void Wait(Func<bool> done, string what, int ms = 10000) => Assert.True(Until(done, ms), "timed out: " + what);

        /// <summary>
        /// Types the address and port and clicks Connect; gives the caption right after the click.
        /// </summary>
        private string Press(int port) => _host.Ui(() =>
        {
            _host.Get<BarEditItem>("rbbConIpAddr").EditValue = "127.0.0.1";
            _host.Get<BarEditItem>("rbbConPort").EditValue = port;
            _host.Get<BarButtonItem>("rbbConnect").PerformClick();
            // The caption is read in the same call as the click, so "Connecting" shows the connect
            // runs on without blocking the click.
            return _host.Get<BarButtonItem>("rbbConnect").Caption;
        });

        private void Connect()
        {
            // The caption passes from "Connecting" to "Disconnect" once the connection is up.
            Assert.Equal("Connecting", Press(_peer.Port));
            Wait(() => Caption == "Disconnect", "connect");
        }

        /// <summary>
        /// Function 4 to an address is how the form polls it.
        /// </summary>
        private int Count(int fn, int addr) => _peer.Seen.Count(x => x.Fn == fn && x.Addr == addr);

        /// <summary>
        /// Waits for n more polls of addr: the first is answered from the table as it is now, and
        /// the next is only sent once that answer was handled.
        /// </summary>
        private void Polls(int addr, int n = 2)
        {
            // With 5 polls seen before the call and n = 2, this waits until 7 polls are seen.
            var start = Count(4, addr);
            Wait(() => Count(4, addr) >= start + n, $"polls of {addr}");
        }

        /// <summary>
        /// Builds the 52 event words the form reads: number in word 0, hours, minutes and seconds
        /// in words 4 to 6, fixed values 3, 2 and 1 in words 7 to 9, and the action in word 10.
        /// </summary>
        private static int[] Event(int no, int h, int m, int s, int action = 1, string barcode = "")
        {
            var words = new int[52];
            (words[0], words[4], words[5], words[6], words[7], words[8], words[9], words[10]) = (no, h, m, s, 3, 2, 1, action);
            // The barcode takes one character per word from word 21.
            for (var i = 0; i < barcode.Length; i++) words[21 + i] = barcode[i];
            return words;
        }

        /// <summary>
        /// An unset grid counts as an empty list.
        /// </summary>
        private List<EventResult> Events => _host.Ui(() => (List<EventResult>)_host.Get<GridControl>("gcResult").DataSource ?? new List<EventResult>());

        [Fact]
        public void ConnectRetriesAfterRefusalAndPeerCloseLeavesOnlyLivePages()
        {
            // A port that was just free and has no listener now, so the connect attempt is
            // refused.
            var gone = new TcpListener(IPAddress.Loopback, 0);
            gone.Start();
            var free = ((IPEndPoint)gone.LocalEndpoint).Port;
            gone.Stop();
            Assert.Equal("Connecting", Press(free));
            Wait(() => Caption == "Connect", "refused attempt");
            // After the refusal every live control is still disabled.
            Assert.DoesNotContain(true, LiveEnabled);

            Connect();
            Assert.DoesNotContain(false, LiveEnabled);
            Ribbon("rbbOperation");
            Assert.Equal("navPageOperation", Page);

            // Closing the peer ends the connection from the other side; the form shows "Connect",
            // disables the live controls and leaves the operation page for navPageEmpty.
            _peer.Dispose();
            Wait(() => Caption == "Connect", "peer close");
            Assert.DoesNotContain(true, LiveEnabled);
            Assert.Equal("navPageEmpty", Page);

            // A settings edit keeps its page through a close, and its Save still writes the file.
            Directory.CreateDirectory(_dir);
            _host.AnswerFolder(_dir);
            Ribbon("rbbSetFolder");
            Ribbon("rbbSetting");
            // Leaving the using block closes this peer while the settings page is open with an
            // edit made.
            using (var station = new ModbusPeer())
            {
                Assert.Equal("Connecting", Press(station.Port));
                Wait(() => Caption == "Disconnect", "second connect");
                _host.Ui(() => _host.Get<SpinEdit>("setOper6").Value = 9);
            }
            Wait(() => Caption == "Connect", "second peer close");
            Assert.Equal("navPageSetting", Page);
            Click("btSetSave");
            // Saving moves to the job manager page, and the file holds the edited setOper6 value
            // as DefaultJobNo.
            Assert.Equal(("navPageJobMgr", 9), (Page, new SetInfo(File.ReadAllBytes(Path.Combine(_dir, "valberaSetting.bin"))).DefaultJobNo));

            // An error reported on another thread while a close is shown leaves "Connect" shown.
            var manager = _host.Get<TcpManager>("TcpMgr");
            manager.IsConnect = true;
            _host.Ui(() =>
            {
                // MsgError is raised on another thread while the close steps run, 200 ms later in
                // the same call.
                new Thread(() => manager.MsgError("interrupted")).Start();
                Thread.Sleep(200);
                manager.IsConnect = false;
                manager.MsgConnectionChanged(false);
            });
            // The caption must be "Connect" once the error and the close are both handled.
            Assert.Equal("Connect", Caption);
        }

        [Fact]
        public void OperationPagePollsAndShowsTheMonitorWords()
        {
            // job, step, job total/left, step total/left, position, inputs, outputs, saved and
            // current channels, work piece, alarm, reverse, lock, 2 spare
            _peer.Set(3200, 3, 2, 10, 4, 8, 3, 2, 5, 0x8001, 100, 101, 102, 103, 200, 201, -2, 203, 1, 0, 1, 0, 0, 0);
            Connect();
            Ribbon("rbbOperation");
            Wait(() => Text("tbJobNo") == "3", "monitor shown");
            // Job total and left are shown as lbTotScrew and lbCurScrew; the input and output
            // words are shown as 16 binary digits; -2, stored as 65534, is shown signed; position
            // 2 is shown as "Position NEAR".
            Assert.Equal(new[] { "3", "2", "10", "4", "100", "101", "102", "103", "200", "201", "-2", "203", "0000000000000101", "1000000000000001", "Position NEAR" },
                new[] { "tbJobNo", "tbStepNo", "lbTotScrew", "lbCurScrew", "tbSaveAdc1", "tbSaveAdc2", "tbSaveAdc3", "tbSaveAdc4",
                    "tbCurAdc1", "tbCurAdc2", "tbCurAdc3", "tbCurAdc4", "tbInputState", "tbOutputState", "tbPosState" }.Select(Text));
            Assert.Equal(new[] { true, false, true, false },
                _host.Ui(() => new[] { "ceWorkPiece", "ceToolAlarm", "ceDReverse", "ceDLock" }.Select(x => _host.Get<CheckEdit>(x).Checked).ToArray()));
            // Every request so far was one function 4 read of 23 words from 3200.
            Assert.Contains((4, 3200, 23), _peer.Seen);
            Assert.DoesNotContain(_peer.Seen, x => x != (4, 3200, 23));

            // A reply short of its length is not shown, whatever the receive buffer held before.
            _peer.Set(3200, 4);
            // Job 4 is in the table, but each reply now lacks its last word.
            _peer.Cut = 2;
            // Three polls with short replies must leave job 3 shown.
            Polls(3200, 3);
            Assert.Equal("3", Text("tbJobNo"));
            _peer.Cut = 0;
            Wait(() => Text("tbJobNo") == "4", "whole reply shown");
        }

        [Fact]
        public void OperationCommandsWriteTheirRegisters()
        {
            Connect();
            Ribbon("rbbOperation");
            _host.Ui(() =>
            {
                _host.Get<SpinEdit>("spinJobNo").Value = 7;
                foreach (var name in new[] { "btReset", "btJobReset", "btStepReset", "btNext", "btBack", "btJobChange" })
                    _host.Get<SimpleButton>(name).PerformClick();
            });
            // Each command writes 1 to its own register, except Job Change, which writes the spin
            // value 7 to 4006.
            var want = new[] { (6, 4000, 1), (6, 4001, 1), (6, 4002, 1), (6, 4003, 1), (6, 4004, 1), (6, 4006, 7) };
            Wait(() => _peer.Seen.Count(x => x.Fn == 6) >= want.Length, "writes");
            // Ordered by address, so the order the writes were sent in is not checked.
            Assert.Equal(want, _peer.Seen.Where(x => x.Fn == 6).OrderBy(x => x.Addr));

            // A click while a poll awaits its answer (150 ms, before the next 250 ms tick) is still sent.
            _peer.Delay = 150;
            // With Delay 150, replies lag each poll, and waiting for one more poll lines the click
            // up with an unanswered poll.
            Polls(3200, 1);
            Click("btReset");
            Polls(3200, 3);
            // One reset from the first part and one from this click.
            Assert.Equal(2, _peer.Seen.Count(x => x == (6, 4000, 1)));
        }

        [Fact]
        public void EventPageAddsEachNewTimedEventOnTop()
        {
            _peer.Set(3300, Event(1, 10, 20, 30));
            Connect();
            Ribbon("rbbOperationEvent");
            Wait(() => Events.Count == 1, "first event");
            _peer.Set(3300, Event(2, 11, 0, 5, 1, "AB12"));
            Wait(() => Events.Count == 2, "second event");
            // Two more polls of the same event must not add it again.
            Polls(3300);
            // Newest first; the time is shown without zero padding, and an empty barcode is kept
            // as null.
            Assert.Equal(new[] { (2, "11:0:5", "AB12"), (1, "10:20:30", null) }, Events.Select(x => (x.no, x.date, x.barcode)));

            // A blank time adds no row, but a later event still does; an unknown action keeps its number.
            _peer.Set(3300, Event(3, 0, 0, 0));
            // EventIndex reaching 3 shows the blank event was read even though it adds no row.
            Wait(() => _host.Get<int>("EventIndex") == 3, "blank event seen");
            Polls(3300);
            Assert.Equal(2, Events.Count);
            _peer.Set(3300, Event(4, 12, 1, 1, 42));
            Wait(() => Events.Count == 3, "fourth event");
            Assert.Equal((4, 42), (Events[0].no, (int)Events[0].actionType));
            // The event table is only ever read as 52 words from 3300.
            Assert.Equal(new[] { (4, 3300, 52) }, _peer.Seen.Distinct());
        }

        [Fact]
        public void DeviceSettingsLoadInPiecesAndSaveEveryWordInOrder()
        {
            Directory.CreateDirectory(_dir);
            _host.AnswerFolder(_dir);
            Ribbon("rbbSetFolder");
            Ribbon("rbbSetting");
            // Word 0 becomes setOper1's index 2, and word 5 becomes setOper6's value 12.
            _peer.Set(SetInfo.BaseAddress, 2, 0, 0, 0, 0, 12);
            // The last settings word, shown as the End of barcode row 511.
            _peer.Set(SetInfo.BaseAddress + SetInfo.WordCount - 1, 77);
            Connect();

            Click("btSetLoadDevice");
            // Function 3 reads of at most 120 words each; if WordCount were 250, they would be 120
            // at the base, 120 at base + 120 and 10 at base + 240.
            var pieces = Enumerable.Range(0, (SetInfo.WordCount + 119) / 120)
                .Select(i => (3, SetInfo.BaseAddress + i * 120, Math.Min(120, SetInfo.WordCount - i * 120))).ToArray();
            // Until all pieces are asked for, or none more is asked for in 2 s.
            for (var seen = -1; seen != _peer.Seen.Count && _peer.Seen.Count < pieces.Length;)
            {
                seen = _peer.Seen.Count;
                Until(() => _peer.Seen.Count >= pieces.Length, 2000);
            }
            // The last piece's last word is the last barcode row's end.
            var lastShown = Until(() => _host.Ui(() => ((List<BarcodeItem>)_host.Get<GridControl>("gcBarcode").DataSource)[511].End) == 77, 3000);
            // Snapshot before saving, so the comparison below holds only the load's reads.
            var reads = _peer.Seen;
            Assert.Equal((2, 12m), _host.Ui(() => (_host.Get<RadioGroup>("setOper1").SelectedIndex, _host.Get<SpinEdit>("setOper6").Value)));

            _host.Ui(() => _host.Get<SpinEdit>("setOper6").Value = 9);
            Click("btSetSaveDevice");
            // The save writes each word with function 6, from the base address upward.
            Wait(() => _peer.Seen.Count(x => x.Fn == 6) >= 8, "first writes");
            Ribbon("rbbConnect");
            // The first 8 writes carry the loaded words in address order, with word 5 now 9.
            Assert.Equal(new[] { 2, 0, 0, 0, 0, 9, 0, 0 }.Select((x, i) => (6, SetInfo.BaseAddress + i, x)), _peer.Seen.Where(x => x.Fn == 6).Take(8));
            // The load asked for exactly these pieces in this order, with no other request in
            // between.
            Assert.Equal(pieces, reads);
            Assert.True(lastShown, "last piece shown");
        }

        /// <summary>
        /// Reads TcpManager's private send queue by reflection.
        /// </summary>
        private static List<PacketStruct> Queue(TcpManager manager) =>
            (List<PacketStruct>)typeof(TcpManager).GetField("_sendQue", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(manager);

        [Fact]
        public void RequestFramesDuplicatesAndQueueOrder()
        {
            // Never connected, so every request stays in the queue.
            var manager = new TcpManager();
            manager.GetValue(0x1234, 0x0102);
            manager.GetState(0x0C80, 23);
            // Repeats of a queued request of the same function and address are not added.
            manager.GetState(0x0C80, 23);
            manager.GetValue(0x1234, 0x0102);
            // AddValue writes are appended at the end.
            manager.AddValue(0x1388, 0xABCD);
            manager.AddValue(0x1389, 7);
            // SetValue writes go to the front, so the later one comes first.
            manager.SetValue(0x0FA0, 1);
            // Only the low 16 bits go into the frame, so 0x1_0009 is sent as 00 09.
            manager.SetValue(0x0FA6, 0x1_0009);
            // Only the same function's request counts as a duplicate.
            manager.GetState(0x1234, 0x0102);
            manager.GetValue(0x0FA0, 1);
            // Each frame is a zero transaction id and protocol, length 6, unit 0, then function,
            // address and value, printed as bytes in hex without padding.
            Assert.Equal(new[]
            {
                "0 0 0 0 0 6 0 6 F A6 0 9", "0 0 0 0 0 6 0 6 F A0 0 1", "0 0 0 0 0 6 0 3 12 34 1 2",
                "0 0 0 0 0 6 0 4 C 80 0 17", "0 0 0 0 0 6 0 6 13 88 AB CD", "0 0 0 0 0 6 0 6 13 89 0 7",
                "0 0 0 0 0 6 0 4 12 34 1 2", "0 0 0 0 0 6 0 3 F A0 0 1",
            }, Queue(manager).Select(x => string.Join(" ", x.Packet.Select(b => b.ToString("X")))));
        }

        [Fact]
        public void MonitorRepliesCheckTheirLengthAndPositionStateFallsBack()
        {
            // Shows the operation page without a connection.
            _host.Ui(() => _host.Get<NavigationFrame>("navFrame").SelectedPage = _host.Get<NavigationPage>("navPageOperation"));
            // A byte count followed by 23 words, where word 0 holds the job and the low byte of
            // word 6 holds the position state.
            byte[] Reply(int count, int state, int job) =>
                new[] { (byte)count }.Concat(Enumerable.Range(0, 23).SelectMany(i => new[] { (byte)0, (byte)(i == 6 ? state : i == 0 ? job : 0) })).ToArray();
            void Send(byte[] message) => _host.Call("OnDataReceived", Command.Monitor, 3200, message);

            // A count of 46 matches 23 words, so the reply is shown.
            Send(Reply(46, 2, 5));
            Assert.Equal(("5", "Position NEAR"), (Text("tbJobNo"), Text("tbPosState")));
            // Counts of 44 and 47 don't match 23 words, so neither reply changes what is shown.
            Send(Reply(44, 1, 6));
            Send(Reply(47, 1, 6));
            Assert.Equal(("5", "Position NEAR"), (Text("tbJobNo"), Text("tbPosState")));
            // States 0 and 7 show "-", while state 1 shows "Position NOT".
            foreach (var (state, shown) in new[] { (0, "-"), (7, "-"), (1, "Position NOT") })
            {
                Send(Reply(46, state, state + 10));
                Assert.Equal(($"{state + 10}", shown), (Text("tbJobNo"), Text("tbPosState")));
            }
        }

        [Fact]
        public void SetValuesPlacesWordsByAddressAsSixteenBits()
        {
            var set = new SetInfo();
            // -1 lands at word 11 as 65535, and 7 at word 12.
            set.SetValues(SetInfo.BaseAddress + 11, new[] { -1, 7 });
            // The word before the base address is dropped, and 3 lands at word 0.
            set.SetValues(SetInfo.BaseAddress - 1, new[] { 5, 3 });
            // 4 fills the last word, and 8, past the end, is dropped, so Data keeps WordCount * 2
            // bytes.
            set.SetValues(SetInfo.BaseAddress + SetInfo.WordCount - 1, new[] { 4, 8 });
            Assert.Equal((65535, 7, 3, 4, SetInfo.WordCount * 2), (set.MinFastenTimeLimit, set.MaxFastenTimeLimit, set.ToolType, set.BarEnd[511], set.Data.Count));
        }
    }
}
