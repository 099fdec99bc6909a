using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using VeldeZo.GenericClasses;

namespace VeldeZo.BaseServices
{
    /// <summary>
    /// JSON over HTTP. Each call answers a Response: on success the body read as T in Result; on an
    /// error answer, or when the server cannot be reached, IsSuccess false and the reason in Message.
    /// The device's token, when given, travels in the "Tkn" header.
    /// </summary>
    public class ApiService
    {
        static readonly HttpClient Client = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };

        public Task<Response> Get<T>(string url, string tkn = null)
        {
            return Send<T>(new HttpRequestMessage(HttpMethod.Get, url), tkn);
        }

        public Task<Response> Post<T>(string url, object body, string tkn = null)
        {
            var content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
            return Send<T>(new HttpRequestMessage(HttpMethod.Post, url) { Content = content }, tkn);
        }

        async Task<Response> Send<T>(HttpRequestMessage request, string tkn)
        {
            try
            {
                if (tkn != null)
                    request.Headers.Add("Tkn", tkn);
                var answer = await Client.SendAsync(request);
                var body = await answer.Content.ReadAsStringAsync();
                if (!answer.IsSuccessStatusCode)
                    return new Response { IsSuccess = false, Message = body };
                return new Response { IsSuccess = true, Result = JsonConvert.DeserializeObject<T>(body) };
            }
            catch (Exception ex)
            {
                return new Response { IsSuccess = false, Message = ex.Message };
            }
        }
    }
}
