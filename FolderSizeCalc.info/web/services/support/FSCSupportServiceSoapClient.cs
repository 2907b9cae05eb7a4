/*
 * Client for the support SOAP service: it sends error reports, asks about updates and fetches
 * files by key. Explicit interface members pass the wrapped request to the channel through
 * WebServiceCall.Run. The public overloads wrap plain arguments and return only the result field.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel;
using FolderSizeCalc.info.web.testing.support;

namespace FolderSizeCalc.info.web.services.support
{
	/// <summary>
	/// This is a different CLR type from the licence service's ArrayOfString, even with the same
	/// contract name and namespace. A list built for one client cannot be passed to the other.
	/// </summary>
	[CollectionDataContract(Name="ArrayOfString", Namespace="http://portalhost.example/fscportal/services", ItemName="string")]
	public class ArrayOfString : List<string>
	{
	}

	/// <summary>
	/// Client of the support service; the endpoint comes from the program's config.
	/// </summary>
	public partial class FSCSupportServiceSoapClient : ClientBase<FSCSupportServiceSoap>, FSCSupportServiceSoap
	{
		public FSCSupportServiceSoapClient() { }

		SendErrorReportResponse FSCSupportServiceSoap.SendErrorReport(SendErrorReportRequest request)
		{
			return WebServiceCall.Run(() => Channel.SendErrorReport(request));
		}

		public bool SendErrorReport(ArrayOfString errorInfo)
		{
			return ((FSCSupportServiceSoap)this).SendErrorReport(new SendErrorReportRequest(errorInfo)).SendErrorReportResult;
		}

		CheckForUpdatesResponse FSCSupportServiceSoap.CheckForUpdates(CheckForUpdatesRequest request)
		{
			return WebServiceCall.Run(() => Channel.CheckForUpdates(request));
		}

		public string CheckForUpdates(string version)
		{
			return ((FSCSupportServiceSoap)this).CheckForUpdates(new CheckForUpdatesRequest(version)).CheckForUpdatesResult;
		}

		ReturnFileResponse FSCSupportServiceSoap.ReturnFile(ReturnFileRequest request)
		{
			return WebServiceCall.Run(() => Channel.ReturnFile(request));
		}

		public byte[] ReturnFile(string key)
		{
			return ((FSCSupportServiceSoap)this).ReturnFile(new ReturnFileRequest(key)).ReturnFileResult;
		}
	}
}
