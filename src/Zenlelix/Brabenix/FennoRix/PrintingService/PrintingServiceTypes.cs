using System.Collections.Generic;
using Zenlelix.Brabenix.FennoRix.ComputerAccess.Printer;

namespace Zenlelix.Brabenix.FennoRix.PrintingService
{
	/// <summary>
	/// What each Get...Data operation answers: the layout and field definitions of the template
	/// asked for, and the labels to print on it. It travels as the JSON text of the operation's
	/// Result.
	/// </summary>
	public class PrintSet
	{
		public AveryPrintSetHeader Header { get; set; }
		public List<AveryLabel> Labels { get; set; }
	}

	/// <remarks/>
	[System.ServiceModel.MessageContractAttribute(WrapperName="GetTestPrintSetData", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
	public partial class GetTestPrintSetDataRequest {
		[System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
		public string printerType;
		[System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
		public string templateName;
	}

	/// <remarks/>
	[System.ServiceModel.MessageContractAttribute(WrapperName="GetTestPrintSetDataResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
	public partial class GetTestPrintSetDataResponse {
		[System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
		public string GetTestPrintSetDataResult;
	}

	/// <remarks/>
	[System.ServiceModel.MessageContractAttribute(WrapperName="GetPrintSetData", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
	public partial class GetPrintSetDataRequest {
		[System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
		public string stockLabelPrintSetId;
		[System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
		public string templateName;
	}

	/// <remarks/>
	[System.ServiceModel.MessageContractAttribute(WrapperName="GetPrintSetDataResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
	public partial class GetPrintSetDataResponse {
		[System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
		public string GetPrintSetDataResult;
	}

	/// <remarks/>
	[System.ServiceModel.MessageContractAttribute(WrapperName="GetCouponLabelData", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
	public partial class GetCouponLabelDataRequest {
		[System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
		public string couponId;
		[System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
		public string templateName;
	}

	/// <remarks/>
	[System.ServiceModel.MessageContractAttribute(WrapperName="GetCouponLabelDataResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
	public partial class GetCouponLabelDataResponse {
		[System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
		public string GetCouponLabelDataResult;
	}

	/// <remarks/>
	[System.ServiceModel.MessageContractAttribute(WrapperName="GetMailingLabelData", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
	public partial class GetMailingLabelDataRequest {
		[System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
		public string organizationId;
		[System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
		public string parmString;
		[System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
		public string templateName;
	}

	/// <remarks/>
	[System.ServiceModel.MessageContractAttribute(WrapperName="GetMailingLabelDataResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
	public partial class GetMailingLabelDataResponse {
		[System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
		public string GetMailingLabelDataResult;
	}

	/// <remarks/>
	[System.ServiceModel.MessageContractAttribute(WrapperName="LogError", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
	public partial class LogErrorRequest {
		[System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
		public string errorMessage;
	}

	/// <remarks/>
	[System.ServiceModel.MessageContractAttribute(WrapperName="LogErrorResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
	public partial class LogErrorResponse {
	}

	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
	public partial class PrintingServiceSoapClient : System.ServiceModel.ClientBase<PrintingServiceSoap>, PrintingServiceSoap {

		public PrintingServiceSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) :
				base(binding, remoteAddress) {
		}

		public GetTestPrintSetDataResponse GetTestPrintSetData(GetTestPrintSetDataRequest request) {
			return base.Channel.GetTestPrintSetData(request);
		}

		public GetPrintSetDataResponse GetPrintSetData(GetPrintSetDataRequest request) {
			return base.Channel.GetPrintSetData(request);
		}

		public GetCouponLabelDataResponse GetCouponLabelData(GetCouponLabelDataRequest request) {
			return base.Channel.GetCouponLabelData(request);
		}

		public GetMailingLabelDataResponse GetMailingLabelData(GetMailingLabelDataRequest request) {
			return base.Channel.GetMailingLabelData(request);
		}

		public LogErrorResponse LogError(LogErrorRequest request) {
			return base.Channel.LogError(request);
		}
	}
}
