// Stands in for the screw-fastening station, a device that is not rebuilt here:
// a plain Modbus TCP register table. Writes are stored, reads return what is stored,
// nothing is computed.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Controller
{
    internal static class Program
    {
        // One table for functions 3 and 4 alike; every access takes the lock.
        private static readonly ushort[] Registers = new ushort[65536];

        private static void Main(string[] args)
        {
            var port = args.Length > 0 ? int.Parse(args[0]) : 502;
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine($"listening on 127.0.0.1:{port}");
            new Thread(ReadConsole) { IsBackground = true }.Start();

            // Clients come one after another; each is served on its own thread.
            while (true)
            {
                var client = listener.AcceptTcpClient();
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        // "<address> <value> [<value> ...]" sets registers; end of stdin leaves the server running.
        private static void ReadConsole()
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                var parts = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                var numbers = new int[parts.Length];
                var ok = parts.Length >= 2;
                for (var i = 0; ok && i < parts.Length; i++)
                {
                    // Values may be negative: they are stored as 16-bit two's complement.
                    ok = int.TryParse(parts[i], out numbers[i])
                        && (i == 0 ? numbers[i] >= 0 : numbers[i] >= short.MinValue && numbers[i] <= ushort.MaxValue);
                }
                if (!ok || numbers[0] + parts.Length - 1 > Registers.Length)
                {
                    Console.WriteLine("usage: <address> <value> [<value> ...]");
                    continue;
                }
                lock (Registers)
                {
                    for (var i = 1; i < numbers.Length; i++)
                    {
                        Registers[numbers[0] + i - 1] = unchecked((ushort)numbers[i]);
                    }
                }
                Console.WriteLine($"set {numbers[0]} x{numbers.Length - 1}");
            }
        }

        private static void Serve(TcpClient client)
        {
            try
            {
                using (client)
                using (var stream = client.GetStream())
                {
                    var header = new byte[7];
                    while (ReadFully(stream, header, 0, 7))
                    {
                        // The MBAP length counts the unit id, already read; a short body reads as zeros.
                        var rest = Math.Max(((header[4] << 8) | header[5]) - 1, 0);
                        var request = new byte[Math.Max(7 + rest, 12)];
                        Array.Copy(header, request, 7);
                        if (!ReadFully(stream, request, 7, rest))
                        {
                            return;
                        }
                        var reply = Handle(request);
                        stream.Write(reply, 0, reply.Length);
                    }
                }
            }
            catch (IOException)
            {
                // A client that drops the connection must not take the server down.
            }
        }

        private static byte[] Handle(byte[] request)
        {
            var function = request[7];
            var address = (request[8] << 8) | request[9];
            var word = (request[10] << 8) | request[11];
            if (function == 3 || function == 4)
            {
                Console.WriteLine($"fn {function} addr {address} count {word}");
                if (word == 0 || word > 125 || address + word > Registers.Length)
                {
                    return Frame(request, function | 0x80, new byte[] { 2 });
                }
                var body = new byte[1 + 2 * word];
                body[0] = (byte)(2 * word);
                lock (Registers)
                {
                    for (var i = 0; i < word; i++)
                    {
                        body[1 + 2 * i] = (byte)(Registers[address + i] >> 8);
                        body[2 + 2 * i] = (byte)Registers[address + i];
                    }
                }
                return Frame(request, function, body);
            }
            if (function == 6)
            {
                Console.WriteLine($"fn 6 addr {address} value {word}");
                lock (Registers)
                {
                    Registers[address] = (ushort)word;
                }
                var echo = new byte[12];
                Array.Copy(request, echo, 12);
                return echo;
            }
            Console.WriteLine($"fn {function} unsupported");
            return Frame(request, function | 0x80, new byte[] { 1 });
        }

        // Echoes transaction, protocol and unit id; the length counts unit id, function and body.
        private static byte[] Frame(byte[] request, int function, byte[] body)
        {
            var frame = new byte[8 + body.Length];
            Array.Copy(request, frame, 7);
            frame[4] = (byte)((2 + body.Length) >> 8);
            frame[5] = (byte)(2 + body.Length);
            frame[7] = (byte)function;
            Array.Copy(body, 0, frame, 8, body.Length);
            return frame;
        }

        // Loops until all bytes are in; a 0 read means the peer closed.
        private static bool ReadFully(NetworkStream stream, byte[] buffer, int offset, int count)
        {
            while (count > 0)
            {
                var n = stream.Read(buffer, offset, count);
                if (n == 0)
                {
                    return false;
                }
                offset += n;
                count -= n;
            }
            return true;
        }
    }
}
