/*
 * Rewrites, in place, the Name of every entry in each of the twenty-five lookup lists carried by a
 * ComboData, passing each through the shared ToTitleCase string extension. Id and Value are left
 * as they are, so rows that store a combo Id keep pointing at the same entry and only the
 * displayed text changes. Nothing is returned: callers see the change through the same ComboData
 * instance they passed in.
 */
using garbeRex.Shared.ExtensionMethods;
using garbeRex.Thyroid.Repository.Models.ComboData;

namespace garbeRex.Thyroid.Helpers
{
    /// <summary>
    /// Stateless helper whose one method works only on the object handed to it, so calling it twice
    /// on the same ComboData applies the extension twice to names it has already changed.
    /// </summary>
    public static class ComboDataFormatter
    {
        /// <summary>
        /// Transform names for combo tables, adding title cases to start of the words
        /// </summary>
        /// <param name="comboData"></param>
        public static void ToTitleCase(ComboData comboData)
        {
            // Each loop needs its list to be non-null. A list set to null after construction makes
            // the foreach throw NullReferenceException, and the lists before it are left already
            // rewritten. Empty lists are simply skipped.
            foreach (var item in comboData.EchoDensity)
            {
                // Assigning back to item.Name changes the object held in the list, so anything
                // else that references the same entry sees the new text too.
                item.Name = item.Name.ToTitleCase();
            }
            foreach (var item in comboData.EchoStructure)
            {
                item.Name = item.Name.ToTitleCase();
            }
            foreach (var item in comboData.EchoDopplerColor)
            {
                item.Name = item.Name.ToTitleCase();
            }
            foreach (var item in comboData.EchoPowerDoppler)
            {
                item.Name = item.Name.ToTitleCase();
            }
            foreach (var item in comboData.IsthmusPatologic)
            {
                item.Name = item.Name.ToTitleCase();
            }
            foreach (var item in comboData.NoduleSolidOmogen)
            {
                item.Name = item.Name.ToTitleCase();
            }
            foreach (var item in comboData.NoduleSolidNeomogen)
            {
                item.Name = item.Name.ToTitleCase();
            }
            foreach (var item in comboData.NoduleTransonic)
            {
                item.Name = item.Name.ToTitleCase();
            }
            foreach (var item in comboData.PeripheralContour)
            {
                item.Name = item.Name.ToTitleCase();
            }
            foreach (var item in comboData.NoduleForm)
            {
                item.Name = item.Name.ToTitleCase();
            }
            foreach (var item in comboData.DopplerVascularizationNodule)
            {
                item.Name = item.Name.ToTitleCase();
            }
            foreach (var item in comboData.NoduleMicrocalicifications)
            {
                item.Name = item.Name.ToTitleCase();
            }
            foreach (var item in comboData.ArhitectonicDisorganizationTumor)
            {
                item.Name = item.Name.ToTitleCase();
            }
            foreach (var item in comboData.LocoregionalAdenopathy)
            {
                item.Name = item.Name.ToTitleCase();
            }
            foreach (var item in comboData.NoduleLocalization)
            {
                item.Name = item.Name.ToTitleCase();
            }
            foreach (var item in comboData.AdenopathyEcoStructure)
            {
                item.Name = item.Name.ToTitleCase();
            }
            foreach (var item in comboData.AdenopathyCountour)
            {
                item.Name = item.Name.ToTitleCase();
            }
            foreach (var item in comboData.AdenopathyVascularization)
            {
                item.Name = item.Name.ToTitleCase();
            }
            foreach (var item in comboData.PersonalPatologicHistory)
            {
                item.Name = item.Name.ToTitleCase();
            }
            foreach (var item in comboData.ClinicalExam)
            {
                item.Name = item.Name.ToTitleCase();
            }
            foreach (var item in comboData.HistopathologicalBethesda)
            {
                item.Name = item.Name.ToTitleCase();
            }
            foreach (var item in comboData.Histopathologic)
            {
                item.Name = item.Name.ToTitleCase();
            }
            foreach (var item in comboData.RealTimeElastography)
            {
                item.Name = item.Name.ToTitleCase();
            }
            foreach (var item in comboData.PosteriorFeature)
            {
                item.Name = item.Name.ToTitleCase();
            }
            // The loops cover the same lists, in the same order, that ComboData creates in its
            // constructor. A list added there needs its own loop here, or its names stay
            // untouched.
            foreach (var item in comboData.Topography)
            {
                item.Name = item.Name.ToTitleCase();
            }
        }
    }
}
