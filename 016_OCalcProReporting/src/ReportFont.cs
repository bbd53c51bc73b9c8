/*
 * Holds shared page width, font name and font sizes that reports read as common layout settings.
 */
using PPL_Lib;

namespace OCalcProReporting
{
    /// <summary>
    /// Font and page width conventions
    /// </summary>
    static public class ReportFont
    {
        static public double cPageWidth = 10.5;
        static public string cFontName = "Arial";
        /// <summary>
        /// Larger and smaller text sizes, given in points.
        /// </summary>
        static public MigraDocCore.DocumentObjectModel.Unit cFontSizeLarge = MigraDocCore.DocumentObjectModel.Unit.FromPoint(9.75);
        static public MigraDocCore.DocumentObjectModel.Unit cFontSizeSmall = MigraDocCore.DocumentObjectModel.Unit.FromPoint(7.85);
    }
}
