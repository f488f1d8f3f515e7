/*
 * Names four directions a gradient can run: two diagonals, horizontal or vertical.
 */
using Xamarin.Forms;

namespace garbeRex.Thyroid.Controls
{
    public enum GradientDirection
    {
        LeftToRightDiagonal, RigthToLeftDiagonal, Horizontal, Vertical
    }
}
