// Stand-in for SpreadsheetLight's SLDocument (the library is not served by NuGet): opens an .xlsx, selects a
// worksheet, reads and writes cell texts and saves, over ClosedXML. Rows and columns are 1-based as in
// SpreadsheetLight; row or column 0 holds no cell and reads as empty. Only the members the parts call.
using System;
using System.Collections.Generic;
using System.Linq;
using ClosedXML.Excel;

namespace SpreadsheetLight
{
    public class SLDocument : IDisposable
    {
        private readonly XLWorkbook cBook;
        private IXLWorksheet cSheet;

        /// <summary>Opens the workbook; its first worksheet is selected.</summary>
        public SLDocument(string pPath)
        {
            cBook = new XLWorkbook(pPath);
            cSheet = cBook.Worksheet(1);
        }

        public List<string> GetSheetNames()
        {
            return cBook.Worksheets.Select(w => w.Name).ToList();
        }

        /// <summary>False when the workbook has no worksheet of that name.</summary>
        public bool SelectWorksheet(string pName)
        {
            IXLWorksheet lSheet;
            if (!cBook.TryGetWorksheet(pName, out lSheet)) return false;
            cSheet = lSheet;
            return true;
        }

        /// <summary>The extent of the selected worksheet's used cells.</summary>
        public SLWorksheetStatistics GetWorksheetStatistics()
        {
            IXLCell lLast = cSheet.LastCellUsed();
            return new SLWorksheetStatistics
            {
                EndRowIndex = lLast == null ? 0 : cSheet.LastRowUsed().RowNumber(),
                EndColumnIndex = lLast == null ? 0 : cSheet.LastColumnUsed().ColumnNumber()
            };
        }

        public string GetCellValueAsString(int pRow, int pColumn)
        {
            return pRow < 1 || pColumn < 1 ? string.Empty : cSheet.Cell(pRow, pColumn).Value.ToString();
        }

        /// <summary>Writes the text as text ("00417" stays so, "3/8" is no date).</summary>
        public bool SetCellValue(int pRow, int pColumn, string pValue)
        {
            if (pRow < 1 || pColumn < 1) return false;
            cSheet.Cell(pRow, pColumn).SetValue(pValue);
            return true;
        }

        public void CloseWithoutSaving()
        {
            cBook.Dispose();
        }

        public void SaveAs(string pPath)
        {
            cBook.SaveAs(pPath);
        }

        public void Dispose()
        {
            cBook.Dispose();
        }
    }

    public class SLWorksheetStatistics
    {
        public int EndRowIndex { get; internal set; }
        public int EndColumnIndex { get; internal set; }
    }
}
