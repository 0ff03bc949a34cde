/*
 * Calls the remote API over HTTP. PostRequest and GetRequest prefix apiLocation with
 * Settings.Security.Dom, add the API and user tokens as headers, and return the response body as a
 * string whatever the status code. PrepareHttpContentJson builds a JSON body for a POST.
 * NetworkIssue sorts error messages into connectivity failures and others.
 */
using Taldaria.Settings;
using System;
using System.Text;
using System.Threading.Tasks;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Json;

using System.Xml.Serialization;
using Newtonsoft.Json;

namespace Taldaria.Helpers
{
    public class Web
    {
        public async static Task<string> PostRequest(string apiLocation, HttpContent content)
        {
            HttpClient client = new HttpClient();
            client.DefaultRequestHeaders.Add("Token-API", Taldaria.Settings.Security.APIString);
            // AuthToken is read on every call, so a token stored after login applies to later
            // requests.
            client.DefaultRequestHeaders.Add("Token-User", Taldaria.Settings.Security.AuthToken);
            using (HttpResponseMessage response = await client.PostAsync(Taldaria.Settings.Security.Dom + apiLocation, content))
            {
                return await response.Content.ReadAsStringAsync();
            }
        }

        public async static Task<string> GetRequest(string apiLocation, string parameters)
        {
            HttpClient client = new HttpClient();
            client.DefaultRequestHeaders.Add("Token-API", Taldaria.Settings.Security.APIString);
            client.DefaultRequestHeaders.Add("Token-User", Taldaria.Settings.Security.AuthToken);


            // Parameters are appended verbatim, so the caller must supply any leading question
            // mark and URL encoding.
            using (HttpResponseMessage response = await client.GetAsync(Taldaria.Settings.Security.Dom + apiLocation + parameters))
            {
                return await response.Content.ReadAsStringAsync();
            }
        }

        public static HttpContent PrepareHttpContentJson(object item)
        {
            var outobject = JsonConvert.SerializeObject(item);
            // Sends the JSON as UTF-8 bytes with only the media type set, so the Content-Type
            // header carries no charset parameter.
            var content = new ByteArrayContent(Encoding.UTF8.GetBytes(outobject));
            content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
            return content;
        }

        public static bool NetworkIssue(string errormessage)
        {
            // The message is lowercased and must match exactly. For example, "Error:
            // NameResolutionFailure" counts, but any extra text returns false. A null message
            // throws.
            if (errormessage.ToLower() == "error: nameresolutionfailure")
                return true;
            if (errormessage.ToLower() == "error: connectfailure (network is unreachable)")
                return true;
            if (errormessage.ToLower() == "the request timed out")
                return true;

            return false;
        }
    }
}
