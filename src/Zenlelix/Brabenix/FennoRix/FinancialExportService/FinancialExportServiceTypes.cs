namespace Zenlelix.Brabenix.FennoRix.FinancialExportService
{
	// SKELETON: to be written by the QuickBooks issue.
	public class FinancialExport { }
	public class DownloadFinancialDataCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
	{
		internal DownloadFinancialDataCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { }
	}
	public class DownloadMappingDataCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
	{
		internal DownloadMappingDataCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { }
	}
	public class GetReferenceNumberCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
	{
		internal GetReferenceNumberCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { }
	}
}
