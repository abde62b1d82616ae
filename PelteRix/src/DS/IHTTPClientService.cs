/*
 * Declares one call that hands out an HttpClient for making requests.
 */
using System.Net.Http;

namespace PelteRix.DS
{
	public interface IHTTPClientService
	{
		HttpClient GetHttpClient();
	}
}
