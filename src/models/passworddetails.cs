/*
 * Plain data object carrying a single read-write string property named reset.
 */
namespace RalneLio
{
    public class Passworddetails
    {
        public string reset { get; set; }
    }
}
