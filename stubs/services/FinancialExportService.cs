using System;
using System.Xml.Linq;

namespace Services
{
	// SKELETON: to be written by the FinancialExportService issue.
	public static class FinancialExportService
	{
		public static XElement Answer(XElement operation, string dataFolder)
		{
			throw new NotImplementedException(operation.Name.LocalName);
		}
	}
}
