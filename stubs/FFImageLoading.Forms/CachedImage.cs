// Stand-in for FFImageLoading.Forms' CachedImage: a Forms Image, without the image cache.
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    public class CachedImage : Image
    {
    }
}
