using System;
using garbeRex.Thyroid.Repository.Models.Biometric;

namespace garbeRex.Thyroid.Helpers
{
    /// <summary>
    /// Volume estimate for one thyroid lobe from three measurements; the output unit follows the
    /// input unit, so centimetres give millilitres.
    /// </summary>
    public static class ThyroidLobeVolumeCalculator
    {
        /// <summary>
        /// 
        /// 
        ///          π x L x l x T
        /// V = ----------------------
        ///				6
        /// </summary>
        /// <param name="length">Longueur</param>
        /// <param name="width">Largeur</param>
        /// <param name="thickness">Épaisseur</param>
        /// <returns>Le volume du lobe thyroïdien en "mL"</returns>
        public static decimal Calculate(decimal length, decimal width, decimal thickness)
        {
            // Result is rounded to two decimals, for example 4 x 2 x 1.5 gives 0.5234 x 12 =
            // 6.2808, reported as 6.28. Decimal keeps the rounding exact, with no binary floating
            // point drift.
            return Math.Round(PART_OF_PI * length * width * thickness, 2);
        }

        /// <summary>
        /// Approximation of pi / 6 (about 0.52360), truncated to four places, so results sit
        /// slightly below the exact ellipsoid value.
        /// </summary>
        private const decimal PART_OF_PI = 0.5234m;
    }
}
