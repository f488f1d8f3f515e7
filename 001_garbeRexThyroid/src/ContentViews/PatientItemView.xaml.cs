/*
 * Toggles a patient entry's expanded state on click, resizes its list cell, then has the page view
 * model recheck the add button.
 */
using garbeRex.Thyroid.Translations;
using garbeRex.Thyroid.ViewModels;
using Xamarin.Forms;

namespace garbeRex.Thyroid.ContentViews
{
    public partial class PatientItemView : Frame
    {
        public PatientItemView()
        {
            InitializeComponent();
        }

        void ExtendedButton_Clicked(object sender, System.EventArgs e)
        {
            var currentPatient = (BindingContext as Repository.Models.Patient);

            // Flipping the flag changes the content height, so the enclosing ViewCell must be
            // re-measured right after it.
            currentPatient.IsExpanded = !currentPatient.IsExpanded;
            
            (Parent as ViewCell).ForceUpdateSize();

            // Check if button for adding a new patient should be visible
            ((Parent.Parent.Parent as Grid).BindingContext as PatientsPageViewModel).ChangeAddButtonVisibility();
        }

    }
}
