/*
 * Returns the web API base address from RALNELIO_APIURL, falling back to a fixed default.
 */
namespace RalneLio
{
    public class WebApi
    {
        public static string Apiurl()
        {
            return System.Environment.GetEnvironmentVariable("RALNELIO_APIURL") ?? "https://orders.example:5000/api/";
        }
    }
}
