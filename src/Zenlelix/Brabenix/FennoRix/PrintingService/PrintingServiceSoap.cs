namespace Zenlelix.Brabenix.FennoRix.PrintingService
{
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
	[System.ServiceModel.ServiceContractAttribute(ConfigurationName="PrintingService.PrintingServiceSoap")]
	public interface PrintingServiceSoap {

		/// <remarks/>
		[System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetTestPrintSetData", ReplyAction="*")]
		GetTestPrintSetDataResponse GetTestPrintSetData(GetTestPrintSetDataRequest request);

		/// <remarks/>
		[System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetPrintSetData", ReplyAction="*")]
		GetPrintSetDataResponse GetPrintSetData(GetPrintSetDataRequest request);

		/// <remarks/>
		[System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetCouponLabelData", ReplyAction="*")]
		GetCouponLabelDataResponse GetCouponLabelData(GetCouponLabelDataRequest request);

		/// <remarks/>
		[System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetMailingLabelData", ReplyAction="*")]
		GetMailingLabelDataResponse GetMailingLabelData(GetMailingLabelDataRequest request);

		/// <remarks/>
		[System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/LogError", ReplyAction="*")]
		LogErrorResponse LogError(LogErrorRequest request);
	}
}
