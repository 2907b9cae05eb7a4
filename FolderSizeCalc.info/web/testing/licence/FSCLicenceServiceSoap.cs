using System;
using System.CodeDom.Compiler;
using System.ServiceModel;
using System.Xml.Serialization;

namespace FolderSizeCalc.info.web.testing.licence
{
	[ServiceContract(Namespace="http://portalhost.example/fscportal/services", ConfigurationName="web.testing.licence.FSCLicenceServiceSoap")]
	[GeneratedCode("System.ServiceModel", "4.0.0.0")]
	public interface FSCLicenceServiceSoap
	{
		[OperationContract(Action="http://portalhost.example/fscportal/services/CountTrialUserInstalls", ReplyAction="*")]
		CountTrialUserInstallsResponse CountTrialUserInstalls(CountTrialUserInstallsRequest request);
		
		[OperationContract(Action="http://portalhost.example/fscportal/services/ActivateUser", ReplyAction="*")]
		ActivateUserResponse ActivateUser(ActivateUserRequest request);
		
		[OperationContract(Action="http://portalhost.example/fscportal/services/UninstallFSCUser", ReplyAction="*")]
		UninstallFSCUserResponse UninstallFSCUser(UninstallFSCUserRequest request);
		
		[OperationContract(Action="http://portalhost.example/fscportal/services/ServerTime", ReplyAction="*")]
		DateTime ServerTime();
	}
}
