// SKELETON: to be written by the handheld reader issue.
using System.Collections.Generic;
namespace System.Management
{
	public class ManagementObjectSearcher
	{
		public ManagementObjectSearcher(string scope, string query) { }
		public List<ManagementObject> Get() { return new List<ManagementObject>(); }
	}
	public class ManagementObject
	{
		public object GetPropertyValue(string name) { return null; }
	}
}
