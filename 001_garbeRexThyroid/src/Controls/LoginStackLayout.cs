/*
 * Declares a StackLayout subclass whose empty constructor adds nothing beyond the base layout.
 */
using Xamarin.Forms;

namespace garbeRex.Thyroid.Controls
{
    public class LoginStackLayout : StackLayout
    {
        public LoginStackLayout()
        {
        }
    }
}
