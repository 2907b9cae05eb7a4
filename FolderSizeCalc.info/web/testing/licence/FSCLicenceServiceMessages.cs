/*
 * Message contracts for the licence service. With IsWrapped set, each class's body members are
 * written inside one element named by WrapperName in the service namespace. Order fixes the order
 * of those child elements. The public fields are what goes on the wire, and responses expose their
 * result as a field that the client's overloads read.
 */
using System;
using System.ServiceModel;
using FolderSizeCalc.info.web.services.licence;

namespace FolderSizeCalc.info.web.testing.licence
{
	[MessageContract(WrapperName="CountTrialUserInstalls", WrapperNamespace="http://portalhost.example/fscportal/services", IsWrapped=true)]
	public class CountTrialUserInstallsRequest
	{
		/// <summary>
		/// Order 0 and 1 put version ahead of hash. Swapping them changes the element order the
		/// service receives.
		/// </summary>
		[MessageBodyMember(Namespace="http://portalhost.example/fscportal/services", Order=0)]
		public string version;
		[MessageBodyMember(Namespace="http://portalhost.example/fscportal/services", Order=1)]
		public string hash;

		public CountTrialUserInstallsRequest() { }
		public CountTrialUserInstallsRequest(string version, string hash) { this.version = version; this.hash = hash; }
	}

	/// <summary>
	/// Has no body members, so a reply to this call carries no data back to the client.
	/// </summary>
	[MessageContract(WrapperName="CountTrialUserInstallsResponse", WrapperNamespace="http://portalhost.example/fscportal/services", IsWrapped=true)]
	public class CountTrialUserInstallsResponse
	{
	}

	[MessageContract(WrapperName="ActivateUser", WrapperNamespace="http://portalhost.example/fscportal/services", IsWrapped=true)]
	public class ActivateUserRequest
	{
		[MessageBodyMember(Namespace="http://portalhost.example/fscportal/services", Order=0)]
		public ArrayOfString userInfo;

		public ActivateUserRequest() { }
		public ActivateUserRequest(ArrayOfString userInfo) { this.userInfo = userInfo; }
	}

	[MessageContract(WrapperName="ActivateUserResponse", WrapperNamespace="http://portalhost.example/fscportal/services", IsWrapped=true)]
	public class ActivateUserResponse
	{
		[MessageBodyMember(Namespace="http://portalhost.example/fscportal/services", Order=0)]
		public byte[] ActivateUserResult;
	}

	/// <summary>
	/// Has no constructor that takes userInfo, so callers set the field after creating the object.
	/// </summary>
	[MessageContract(WrapperName="UninstallFSCUser", WrapperNamespace="http://portalhost.example/fscportal/services", IsWrapped=true)]
	public class UninstallFSCUserRequest
	{
		[MessageBodyMember(Namespace="http://portalhost.example/fscportal/services", Order=0)]
		public ArrayOfString userInfo;
	}

	[MessageContract(WrapperName="UninstallFSCUserResponse", WrapperNamespace="http://portalhost.example/fscportal/services", IsWrapped=true)]
	public class UninstallFSCUserResponse
	{
		[MessageBodyMember(Namespace="http://portalhost.example/fscportal/services", Order=0)]
		public bool UninstallFSCUserResult;
	}
}
