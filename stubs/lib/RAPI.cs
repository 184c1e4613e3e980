// Stand-in for OpenNETCF.Desktop.Communication's RAPI (ActiveSync's remote API to a connected
// Windows CE device): the device's file system is the folder that the environment variable
// WINDOWS_CE_DEVICE_FOLDER names; no such folder means no device.
using System;
using System.IO;

namespace OpenNETCF.Desktop.Communication
{
	public class RAPI
	{
		private bool _connected;

		private static string deviceFolder
		{
			get { return Environment.GetEnvironmentVariable("WINDOWS_CE_DEVICE_FOLDER"); }
		}

		public bool DevicePresent
		{
			get { return !string.IsNullOrEmpty(deviceFolder) && Directory.Exists(deviceFolder); }
		}

		public bool Connected
		{
			get { return _connected && DevicePresent; }
		}

		public void Connect(bool waitForInit, int timeoutSeconds)
		{
			if (!DevicePresent)
			{
				throw new RAPIException("Timeout waiting for device connection.");
			}
			_connected = true;
		}

		public bool DeviceFileExists(string remoteFileName)
		{
			return devicePath(remoteFileName) != null;
		}

		public void CopyFileFromDevice(string localFileName, string remoteFileName, bool overwrite)
		{
			if (!Connected)
			{
				throw new RAPIException("Device not connected");
			}
			string path = devicePath(remoteFileName);
			if (path == null)
			{
				throw new RAPIException("Could not open remote file: " + remoteFileName);
			}
			File.Copy(path, localFileName, overwrite);
		}

		/// <summary>The file behind a device path; names match whatever their case, as on the device.</summary>
		private string devicePath(string remoteFileName)
		{
			if (!DevicePresent)
			{
				return null;
			}
			string path = deviceFolder;
			foreach (string part in remoteFileName.Split(new char[] { '\\' }, StringSplitOptions.RemoveEmptyEntries))
			{
				if (!Directory.Exists(path))
				{
					return null;
				}
				path = Array.Find(Directory.GetFileSystemEntries(path), entry => string.Equals(Path.GetFileName(entry), part, StringComparison.OrdinalIgnoreCase));
				if (path == null)
				{
					return null;
				}
			}
			return File.Exists(path) ? path : null;
		}
	}

	public class RAPIException : Exception
	{
		public RAPIException(string message) : base(message)
		{
		}
	}
}
