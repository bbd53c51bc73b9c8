namespace OCalcLE_Engine
{
    /// <summary>
    /// Unit constants shared by the engine.
    /// </summary>
    public static class GlobalOverrides
    {
        /// <summary>
        /// Inches per foot.
        /// </summary>
        public const double InFt = 12.0;

        /// <summary>
        /// Wind pressure in psf per mph squared (psf = 0.00256 v^2).
        /// </summary>
        public const double DfPress = 0.00256;
    }
}
