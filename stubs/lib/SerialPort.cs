// Stand-in for System.IO.Ports.SerialPort (System.dll), whose Mono version never raises
// DataReceived and cannot open a pseudo-terminal: the named port's device node is opened as a
// stream, a reading thread raises DataReceived, and the line settings are kept as plain values.
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace System.IO.Ports
{
	public delegate void SerialDataReceivedEventHandler(object sender, SerialDataReceivedEventArgs e);

	public class SerialDataReceivedEventArgs : EventArgs
	{
	}

	public class SerialPort
	{
		[StructLayout(LayoutKind.Sequential)]
		private struct PollFd
		{
			public int Fd;
			public short Events;
			public short Revents;
		}

		[DllImport("libc")]
		private static extern int poll([In, Out] PollFd[] fds, uint count, int timeout);

		private const short PollIn = 1;

		private readonly string _portName;
		private readonly StringBuilder _received = new StringBuilder();
		private FileStream _input, _output;
		private Thread _reader;
		private volatile bool _isOpen;

		public event SerialDataReceivedEventHandler DataReceived;

		public int BaudRate { get; set; }
		public Handshake Handshake { get; set; }
		public bool RtsEnable { get; set; }
		public bool DtrEnable { get; set; }

		public bool IsOpen
		{
			get { return _isOpen; }
		}

		public SerialPort(string portName, int baudRate, Parity parity, int dataBits, StopBits stopBits)
		{
			_portName = portName;
			BaudRate = baudRate;
		}

		/// <summary>The serial device nodes of this machine, as Mono lists them on Linux, sorted.</summary>
		public static string[] GetPortNames()
		{
			List<string> names = new List<string>();
			foreach (string name in Directory.GetFiles("/dev", "tty*"))
			{
				if (name.StartsWith("/dev/ttyS") || name.StartsWith("/dev/ttyUSB") || name.StartsWith("/dev/ttyACM"))
				{
					names.Add(name);
				}
			}
			names.Sort(StringComparer.Ordinal);
			return names.ToArray();
		}

		public void Open()
		{
			if (_isOpen)
			{
				throw new InvalidOperationException("The port is already open.");
			}
			if (!File.Exists(_portName))
			{
				throw new IOException("The port '" + _portName + "' does not exist.");
			}
			_input = new FileStream(_portName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 1);
			_output = new FileStream(_portName, FileMode.Open, FileAccess.Write, FileShare.ReadWrite, 1);
			lock (_received)
			{
				_received.Length = 0;
			}
			_isOpen = true;
			_reader = new Thread(read);
			_reader.IsBackground = true;
			_reader.Start(_input);
		}

		/// <summary>
		/// Waits for input in short polls, so that Close can end the thread before closing the
		/// device node.
		/// </summary>
		private void read(object state)
		{
			FileStream input = (FileStream)state;
			PollFd[] fds = { new PollFd { Fd = (int)input.SafeFileHandle.DangerousGetHandle(), Events = PollIn } };
			byte[] buffer = new byte[4096];
			while (_isOpen && input == _input)
			{
				if (poll(fds, 1, 100) <= 0 || !_isOpen)
				{
					continue;
				}
				int count;
				try
				{
					count = input.Read(buffer, 0, buffer.Length);
				}
				catch (IOException)
				{
					count = 0;
				}
				if (count <= 0)
				{
					break;
				}
				lock (_received)
				{
					_received.Append(Encoding.ASCII.GetString(buffer, 0, count));
				}
				SerialDataReceivedEventHandler handler = DataReceived;
				if (handler != null)
				{
					handler(this, new SerialDataReceivedEventArgs());
				}
			}
		}

		public string ReadExisting()
		{
			lock (_received)
			{
				string data = _received.ToString();
				_received.Length = 0;
				return data;
			}
		}

		public void DiscardInBuffer()
		{
			lock (_received)
			{
				_received.Length = 0;
			}
		}

		public void Write(string text)
		{
			write(Encoding.ASCII.GetBytes(text));
		}

		public void Write(char[] buffer, int offset, int count)
		{
			write(Encoding.ASCII.GetBytes(buffer, offset, count));
		}

		private void write(byte[] bytes)
		{
			if (!_isOpen)
			{
				throw new InvalidOperationException("The port is closed.");
			}
			_output.Write(bytes, 0, bytes.Length);
			_output.Flush();
		}

		public void Close()
		{
			if (!_isOpen)
			{
				return;
			}
			_isOpen = false;
			if (Thread.CurrentThread != _reader)
			{
				_reader.Join();
			}
			_input.Dispose();
			_output.Dispose();
		}
	}
}
