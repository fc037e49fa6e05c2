/*
 * Sends one login request to the HiWei base URL: it posts a User object as JSON to the
 * authenticate path and checks the status code. Nothing is returned or stored, and any exception
 * is logged instead of thrown.
 */
using System.Collections.Generic;
using System.Net;
using Common;
using Domain;
using log4net;
using Newtonsoft.Json;
using RestSharp;
using CommonEntity;

namespace CommonEntity
{
    public class HiWei
    {
        public static string BaseUrl = "https://tvos.hw-iot.com.cn";
        private static ILog logger = LogManager.GetLogger(typeof(HiWei));

        public void Login()
        {
            try
            {
                RestClient client = new RestClient(BaseUrl);
                RestRequest request = new RestRequest("/api/security/authenticate", Method.POST);
                Dictionary<string, string> dic = new Dictionary<string, string>();
                User user = new User();
                user.username = "";
                user.password = "";
                user.oauth_id = 1;
                request.AddJsonBody(user);
                // Execute is synchronous, so Login blocks until the server answers or the request
                // fails.
                IRestResponse response = client.Execute(request);
                HttpStatusCode statusCode = response.StatusCode;
                // Both 201 and 200 count as success; any other status falls through without
                // logging.
                if (statusCode == HttpStatusCode.Created || statusCode == HttpStatusCode.OK)
                {
                    //请求成功
                }
            }
            catch (System.Exception ex)
            {
                logger.Error("HiWei Login Error" + ex.Message);
            }
        }

    }
}
