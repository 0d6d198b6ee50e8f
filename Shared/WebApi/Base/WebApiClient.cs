using System;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Shared.WebApi.Cache;

namespace Shared.WebApi.Base
{
    /// <summary>
    /// Posts a request as JSON to the supplier's service and reads the JSON answer. The service is
    /// the brand's ServiceURL, else the SERVICE_URL environment variable. Answers are kept in
    /// ServiceCacheContainer for cacheMinutes (0 keeps none); a delete always reaches the service,
    /// and the answers kept before it are dropped.
    /// </summary>
    public class WebApiClient
    {
        private static readonly HttpClient client = new HttpClient() { Timeout = System.Threading.Timeout.InfiniteTimeSpan };

        protected string url;
        private double timeoutMillis;
        private double cacheMinutes;

        public WebApiClient(double timeoutMillis, double cacheMinutes)
        {
            this.timeoutMillis = timeoutMillis;
            this.cacheMinutes = cacheMinutes;
            url = App.Brand?.ServiceURL;
            if (string.IsNullOrEmpty(url))
                url = Environment.GetEnvironmentVariable("SERVICE_URL");
            url = url?.TrimEnd('/');
        }

        /// <summary>
        /// Throws on a timeout, an unreachable service or a failure status; callers catch.
        /// </summary>
        protected async Task<T> Post<T>(string uri, object request)
        {
            string body = JsonConvert.SerializeObject(request);
            string key = uri + "\n" + body;
            string text;
            bool delete = uri.EndsWith("/delete");
            if (cacheMinutes <= 0 || delete || !ServiceCacheContainer.TryGet(key, out text))
            {
                using (var cancel = new CancellationTokenSource(TimeSpan.FromMilliseconds(timeoutMillis)))
                using (var content = new StringContent(body, Encoding.UTF8, "application/json"))
                using (var response = await client.PostAsync(uri, content, cancel.Token))
                {
                    response.EnsureSuccessStatusCode();
                    text = await response.Content.ReadAsStringAsync();
                }
                if (delete)
                    ServiceCacheContainer.Clear();
                else if (cacheMinutes > 0)
                    ServiceCacheContainer.Set(key, text, TimeSpan.FromMinutes(cacheMinutes));
            }
            return JsonConvert.DeserializeObject<T>(text);
        }
    }
}
