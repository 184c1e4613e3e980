using System;
using System.Xml.Linq;

namespace Services
{
	// SKELETON: to be written by the PrintingService issue.
	public static class PrintingService
	{
		public static XElement Answer(XElement operation, string dataFolder)
		{
			throw new NotImplementedException(operation.Name.LocalName);
		}
	}
}
