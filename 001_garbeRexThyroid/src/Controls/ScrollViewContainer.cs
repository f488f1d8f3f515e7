/*
 * Declares another StackLayout subclass; it adds no members and only inherits base stacking
 * behavior.
 */
using Xamarin.Forms;

namespace garbeRex.Thyroid.Controls
{
    public class ScrollViewContainer : StackLayout
    {
        public ScrollViewContainer()
        {
        }
    }
}
