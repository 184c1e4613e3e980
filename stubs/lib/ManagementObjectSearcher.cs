// Stand-in for WMI's ManagementObjectSearcher (System.Management), whose Get() Mono does not
// implement: the Win32_PnPEntity query is answered with this machine's serial ports, named the
// Windows way ("USB Serial Port (COM2)", n counting from 1 in the order of SerialPort.GetPortNames(),
// which is how the SerialPort stand-in opens a port named COMn).
using System.Collections.Generic;
using System.IO.Ports;

namespace System.Management
{
	public class ManagementObjectSearcher
	{
		public ManagementObjectSearcher(string scope, string query)
		{
		}

		public ManagementObjectCollection Get()
		{
			ManagementObjectCollection devices = new ManagementObjectCollection();
			string[] ports = SerialPort.GetPortNames();
			for (int i = 0; i < ports.Length; i++)
			{
				string kind = ports[i].StartsWith("/dev/ttyUSB") ? "USB Serial Port"
					: ports[i].StartsWith("/dev/ttyACM") ? "USB Serial Device" : "Communications Port";
				devices.Add(new ManagementObject(kind + " (COM" + (i + 1) + ")", kind));
			}
			return devices;
		}
	}

	public class ManagementObjectCollection : List<ManagementObject>
	{
	}

	public class ManagementObject
	{
		private readonly Dictionary<string, object> _properties = new Dictionary<string, object>();

		public ManagementObject(string name, string description)
		{
			_properties["Name"] = name;
			_properties["Status"] = "OK";
			_properties["Description"] = description;
		}

		public object GetPropertyValue(string name)
		{
			return _properties[name];
		}
	}
}
