using System;

namespace garbeRex.Thyroid.Repository.Models.Biometric
{
    /// <summary>
    /// Body mass index (IMC) from the height in centimetres and the weight in kilograms.
    /// </summary>
    public static class ImcCalculator
    {
        /// <summary>
        /// IMC = weight / (height in metres)², rounded to two decimals; no height gives no index.
        /// </summary>
        public static decimal? Calculate(decimal height, decimal weight)
        {
            if (height <= 0)
            {
                return null;
            }
            var heightInMetres = height / 100m;
            return Math.Round(weight / (heightInMetres * heightInMetres), 2);
        }
    }
}
