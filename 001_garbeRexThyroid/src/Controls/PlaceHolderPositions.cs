using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace garbeRex.Thyroid.Controls
{
    public enum PlaceHolderPositions
    {
        Up = 1,
        Down = 2,
    }
}
