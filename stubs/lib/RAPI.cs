// SKELETON: to be written by the handheld reader issue.
using System;
namespace OpenNETCF.Desktop.Communication
{
	public class RAPI
	{
		public bool DevicePresent { get { return false; } }
		public bool Connected { get { return false; } }
		public void Connect(bool sync, int timeout) { }
		public bool DeviceFileExists(string path) { return false; }
		public void CopyFileFromDevice(string localFile, string deviceFile, bool overwrite) { }
	}
	public class RAPIException : Exception { }
}
