namespace Zenlelix.Brabenix.FennoRix.PrintingService
{
	// SKELETON: to be written by the printing issue.
	public class GetTestPrintSetDataRequest { }
	public class GetTestPrintSetDataResponse { }
	public class GetPrintSetDataRequest { }
	public class GetPrintSetDataResponse { }
	public class GetCouponLabelDataRequest { }
	public class GetCouponLabelDataResponse { }
	public class GetMailingLabelDataRequest { }
	public class GetMailingLabelDataResponse { }
	public class LogErrorRequest { }
	public class LogErrorResponse { }
}
