// Stand-in for System.IO.Ports.SerialPort (System.dll), whose Mono version never raises
// DataReceived and cannot open a pseudo-terminal: the named port's device node is read and written
// directly, a reading thread raises DataReceived, and the line settings are kept as plain values.
// The node is opened as a serial driver opens it, without making it the program's controlling
// terminal: otherwise a program started as a session leader is hung up when the reader goes away.
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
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

		[DllImport("libc", SetLastError = true)]
		private static extern int open(string path, int flags);

		[DllImport("libc", SetLastError = true)]
		private static extern IntPtr read(int fd, byte[] buffer, IntPtr count);

		[DllImport("libc", SetLastError = true)]
		private static extern IntPtr write(int fd, byte[] buffer, IntPtr count);

		[DllImport("libc")]
		private static extern int close(int fd);

		private const short PollIn = 1;
		// O_RDWR | O_NOCTTY, the same on x86-64 and arm64 Linux.
		private const int ReadWriteNoControllingTerminal = 0x2 | 0x100;

		private readonly string _portName;
		private readonly StringBuilder _received = new StringBuilder();
		private int _fd = -1;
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

		/// <summary>
		/// A Windows port name COMn stands for the nth device node in GetPortNames() order, as the WMI
		/// stand-in names the devices; any other name is the device node's path.
		/// </summary>
		public SerialPort(string portName, int baudRate, Parity parity, int dataBits, StopBits stopBits)
		{
			Match windowsName = Regex.Match(portName, @"^COM(\d+)$");
			_portName = windowsName.Success ? GetPortNames()[int.Parse(windowsName.Groups[1].Value) - 1] : portName;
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
			_fd = open(_portName, ReadWriteNoControllingTerminal);
			if (_fd < 0)
			{
				throw new IOException("The port '" + _portName + "' could not be opened (error " + Marshal.GetLastWin32Error() + ").");
			}
			lock (_received)
			{
				_received.Length = 0;
			}
			_isOpen = true;
			_reader = new Thread(read);
			_reader.IsBackground = true;
			_reader.Start(_fd);
		}

		/// <summary>
		/// Waits for input in short polls, so that Close can end the thread before closing the
		/// device node.
		/// </summary>
		private void read(object state)
		{
			int fd = (int)state;
			PollFd[] fds = { new PollFd { Fd = fd, Events = PollIn } };
			byte[] buffer = new byte[4096];
			while (_isOpen && fd == _fd)
			{
				if (poll(fds, 1, 100) <= 0 || !_isOpen)
				{
					continue;
				}
				int count = (int)read(fd, buffer, (IntPtr)buffer.Length);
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
			for (int done = 0; done < bytes.Length;)
			{
				byte[] rest = new byte[bytes.Length - done];
				Array.Copy(bytes, done, rest, 0, rest.Length);
				int count = (int)write(_fd, rest, (IntPtr)rest.Length);
				if (count < 0)
				{
					throw new IOException("Writing to the port '" + _portName + "' failed (error " + Marshal.GetLastWin32Error() + ").");
				}
				done += count;
			}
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
			close(_fd);
			_fd = -1;
		}
	}
}
