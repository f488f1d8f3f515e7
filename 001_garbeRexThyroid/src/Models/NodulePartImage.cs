using FFImageLoading.Forms;
using Xamarin.Forms;

namespace garbeRex.Thyroid.Models
{
    /// <summary>
    /// Nodule marker image that records which side and which nodule number it shows.
    /// </summary>
    public class NodulePartImage: CachedImage
    {
        /// <summary>
        /// Gets or sets the nodule part side image.
        /// </summary>
        public NoduleSide Side
        {
            get => (NoduleSide)GetValue(SideProperty);
            set => SetValue(SideProperty, value);
        }

        /// <summary>
        /// Gets or sets the number of this nodule part.
        /// </summary>
        public int Number
        {
            get => (int)GetValue(NumberProperty);
            set => SetValue(NumberProperty, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is marked to remove this nodule part.
        /// </summary>
        public bool ToRemove { get; set; }

        /// <summary>
        /// Bindable side id
        /// </summary>
        public static readonly BindableProperty SideProperty =
        BindableProperty.Create(nameof(SideProperty), typeof(NoduleSide), typeof(NodulePartImage),
            NoduleSide.Right, BindingMode.OneWay);

        /// <summary>
        /// Bindable nodule number
        /// </summary>
        public static readonly BindableProperty NumberProperty =
        BindableProperty.Create(nameof(NumberProperty), typeof(int), typeof(NodulePartImage),
            0, BindingMode.OneWay);
    }
}
