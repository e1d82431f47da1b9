/*
 * Plain settable properties for a user id, user name, mobile, restaurant id and name.
 */
namespace RalneLio
{
    public class MemberDetails
    {
        public int userId { get; set; }
        public string userName { get; set; }
        public string mobile { get; set; }
        public int restaurantId { get; set; }
        public string name { get; set; }
    }
}
