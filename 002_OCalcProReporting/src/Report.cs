using System;
using System.Data;
using System.Drawing;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;
using MigraDocCore.DocumentObjectModel.Shapes;
using PPL_Lib;
using System.Linq;

namespace OCalcProReporting
{
    /// <summary>
    /// Creates a report for an analysis, dependent on information provided in a DataSet
    /// </summary>
    public partial class Report : ReportTemplate
    {
        /// <summary>
        /// Holds a MigraDoc colour; it defaults to black until the constructor sets it.
        /// </summary>
        class TextColor
        {
            public MigraDocCore.DocumentObjectModel.Color cColor = Colors.Black;
            public TextColor(MigraDocCore.DocumentObjectModel.Color pColor)
            {
                cColor = pColor;
            }
        }

        public class DetailLoadColumn
        {
            public string ColumnTableName;
            public string ColumnHeaderName
            {
                get
                {
                    // The check looks for '(' anywhere, but the replace only matches " (" with a
                    // space before it, so a header like "Load(kN)" passes the check and comes back
                    // with no break, only trimmed.
                    if (cColumnHeaderName.Contains('('))
                    {//added a line break because Grid Column Names are too long to print all on the same line.
                        return cColumnHeaderName.Trim().Replace(" (", "\n(");
                    }
                    else
                    {
                        return cColumnHeaderName;
                    }
                }
                set { cColumnHeaderName = value; }
            }

            /// <summary>
            /// The new column's BlankIfZero comes from the argument, not from this column, so a
            /// plain Clone() always turns blanking off.
            /// </summary>
            public Report.DetailLoadColumn Clone(bool pBlankIfZero=false)
            {
                return new Report.DetailLoadColumn 
                {
                     BlankIfZero = pBlankIfZero,
                     ColumnTableName = ColumnTableName,
                     cColumnHeaderName = cColumnHeaderName,
                     ColumnSizeMultiplier = this.ColumnSizeMultiplier,
                     StringFormat = this.StringFormat,
                     ColumnAlignment = this.ColumnAlignment
                };
            }
            protected string cColumnHeaderName = string.Empty;
            public int ColumnSizeMultiplier;
            public string StringFormat;
            public ParagraphAlignment ColumnAlignment;
            public bool BlankIfZero = false;

        }
    }

    //Put Font declarations in seperate static class in case we need text to change in future...this way 
    //we can just make some minimal changes, without changing header(s).
    public static class ReportFont
    {
        /// <summary>
        /// The page width is a plain double with no unit, unlike the font sizes, which are Unit
        /// values in points.
        /// </summary>
        public static double cPageWidth = 10.5;
        public static string cFontName = "Arial";
        public static Unit cFontSizeLarge = Unit.FromPoint(9.75);
        public static Unit cFontSizeSmall = Unit.FromPoint(7.85);
    }
}
