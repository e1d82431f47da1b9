/*
 * Declares long and short alert methods, each taking message text, that implementers must provide.
 */
namespace RalneLio
{
   public interface Imessage
    {
        void LongAlert(string message);
        void ShortAlert(string message);
    }
}
