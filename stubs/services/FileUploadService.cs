using System;
using System.Xml.Linq;

namespace Services
{
	// SKELETON: to be written by the FileUploadService issue.
	public static class FileUploadService
	{
		public static XElement Answer(XElement operation, string dataFolder)
		{
			throw new NotImplementedException(operation.Name.LocalName);
		}
	}
}
