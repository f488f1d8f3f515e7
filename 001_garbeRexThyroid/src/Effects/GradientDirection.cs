/*
 * Four gradient directions, a type distinct from the Controls enum with the same members.
 */
using Shapes = Xamarin.Forms.Shapes;
using Xamarin.Forms;

namespace garbeRex.Thyroid.Effects
{
    public enum GradientDirection
    {
        LeftToRightDiagonal, RigthToLeftDiagonal, Horizontal,
        Vertical
    }
}
