using System;

namespace Zenlelix.Brabenix.FennoRix.ComputerAccess.Quickbooks
{
	// SKELETON: to be written by the QuickBooks issue.
	public class QuickBooksInterface : IQuickBooksCOMInterface
	{
		public string FinancialExportServiceEndpointAddress { get; set; }
		public bool IsGettingFile { get; set; }
		public string FilePath { get; set; }
		public Guid OrganizationId { get; set; }
		public string OrganizationName { get; set; }
		public bool IsFinished { get; set; }
		public bool HasErrors { get; set; }
		public Guid? ReExportId { get; set; }
		public string getStatus() { throw new NotImplementedException(); }
		public string getDebugInformation() { throw new NotImplementedException(); }
		public string GetQuickBooksAccounts(byte type) { throw new NotImplementedException(); }
		public string GetQuickBooksVendors() { throw new NotImplementedException(); }
		public string GetQuickBooksClasses() { throw new NotImplementedException(); }
		public bool GetQuickBooksFilename() { throw new NotImplementedException(); }
		public bool CanExecute() { throw new NotImplementedException(); }
		public bool CanLoadAssembly() { throw new NotImplementedException(); }
		public bool OpenOnlineConnection() { throw new NotImplementedException(); }
		public bool OpenLocalConnection(string file) { throw new NotImplementedException(); }
		public void CloseConnection() { throw new NotImplementedException(); }
		public void CancelExport() { throw new NotImplementedException(); }
		public void ContinuePastError() { throw new NotImplementedException(); }
		public void ExportQuickBooksData(string filenames, string organizationIds, string organizationNames, string modifiedBy, string reExportIdString) { throw new NotImplementedException(); }
	}
}
