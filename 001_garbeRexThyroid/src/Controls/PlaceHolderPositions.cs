/*
 * Two placeholder positions numbered from 1, so the default value 0 names neither.
 */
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
