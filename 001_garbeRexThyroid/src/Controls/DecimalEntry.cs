/*
 * An Entry subclass that adds no behavior of its own.
 */
namespace garbeRex.Thyroid.Controls
{
    using Xamarin.Forms;

    public class DecimalEntry : Entry
    {
        public DecimalEntry()
        {
        }
    }
}
