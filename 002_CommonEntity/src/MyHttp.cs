using RestSharp;

namespace CommonEntity
{
    public static class MyHttp
    {
        /// <summary>
        /// POSTs data as JSON to url and returns the response body.
        /// </summary>
        public static string SendHttpData<T>(string url, T data)
        {
            RestClient client = new RestClient(url);
            RestRequest request = new RestRequest(Method.POST);
            request.AddJsonBody(data);
            return client.Execute(request).Content;
        }
    }
}
