using System;
using System.CodeDom.Compiler;
using System.ServiceModel;
using System.Xml.Serialization;

namespace FolderSizeCalc.info.web.testing.support
{
	[GeneratedCode("System.ServiceModel", "4.0.0.0")]
	[ServiceContract(Namespace="http://portalhost.example/fscportal/services", ConfigurationName="web.testing.support.FSCSupportServiceSoap")]
	public interface FSCSupportServiceSoap
	{
		[OperationContract(Action="http://portalhost.example/fscportal/services/SendErrorReport", ReplyAction="*")]
		SendErrorReportResponse SendErrorReport(SendErrorReportRequest request);
		
		[OperationContract(Action="http://portalhost.example/fscportal/services/CheckForUpdates", ReplyAction="*")]
		CheckForUpdatesResponse CheckForUpdates(CheckForUpdatesRequest request);
		
		[OperationContract(Action="http://portalhost.example/fscportal/services/ReturnFile", ReplyAction="*")]
		ReturnFileResponse ReturnFile(ReturnFileRequest request);
	}
}
