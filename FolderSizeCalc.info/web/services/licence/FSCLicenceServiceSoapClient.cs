/*
 * Client for the licence SOAP service, whose operations take wrapped request and response message
 * objects. Each explicit interface member forwards its request to the channel through
 * WebServiceCall.Run. The public overloads build the request from plain arguments and unwrap the
 * result, so callers never handle the message classes. UninstallFSCUser has no public overload and
 * can be reached only through the interface.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel;
using FolderSizeCalc.info.web.testing.licence;

namespace FolderSizeCalc.info.web.services.licence
{
	/// <summary>
	/// Serializes as an ArrayOfString element holding one string element per item, in the service's
	/// namespace.
	/// </summary>
	[CollectionDataContract(Name="ArrayOfString", Namespace="http://portalhost.example/fscportal/services", ItemName="string")]
	public class ArrayOfString : List<string>
	{
	}

	/// <summary>
	/// Client of the licence service; the endpoint comes from the program's config.
	/// </summary>
	public partial class FSCLicenceServiceSoapClient : ClientBase<FSCLicenceServiceSoap>, FSCLicenceServiceSoap
	{
		public FSCLicenceServiceSoapClient() { }

		CountTrialUserInstallsResponse FSCLicenceServiceSoap.CountTrialUserInstalls(CountTrialUserInstallsRequest request)
		{
			return WebServiceCall.Run(() => Channel.CountTrialUserInstalls(request));
		}

		/// <summary>
		/// The response has no body members, so there is nothing to return.
		/// </summary>
		public void CountTrialUserInstalls(string version, string hash)
		{
			((FSCLicenceServiceSoap)this).CountTrialUserInstalls(new CountTrialUserInstallsRequest(version, hash));
		}

		ActivateUserResponse FSCLicenceServiceSoap.ActivateUser(ActivateUserRequest request)
		{
			return WebServiceCall.Run(() => Channel.ActivateUser(request));
		}

		public byte[] ActivateUser(ArrayOfString userInfo)
		{
			return ((FSCLicenceServiceSoap)this).ActivateUser(new ActivateUserRequest(userInfo)).ActivateUserResult;
		}

		UninstallFSCUserResponse FSCLicenceServiceSoap.UninstallFSCUser(UninstallFSCUserRequest request)
		{
			return WebServiceCall.Run(() => Channel.UninstallFSCUser(request));
		}

		public DateTime ServerTime()
		{
			return WebServiceCall.Run(() => Channel.ServerTime());
		}
	}
}
