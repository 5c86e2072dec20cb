// Stand-in for WSE 3.0's Microsoft.Web.Services3.WebServicesClientProtocol (not on NuGet): Mono's SOAP client does the work.
namespace Microsoft.Web.Services3
{
	/// <summary>
	/// WSE's class adds members such as SetPolicy and RequestSoapContext; this empty body gives
	/// only the SOAP client.
	/// </summary>
	public class WebServicesClientProtocol : System.Web.Services.Protocols.SoapHttpClientProtocol
	{
	}
}
