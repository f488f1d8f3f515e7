namespace garbeRex.Thyroid.Models
{
    /// <summary>
    /// A lesion chosen for fine-needle puncture; FineNeedleLesionView shows it.
    /// </summary>
    public class PreElectiveLesion
    {
    }
}
