/*
 * Side of a nodule: Right is 0 and Left is 1, so the default is Right.
 */
using Newtonsoft.Json;

namespace garbeRex.Thyroid.Models
{
    public enum NoduleSide
    {
        Right, Left
    }
}
