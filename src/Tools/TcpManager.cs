using SuperSocket.ClientEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;

namespace MelviRex.Tools
{
    /// <summary>
    /// Sends register read and write requests to the station one at a time from a queue, polled by
    /// a timer. Replies are matched to whichever request is at the head of the queue.
    /// </summary>
    public class TcpManager
    {
        public delegate void ReceiveDataCallback(Command cmd, int addr, byte[] message);

        public delegate void ErrorCallback(string msg);

        public delegate void ConnectionCallback(bool state);

        // for communication
        private readonly List<PacketStruct> _sendQue = new List<PacketStruct>();
        private AsyncTcpSession _session;
        private Timer _procTimer;

        /// <summary>
        /// Created on first access, so the event handlers are attached exactly once for the life of
        /// this instance.
        /// </summary>
        public AsyncTcpSession Session
        {
            get
            {
                if (_session != null) return _session;

                _session = new AsyncTcpSession();
                _session.Error += Session_Error;
                _session.DataReceived += Session_DataReceived;
                _session.Closed += Session_Closed;
                _session.Connected += Session_Connected;
                return _session;
            }
        }

        /// <summary>
        /// Created stopped. Session_Connected starts it and Session_Closed stops it again.
        /// </summary>
        public Timer ProcTimer
        {
            get
            {
                if (_procTimer != null) return _procTimer;

                _procTimer = new Timer(ProcessCallback);
                _procTimer.Change(Timeout.Infinite, Timeout.Infinite);
                return _procTimer;
            }
        }

        public bool IsConnect { get; set; }

        // UI connection message handler
        public ConnectionCallback MsgConnectionChanged { get; set; }

        // UI data message handler
        public ReceiveDataCallback MsgReceived { get; set; }

        // UI error message handler
        public ErrorCallback MsgError { get; set; }

        /// <summary>
        /// Returns true only when a connect attempt was started. It returns false when already
        /// connected or when the address can't be parsed. The outcome arrives later through
        /// Session_Connected or Session_Error.
        /// </summary>
        public bool Connect(string target, int port)
        {
            var result = false;

            try
            {
                if (!Session.IsConnected)
                {
                    var ipEp = new IPEndPoint(IPAddress.Parse(target), port);
                    Session.Connect(ipEp);
                    result = true;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Object: {this}_Connect");
                Console.WriteLine($"Exception: {ex.Message}");
            }

            return result;
        }

        public void Close()
        {
            if(!Session.IsConnected) return;
            Session.Close();
        }

        /// <summary>
        /// Builds a Modbus TCP frame. Transaction and protocol ids are 0, the length is 6, the unit
        /// is 0 and the function is 0x03 (read holding registers). Address and count go in
        /// big-endian, so addr 0x1234 becomes 0x12, 0x34. Only the low 16 bits are kept.
        /// </summary>
        public void GetValue(int addr, int count)
        {
            List<byte> packet = new List<byte>
            {
                0x00, 0x00, 0x00, 0x00, 
                0x00, 0x06, 0x00, (byte)Command.Read,
                (byte)((addr >> 8) & 0xFF),
                (byte)(addr & 0xFF), 
                (byte)((count >> 8) & 0xFF), 
                (byte)(count & 0xFF)
            };

            lock (_sendQue)
            {
                // skip adding if the same read is already queued
                if (_sendQue?.Find(x => x.Address == addr && x.Count == count && x.Packet[7] == (byte)Command.Read) != null) return;

                _sendQue?.Add(new PacketStruct(addr, packet, count));
            }
        }

        /// <summary>
        /// Function 0x06 (write single register), with value in big-endian. Values above 0xFFFF
        /// lose their upper bits.
        /// </summary>
        public void SetValue(int addr, int value)
        {
            List<byte> packet = new List<byte>
            {
                0x00, 0x00, 0x00, 0x00, 
                0x00, 0x06, 0x00, (byte)Command.Write,
                (byte) ((addr >> 8) & 0xFF), 
                (byte) (addr & 0xFF), 
                (byte) ((value >> 8) & 0xFF),
                (byte) (value & 0xFF)
            };

            // should raise priority, but stay behind a request already sent, whose reply is due
            lock (_sendQue) _sendQue?.Insert(_sendQue.Count > 0 && _sendQue[0].IsActive ? 1 : 0, new PacketStruct(addr, packet));
        }

        /// <summary>
        /// Builds the same frame as SetValue but appends it, so it runs in queue order after
        /// earlier requests. No duplicate check is done.
        /// </summary>
        public void AddValue(int addr, int value)
        {
            List<byte> packet = new List<byte>
            {
                0x00, 0x00, 0x00, 0x00, 
                0x00, 0x06, 0x00, (byte)Command.Write,
                (byte) ((addr >> 8) & 0xFF), 
                (byte) (addr & 0xFF), 
                (byte) ((value >> 8) & 0xFF),
                (byte) (value & 0xFF)
            };

            lock (_sendQue) _sendQue?.Add(new PacketStruct(addr, packet));
        }

        /// <summary>
        /// Function 0x04 (read input registers). A queued read of the same input registers is
        /// skipped, as in GetValue.
        /// </summary>
        public void GetState(int addr, int count)
        {
            List<byte> packet = new List<byte>
            {
                0x00, 0x00, 0x00, 0x00, 
                0x00, 0x06, 0x00, (byte)Command.Monitor,
                (byte)((addr >> 8) & 0xFF),
                (byte)(addr & 0xFF), 
                (byte)((count >> 8) & 0xFF), 
                (byte)(count & 0xFF)
            };

            lock (_sendQue)
            {
                // skip adding if the same read is already queued
                if (_sendQue?.Find(x => x.Address == addr && x.Count == count && x.Packet[7] == (byte)Command.Monitor) != null) return;

                _sendQue?.Add(new PacketStruct(addr, packet, count));
            }
        }

        private void Session_Connected(object sender, EventArgs e)
        {
            // Stale requests from an earlier connection are dropped before polling starts, so no
            // old head gets matched to new replies.
            lock (_sendQue) _sendQue?.Clear();
            // Polls every 250 ms. Each tick either sends the head request or checks it for
            // timeout.
            ProcTimer?.Change(250, 250);
            IsConnect = true;

            MsgConnectionChanged?.Invoke(IsConnect);
        }

        private void Session_Closed(object sender, EventArgs e)
        {
            IsConnect = false;
            lock (_sendQue) _sendQue?.Clear();

            ProcTimer?.Change(Timeout.Infinite, Timeout.Infinite);

            MsgConnectionChanged?.Invoke(IsConnect);
        }

        /// <summary>
        /// Byte 7 is the function code and bytes 4–5 the length of what follows byte 5. The payload
        /// starts at byte 8. Data is the session's receive buffer; only Length bytes from Offset
        /// are this reply.
        /// </summary>
        private void Session_DataReceived(object sender, DataEventArgs e)
        {
            var array = e.Data?.Skip(e.Offset).Take(e.Length).ToArray();
            if (array == null || array.Length < 9) return;

            var cmd = (Command)array[7];
            var length = (array[4] << 8) | array[5];

            int size;
            switch (cmd)
            {
                case Command.Graph:
                    if (array.Length < 10) return;
                    // Graph replies carry a 2-byte count plus those two bytes. A count of 10 gives
                    // size 12.
                    size = ((array[8] << 8) | array[9]) + 2;
                    break;
                case Command.Write:
                    size = length - 2;
                    break;
                default:
                    // Read replies carry a byte count followed by the data. Reading 2 registers
                    // gives byte 8 = 4, so size = 5.
                    size = array[8] + 1;
                    break;
            }
            
            if (length > 0 && array.Length < length + 6) return;

            if (size > 0 && array.Length < size + 8) return;            
            
            int addr;
            lock (_sendQue)
            {
                // The reply is reported against the head request's address, or against 0 when the
                // queue is empty.
                addr = _sendQue?.Count > 0 ? _sendQue[0].Address : 0;

                // Graph replies leave the head in place, so that request stays pending and goes
                // through the retry path. Any other head is completed before its reply is handed on,
                // so the time the handler takes is not counted against it as a lost reply.
                if (cmd != Command.Graph && _sendQue?.Count > 0)
                    _sendQue.RemoveAt(0);
            }

            MsgReceived?.Invoke(cmd, addr, array.Skip(8).Take(size).ToArray());
        }

        private void Session_Error(object sender, ErrorEventArgs e)
        {
            MsgError?.Invoke(e.Exception.Message);
            Console.WriteLine($"Session error: {sender}");
            Console.WriteLine($"{e.Exception.Message}");
        }

        /// <summary>
        /// Runs on a timer thread. It handles only the head request, so the station never has more
        /// than one request outstanding.
        /// </summary>
        private void ProcessCallback(object state)
        {
            // no processing task while disconnected
            if (!IsConnect) return;
            
            // The queue is shared with the UI and receive threads, so the head is taken under its
            // lock; sending and reporting happen outside it, as their callbacks wait for the UI.
            PacketStruct head;
            lock (_sendQue)
            {
                // no task to do
                if (_sendQue.Count == 0) return;
                head = _sendQue[0];
            }
            
            // delay
            if (head.IsActive)
            {
                // Waits before treating the sent request as unanswered. Clearing IsActive below
                // makes the next tick send it again.
                if (!((DateTime.Now - head.Time).TotalMilliseconds > 100)) return;

                // retry count
                head.Retry--;

                // reset active flag
                head.IsActive = false;

                // check retry counter
                if (head.Retry != 0) return;

                // exceeded retry count, display message
                MsgError?.Invoke($"Message timeout: {head.Address}");

                // purge queue
                lock (_sendQue) _sendQue.Clear();

            }
            else
            {
                // process function
                try
                {
                    // send out 
                    Session?.Send(head.Packet.ToArray(), 0, head.Packet.Count);

                    // set time
                    head.Time = DateTime.Now;

                    // active flag
                    head.IsActive = true;
                }
                catch (Exception ex)
                {
                    MsgError?.Invoke(ex.Message);
                    Console.WriteLine($"Session send failed: {state}");
                    Console.WriteLine($"{ex.Message}");
                }
            }
        }
    }

    /// <summary>
    /// One queued request. It holds a copy of the frame, the register address used to attribute
    /// replies, and its retry state.
    /// </summary>
    public class PacketStruct
    {
        private const int MaxRetryCount = 3;

        /// <summary>
        /// The bytes are copied, so later changes to the caller's list do not alter the queued
        /// frame.
        /// </summary>
        public PacketStruct(int addr, List<byte> data, int count = 1)
        {
            if (Packet == null)
                Packet = new List<byte>(data);

            Address = addr;
            Count = count;
            Retry = MaxRetryCount;
            IsActive = false;
        }

        public List<byte> Packet { get; set; }

        /// <summary>
        /// Used both for duplicate checks and to label replies in MsgReceived.
        /// </summary>
        public int Address { get; set; }

        // read count or addr expected count
        public int Count { get; set; }

        public bool IsActive { get; set; }

        public int Retry { get; set; }

        /// <summary>
        /// Send time of the last attempt. It only means something while IsActive is true.
        /// </summary>
        public DateTime Time { get; set; }
    }
}
