/*
 * Contract to print the file found at the given path.
 */
namespace garbeRex.Thyroid.DependencyServices
{
    public interface IPrintService
    {
        void Print(string filePath);
    }
}
