/*
 * Turns an action name and the user's claims into HTTP calls against one server, mapping JSON both
 * ways with Newtonsoft.Json. Every authenticated call builds its URL with BuildUrl and a fresh
 * client with NewClient, which carries the user's token header. PostAnonymous skips both, for
 * requests made without claims. Any non-success status throws from EnsureSuccessStatusCode before
 * the body is read. The ...MellavioServerResponse wrappers add a second check, turning a Success
 * of false into an exception carrying the server's Error text.
 */
using System.Text;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using ToolManagement.Models;
using System;

namespace ToolManagement.DataAccess
{
    public class BaseDataAccess
    {
		static protected async Task<T> Get<T>(string action, UserClaims claims, Dictionary<string, object> parameters = null)
		{
			var url = BuildUrl(action, claims, parameters);

			// Each call creates and disposes its own HttpClient, so no state carries over between
			// requests except the header NewClient sets.
			using (var client = NewClient(claims))
			{
				var response = await client.GetAsync(url);
				response.EnsureSuccessStatusCode();

				string content = await response.Content.ReadAsStringAsync();
				return JsonConvert.DeserializeObject<T>(content);
			}
		}

		/// <summary>
		/// Used for writes whose result is only pass or fail: callers get no value back, just an
		/// exception when the server sets Success to false.
		/// </summary>
		static protected async Task PostMellavioServerResponse(string action, object data, UserClaims claims, Dictionary<string, object> parameters = null)
		{
			var result = await Post<MellavioServerResponse>(action, data, claims, parameters);
			if (!result.Success)
				throw new Exception(result.Error);
		}

		static protected async Task<T> Post<T>(string action, object data, UserClaims claims, Dictionary<string, object> parameters = null)
		{
			var url = BuildUrl(action, claims, parameters);

			using (var client = NewClient(claims))
			{
				var json = JsonConvert.SerializeObject(data);
				var content = new StringContent(json, Encoding.UTF8, "application/json");

				var response = await client.PostAsync(url, content);
				response.EnsureSuccessStatusCode();

				string responseContent = await response.Content.ReadAsStringAsync();
				return JsonConvert.DeserializeObject<T>(responseContent);
			}
		}

		/// <summary>
		/// Takes a complete URL instead of an action and sends no Token header, so it can be called
		/// without any UserClaims, as login does.
		/// </summary>
		static protected async Task<T> PostAnonymous<T>(string url, object data)
		{
			using (var client = new HttpClient())
			{
				var json = JsonConvert.SerializeObject(data);
				var content = new StringContent(json, Encoding.UTF8, "application/json");

				var response = await client.PostAsync(url, content);
				response.EnsureSuccessStatusCode();

				string responseContent = await response.Content.ReadAsStringAsync();
				return JsonConvert.DeserializeObject<T>(responseContent);
			}
		}

		static protected async Task PutMellavioServerResponse(string action, object data, UserClaims claims, Dictionary<string, object> parameters = null)
		{
			var result = await Put<MellavioServerResponse>(action, data, claims, parameters);
			if (!result.Success)
				throw new Exception(result.Error);
		}

		static protected async Task<T> Put<T>(string action, object data, UserClaims claims, Dictionary<string, object> parameters = null)
		{
			var url = BuildUrl(action, claims, parameters);
		
			using (var client = NewClient(claims))
			{
				// A null payload sends an empty body rather than the JSON text null.
				string json = data == null ? "" : JsonConvert.SerializeObject(data);
				var content = new StringContent(json, Encoding.UTF8, "application/json");

				var response = await client.PutAsync(url, content);
				response.EnsureSuccessStatusCode();

				string responseContent = await response.Content.ReadAsStringAsync();
				return JsonConvert.DeserializeObject<T>(responseContent);
			}
		}

		static protected async Task<T> Delete<T>(string action, UserClaims claims, Dictionary<string, object> parameters = null)
		{
			var url = BuildUrl(action, claims, parameters);

			using (var client = NewClient(claims))
			{
				var response = await client.DeleteAsync(url);
				response.EnsureSuccessStatusCode();

				string content = await response.Content.ReadAsStringAsync();
				return JsonConvert.DeserializeObject<T>(content);
			}
		}

		static private HttpClient NewClient(UserClaims claims)
		{
			var client = new HttpClient();
			client.DefaultRequestHeaders.Add("Token", claims.MellavioToken);
			return client;
		}

		/// <summary>
		/// The fixed query text starts with appname= and no separator, so the value read into
		/// serverUrl must already end where a query can begin. Action, AddressNumber and ShipTo go
		/// in unescaped; only extra parameter values are escaped. Example: action Tool with
		/// parameters {ToolID: 12} yields the base query followed by &amp;ToolID=12.
		/// </summary>
		static private string BuildUrl(string action, UserClaims claims, Dictionary<string, object> parameters)
		{
			var serverUrl = C.MellavioServerUrl;
			var url = new StringBuilder(serverUrl);

			url.AppendFormat("appname=IFSToolManagement&prgname=HTTP&arguments=-ATMS%23{0}&AddressNumber={1}&ShipTo={2}",
											  action, claims.AddressNumber, claims.ShipTo);
			// Parameters with null values are dropped rather than sent empty. Values are URL encoded,
			// so one holding '&', '=' or spaces stays a single value.
			if (parameters != null)
			{
				foreach (var parameter in parameters)
				{
					if (parameter.Value != null)
						url.AppendFormat("&{0}={1}", parameter.Key, Uri.EscapeDataString(parameter.Value.ToString()));
				}
			}

			return url.ToString();
		}
	}
}
