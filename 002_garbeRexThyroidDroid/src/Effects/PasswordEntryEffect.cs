/*
 * Android effect that reloads an entry's custom font from the app's assets each time its
 * IsPassword property changes, by subscribing to the entry's PropertyChanged on attach and
 * unsubscribing on detach.
 */
using System;
using System.ComponentModel;
using Android.Graphics;
using garbeRex.Thyroid.Droid.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportEffect(typeof(PasswordEntryEffect), nameof(PasswordEntryEffect))]
namespace garbeRex.Thyroid.Droid.Effects
{
    public class PasswordEntryEffect : PlatformEffect
    {
        protected override void OnAttached()
        {
            if (Control is FormsEditText)
            {
                (Element as Entry).PropertyChanged += PasswordEntryEffect_PropertyChanged;
            }
        }

        private void PasswordEntryEffect_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsPassword")
            {
                try
                {
                    // The asset path is the FontFamily text before '#': "Fonts/A.ttf#A" gives
                    // "Fonts/A.ttf"; a null FontFamily or a missing asset throws, and the catch
                    // keeps the current typeface.
                    string fontName = (Element as Entry).FontFamily.Split("#")[0];
                    (Control as FormsEditText).Typeface = Typeface.CreateFromAsset(Android.App.Application.Context.Assets, fontName);
                }
                catch
                {
                }
            }
        }

        protected override void OnDetached()
        {
            (Element as Entry).PropertyChanged -= PasswordEntryEffect_PropertyChanged;
        }        
    }
}
