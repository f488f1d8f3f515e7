/*
 * Integer ids for topography regions in two groups of seven. The _dreapta ids run 199 to 205 and
 * the _stanga ids run 207 to 213, so 206 is skipped. The struct holds only constants.
 */
namespace garbeRex.Thyroid.Repository.Models.ComboData
{
    public struct TopographyData
    {
        #region Radiologic grouping

        public const int Latero_superior_UOQ_dreapta = 199;
        public const int Latero_mijlociu_MOQ_dreapta = 200;
        public const int Latero_inferior_LOQ_dreapta = 201;
        public const int Mediano_superior_UIQ_dreapta = 202;
        public const int Mediano_mijlociu_MIQ_dreapta = 203;
        public const int Mediano_inferior_LIQ_dreapta = 204;
        public const int Istm_dreapta = 205;

        /// <summary>
        /// Both groups list regions in the same order, so each _stanga id equals its _dreapta id
        /// plus 8: for example, 199 + 8 = 207.
        /// </summary>
        public const int Latero_superior_UOQ_stanga = 207;
        public const int Latero_mijlociu_MOQ_stanga = 208;
        public const int Latero_inferior_LOQ_stanga = 209;
        public const int Mediano_superior_UIQ_stanga = 210;
        public const int Mediano_mijlociu_MIQ_stanga = 211;
        public const int Mediano_inferior_LIQ_stanga = 212;
        public const int Istm_stanga = 213;
        #endregion

    }
}
