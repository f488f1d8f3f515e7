/*
 * Toggles the bound echography's expanded state on a button click, resizes the containing list
 * cell, and has the page view model update its add button's visibility.
 */
using garbeRex.Thyroid.Repository.Models;
using garbeRex.Thyroid.ViewModels;
using Xamarin.Forms;

namespace garbeRex.Thyroid.ContentViews
{
	public partial class EchographyItemView : Frame
	{
		public EchographyItemView()
		{
			InitializeComponent();
		}

		private void ExtendedButton_Clicked(object sender, System.EventArgs e)
		{
			Repository.Models.Echography echography = BindingContext as Repository.Models.Echography;
			// The binding context must be an Echography, or this line throws.
			echography.IsExpanded = !echography.IsExpanded;
			(Parent as ViewCell).ForceUpdateSize();

			((EchographiesPageViewModel)(Parent.Parent.Parent as Grid).BindingContext).ChangeAddButtonVisibility();
		}
	}
}
