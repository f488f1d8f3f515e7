/*
 * Same Print signature as IPrintService, declared as a separate interface under Services.
 */
using garbeRex.Thyroid.DependencyServices;
using TinyIoC;
using Xamarin.Forms;

namespace garbeRex.Thyroid.Services
{
    public interface IPrintServiceWrapper
    {
        void Print(string filePath);
    }
}
