/*
 * Subclasses the Xamarin.Forms Editor without adding any behaviour of its own.
 */
using Xamarin.Forms;

namespace RalneLio.Controls
{
    public class RoundedEditor : Editor
    {
        public RoundedEditor()
        {
        }
    }
}
