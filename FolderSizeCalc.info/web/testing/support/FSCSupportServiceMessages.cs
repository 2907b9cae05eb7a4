/*
 * Message contracts for the support service, with one request and one response class per call.
 * IsWrapped puts the body members inside an element named by WrapperName, and each class's single
 * member has Order 0. The support client builds requests through their one-argument constructors
 * and reads back the single result field.
 */
using System;
using System.ServiceModel;
using FolderSizeCalc.info.web.services.support;

namespace FolderSizeCalc.info.web.testing.support
{
	[MessageContract(WrapperName="SendErrorReport", WrapperNamespace="http://portalhost.example/fscportal/services", IsWrapped=true)]
	public class SendErrorReportRequest
	{
		[MessageBodyMember(Namespace="http://portalhost.example/fscportal/services", Order=0)]
		public ArrayOfString errorInfo;

		public SendErrorReportRequest() { }
		public SendErrorReportRequest(ArrayOfString errorInfo) { this.errorInfo = errorInfo; }
	}

	[MessageContract(WrapperName="SendErrorReportResponse", WrapperNamespace="http://portalhost.example/fscportal/services", IsWrapped=true)]
	public class SendErrorReportResponse
	{
		/// <summary>
		/// Read by the client's SendErrorReport overload and returned as its bool value.
		/// </summary>
		[MessageBodyMember(Namespace="http://portalhost.example/fscportal/services", Order=0)]
		public bool SendErrorReportResult;
	}

	[MessageContract(WrapperName="CheckForUpdates", WrapperNamespace="http://portalhost.example/fscportal/services", IsWrapped=true)]
	public class CheckForUpdatesRequest
	{
		[MessageBodyMember(Namespace="http://portalhost.example/fscportal/services", Order=0)]
		public string version;

		public CheckForUpdatesRequest() { }
		public CheckForUpdatesRequest(string version) { this.version = version; }
	}

	[MessageContract(WrapperName="CheckForUpdatesResponse", WrapperNamespace="http://portalhost.example/fscportal/services", IsWrapped=true)]
	public class CheckForUpdatesResponse
	{
		[MessageBodyMember(Namespace="http://portalhost.example/fscportal/services", Order=0)]
		public string CheckForUpdatesResult;
	}

	[MessageContract(WrapperName="ReturnFile", WrapperNamespace="http://portalhost.example/fscportal/services", IsWrapped=true)]
	public class ReturnFileRequest
	{
		[MessageBodyMember(Namespace="http://portalhost.example/fscportal/services", Order=0)]
		public string key;

		public ReturnFileRequest() { }
		public ReturnFileRequest(string key) { this.key = key; }
	}

	[MessageContract(WrapperName="ReturnFileResponse", WrapperNamespace="http://portalhost.example/fscportal/services", IsWrapped=true)]
	public class ReturnFileResponse
	{
		[MessageBodyMember(Namespace="http://portalhost.example/fscportal/services", Order=0)]
		public byte[] ReturnFileResult;
	}
}
