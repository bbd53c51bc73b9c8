// Stand-in for the host's Excel helper (assembly PPL_ExcelHelper): replaces the reporting tokens (ReportItems.
// BuildReportingTokens: token text -> value) wherever they stand in the cells of the selected worksheet.
// Written from how the CU Item Mapping form (004) calls it; not the host's own code.
using System;
using System.Collections.Generic;
using PPL_Lib;
using SpreadsheetLight;

namespace PPL_ExcelHelper
{
    public class ExcelHelper
    {
        private readonly PPLMain cPPLMain;

        /// <summary>Empty while every worksheet was filled; else what went wrong.</summary>
        public string cErrorMessage = string.Empty;

        public ExcelHelper(PPLMain pPPLMain)
        {
            cPPLMain = pPPLMain;
        }

        /// <summary>Each cell of the selected worksheet holding a token gets the token's value in its place.</summary>
        public void BuildWorksheet(SLDocument pDocument, PPLPole pPole, Dictionary<string, string> pTokens)
        {
            try
            {
                SLWorksheetStatistics lStatistics = pDocument.GetWorksheetStatistics();
                for (int lRow = 1; lRow <= lStatistics.EndRowIndex; lRow++)
                {
                    for (int lColumn = 1; lColumn <= lStatistics.EndColumnIndex; lColumn++)
                    {
                        string lText = pDocument.GetCellValueAsString(lRow, lColumn);
                        if (lText.IndexOf('%') < 0) continue;
                        string lNew = lText;
                        foreach (KeyValuePair<string, string> lToken in pTokens) lNew = lNew.Replace(lToken.Key, lToken.Value);
                        if (lNew != lText) pDocument.SetCellValue(lRow, lColumn, lNew);
                    }
                }
            }
            catch (Exception ex)
            {
                cErrorMessage += ex.Message + Environment.NewLine;
            }
        }
    }
}
