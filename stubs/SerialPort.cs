// Stand-in for System.IO.Ports.SerialPort, compiled off Windows only. Mono's own SerialPort
// raises no DataReceived and cannot open a pseudo-terminal, so nothing could ever be received
// here. The device at the end of the line is a reply table: Open() reads the text file named by
// PortName (relative to the working folder), one line "request bytes = reply bytes" in hex,
// '#' starting a comment. Write looks up exactly the bytes written; a match queues the reply and
// raises DataReceived from another thread, as a real port does; no match, no answer.
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Threading;

namespace System.IO.Ports
{
    public delegate void SerialDataReceivedEventHandler(object sender, SerialDataReceivedEventArgs e);

    public class SerialDataReceivedEventArgs : EventArgs
    {
    }

    public class SerialPort : Component
    {
        private readonly Dictionary<string, byte[]> replies = new Dictionary<string, byte[]>();
        private readonly Queue<byte> input = new Queue<byte>();
        private bool isOpen;

        public SerialPort()
        {
            PortName = "COM1";
            BaudRate = 9600;
            Parity = Parity.None;
            DataBits = 8;
            StopBits = StopBits.One;
            Handshake = Handshake.None;
        }

        public SerialPort(IContainer container) : this()
        {
            container.Add(this);
        }

        public event SerialDataReceivedEventHandler DataReceived;

        public string PortName { get; set; }
        public int BaudRate { get; set; }
        public Parity Parity { get; set; }
        public int DataBits { get; set; }
        public StopBits StopBits { get; set; }
        public Handshake Handshake { get; set; }
        public bool DtrEnable { get; set; }
        public bool RtsEnable { get; set; }
        /// <summary>
        /// Both timeouts start at 0 here, while the real class starts them at InfiniteTimeout (-1).
        /// Neither ReadByte nor Write uses them in this stub.
        /// </summary>
        public int ReadTimeout { get; set; }
        public int WriteTimeout { get; set; }

        public bool IsOpen
        {
            get { return isOpen; }
        }

        public int BytesToRead
        {
            get
            {
                CheckOpen();
                lock (input) return input.Count;
            }
        }

        public void Open()
        {
            if (isOpen) throw new InvalidOperationException("The port is already open.");
            replies.Clear();
            foreach (string line in File.ReadAllLines(PortName))
            {
                string text = line;
                int comment = text.IndexOf('#');
                if (comment >= 0) text = text.Substring(0, comment);
                int eq = text.IndexOf('=');
                if (eq < 0) continue;
                replies[Key(ParseHex(text.Substring(0, eq)))] = ParseHex(text.Substring(eq + 1));
            }
            lock (input) input.Clear();
            isOpen = true;
        }

        public void Close()
        {
            isOpen = false;
            lock (input) input.Clear();
        }

        public void Write(byte[] buffer, int offset, int count)
        {
            CheckOpen();
            byte[] sent = new byte[count];
            Array.Copy(buffer, offset, sent, 0, count);
            byte[] reply;
            if (!replies.TryGetValue(Key(sent), out reply)) return;
            ThreadPool.QueueUserWorkItem(delegate
            {
                if (!isOpen) return;
                lock (input)
                {
                    foreach (byte b in reply) input.Enqueue(b);
                }
                SerialDataReceivedEventHandler handler = DataReceived;
                if (handler != null) handler(this, new SerialDataReceivedEventArgs());
            });
        }

        public int ReadByte()
        {
            CheckOpen();
            lock (input)
            {
                // An empty buffer throws TimeoutException at once, whatever ReadTimeout is,
                // whereas the real ReadByte waits for a byte until the timeout runs out.
                if (input.Count == 0) throw new TimeoutException("The operation has timed out.");
                return input.Dequeue();
            }
        }

        public void DiscardInBuffer()
        {
            CheckOpen();
            lock (input) input.Clear();
        }

        public void DiscardOutBuffer()
        {
            // Nothing is ever queued for sending here, so only the open check remains.
            CheckOpen();
        }

        protected override void Dispose(bool disposing)
        {
            Close();
            base.Dispose(disposing);
        }

        private void CheckOpen()
        {
            if (!isOpen) throw new InvalidOperationException("The port is closed.");
        }

        private static byte[] ParseHex(string text)
        {
            string[] parts = text.Split(new[] { ' ', '\t', ',' }, StringSplitOptions.RemoveEmptyEntries);
            byte[] bytes = new byte[parts.Length];
            for (int i = 0; i < parts.Length; i++)
                bytes[i] = byte.Parse(parts[i], NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            return bytes;
        }

        private static string Key(byte[] bytes)
        {
            return BitConverter.ToString(bytes);
        }
    }
}
