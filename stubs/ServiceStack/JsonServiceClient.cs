// Stand-in for ServiceStack's JsonServiceClient (ServiceStack.Client is not served here): see README.md.
// Post sends POST {BaseUri}json/reply/{request type's name} with the request as JSON; a 2xx answer is
// read as the response type, any other status throws WebServiceException.
using System;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using ServiceStack.Text;

namespace ServiceStack
{
    public class JsonServiceClient : IServiceClient, IDisposable
    {
        public string BaseUri { get; }

        public CookieContainer CookieContainer { get; set; } = new CookieContainer();

        public TimeSpan? Timeout { get; set; }

        public TimeSpan? ReadWriteTimeout { get; set; }

        public JsonServiceClient(string baseUri)
        {
            BaseUri = baseUri.EndsWith("/") ? baseUri : baseUri + "/";
        }

        public TResponse Post<TResponse>(IReturn<TResponse> requestDto)
        {
            using (var handler = new HttpClientHandler { CookieContainer = CookieContainer })
            using (var http = new HttpClient(handler))
            {
                if (Timeout.HasValue) http.Timeout = Timeout.Value;
                string url = BaseUri + "json/reply/" + requestDto.GetType().Name;
                var request = new HttpRequestMessage(HttpMethod.Post, url)
                {
                    Content = new StringContent(JsonSerializer.SerializeToString(requestDto, requestDto.GetType()), Encoding.UTF8, "application/json")
                };
                // Timeout bounds the wait for the answer's headers, ReadWriteTimeout the reading of its body.
                using (var response = http.SendAsync(request, HttpCompletionOption.ResponseHeadersRead).GetAwaiter().GetResult())
                using (var reading = new CancellationTokenSource(ReadWriteTimeout ?? System.Threading.Timeout.InfiniteTimeSpan))
                {
                    string body = response.Content.ReadAsStringAsync(reading.Token).GetAwaiter().GetResult();
                    if (!response.IsSuccessStatusCode)
                    {
                        string message = null;
                        try
                        {
                            message = JsonObject.Parse(body)?.Object("ResponseStatus")?["Message"];
                        }
                        catch (Exception)
                        {
                            // The answer is not JSON: the status says it all.
                        }
                        throw new WebServiceException((int)response.StatusCode, response.ReasonPhrase, message);
                    }
                    return JsonSerializer.DeserializeFromString<TResponse>(body);
                }
            }
        }

        /// <summary>Nothing to free: each Post makes and frees its own connection.</summary>
        public void Dispose()
        {
        }
    }
}
