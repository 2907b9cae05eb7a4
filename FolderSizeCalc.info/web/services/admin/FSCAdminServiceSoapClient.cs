/*
 * Declares the admin SOAP contract and its client. Each client method passes WebServiceCall.Run a
 * lambda that calls the same operation on ClientBase's Channel, so the caller gets whatever Run
 * returns. The channel's endpoint is looked up in the config file by the contract's
 * ConfigurationName.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace FolderSizeCalc.info.web.services.admin
{
	/// <summary>
	/// The contract attribute of the endpoint in the config must equal this ConfigurationName, or
	/// the parameterless client cannot be built.
	/// </summary>
	[ServiceContract(Namespace="http://portalhost.example/fscportal/services", ConfigurationName="web.services.admin.FSCAdminServiceSoap")]
	public interface FSCAdminServiceSoap
	{
		[OperationContract(Action="http://portalhost.example/fscportal/services/CheckAdminLogin", ReplyAction="*")]
		string CheckAdminLogin(NetworkCredential cred, string hash);

		[OperationContract(Action="http://portalhost.example/fscportal/services/GetData", ReplyAction="*")]
		byte[] GetData(int flag, string filter, string value, bool isSet, string hash);
	}

	/// <summary>
	/// User name and password of an administrator.
	/// </summary>
	[DataContract(Namespace="http://portalhost.example/fscportal/services")]
	public class NetworkCredential
	{
		/// <summary>
		/// With no Order set, DataContractSerializer writes members alphabetically, so Password
		/// comes before UserName on the wire.
		/// </summary>
		[DataMember]
		public string UserName;
		[DataMember]
		public string Password;
	}

	/// <summary>
	/// Client of the admin service; the endpoint comes from the program's config.
	/// </summary>
	public partial class FSCAdminServiceSoapClient : ClientBase<FSCAdminServiceSoap>, FSCAdminServiceSoap
	{
		public FSCAdminServiceSoapClient() { }

		public string CheckAdminLogin(NetworkCredential cred, string hash)
		{
			return WebServiceCall.Run(() => Channel.CheckAdminLogin(cred, hash));
		}

		public byte[] GetData(int flag, string filter, string value, bool isSet, string hash)
		{
			return WebServiceCall.Run(() => Channel.GetData(flag, filter, value, isSet, hash));
		}
	}
}
