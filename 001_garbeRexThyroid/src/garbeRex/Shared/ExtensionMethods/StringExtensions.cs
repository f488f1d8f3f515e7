using System.Globalization;

namespace garbeRex.Shared.ExtensionMethods
{
    public static class StringExtensions
    {
        /// <summary>
        /// "ISOECHOIC (NORMAL)" becomes "Isoechoic (Normal)"; null stays null.
        /// </summary>
        public static string ToTitleCase(this string text)
        {
            if (text == null)
            {
                return null;
            }
            TextInfo textInfo = CultureInfo.CurrentCulture.TextInfo;
            return textInfo.ToTitleCase(textInfo.ToLower(text));
        }
    }
}
