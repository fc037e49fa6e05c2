/*
 * Asks a local service to generate host numbers for a hotel by posting HotelID and HotelCode to
 * api/Values/GenericHOSTNUMBER.
 */
using RestSharp;

namespace CommonEntity
{
    public  class NewDataSQL
    {
        public static string BaseUrl = "http://localhost:7000/";
        public static void GenericHOSTNUMBER(string HotelID,string Code)
        {
            RestClient client = new RestClient(NewDataSQL.BaseUrl);
            RestRequest request = new RestRequest("api/Values/GenericHOSTNUMBER", Method.POST);
            request.AddParameter("HotelID", HotelID);
            request.AddParameter("HotelCode", Code);
            // Fire-and-forget: the empty callback ignores the result, and without a try block
            // exceptions raised before dispatch reach the caller.
            client.ExecuteAsync(request, response => {
            });
        }
    }
}
