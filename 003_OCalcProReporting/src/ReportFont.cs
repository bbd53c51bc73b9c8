/*
 * Shared layout constants: printable page width in inches, font family, and the large and small
 * point sizes.
 */
using MigraDocCore.DocumentObjectModel;

namespace OCalcProReporting
{
    public static class ReportFont
    {
        public static double cPageWidth = 6.50; // in inches

        public static string cFontName = "Arial";

        public static Unit cFontSizeLarge = Unit.FromPoint(9.75);
        public static Unit cFontSizeSmall = Unit.FromPoint(7.85);
    }
}
