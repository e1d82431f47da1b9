namespace RalneLio
{
    public class WebApi
    {
        public static string Apiurl()
        {
            return "https://orders.example:5000/api/";
        }
    }
}
