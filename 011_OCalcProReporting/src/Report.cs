/*
 * Builds a MigraDoc document listing the note elements found on poles. CreateReport must run
 * first: it creates the document and its portrait header section. AddPole then appends entries for
 * one pole at a time to the document's last section, and GetReport hands the finished document
 * back. Reset drops both the document and the stored PPLMain. The subtype index chooses between
 * every note and only notes whose description mentions summary, and IsApplicable and AddPole apply
 * the same filter.
 */
using MigraDocCore.DocumentObjectModel;
using PPL_Lib;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace OCalcProReporting
{



    public class Report : ReportTemplate
    {

        /// <summary>
        /// Null until CreateReport runs and again after Reset, so AddPole needs CreateReport to
        /// have been called first.
        /// </summary>
        Document cDocument;

        PPLMain cPPLMain;

        int imageNum = 0;

        public override int SubtypesCount
        { get { return 1; } }

        public override string Name
        {
            get
            {
                // Index 0 takes every note and index 1 only summary notes; IsApplicable and
                // AddPole use the same split.
                if (SubtypeIndex == 0)
                {                    
                    return "Pole Notes";
                }
                else if (SubtypeIndex == 1)
                {
                    return "Summary Note";
                }
                // Any index other than 0 or 1 falls back to the all-notes name.
                return "Pole Notes";
            }
        }


        public override REPORT_TYPE Type
        {
            get
            {
                return REPORT_TYPE.PER_POLE;
            }
        }

        public override string Description
        {
            get
            {
                return Name;
            }
        }

        public override string ToString()
        {
            return Name;
        }

        public override bool IsApplicable(PPLMain pPPLMain, PPLPole pPole)
        {
            // A filtered report is never applicable, whatever the pole.
            if (Filtered) return false;

            this.cPPLMain = pPPLMain;

            if (pPole == null)
                return false;

            // Any exception while scanning the element list makes the pole count as not
            // applicable.
            try
            {
                PPLElementCollection allElements = pPole.GetElementList();


                int numNotes = 0;

                // Count the number of notes
                foreach (var cElement in allElements)
                {
                    if (cElement is PPLNotes)
                    {
                        // With index 1, a note described as "Pole Summary" counts, but one
                        // described as "Guy note" does not.
                        if (SubtypeIndex == 0 || (SubtypeIndex == 1 && IsSummaryNote(cElement as PPLNotes)))
                        {
                            numNotes += 1;
                        }
                    }
                }

                return numNotes > 0;
            }
            catch
            {
            }

            return false;
        }

        bool IsSummaryNote(PPLNotes pNote)
        {
            // Upper-casing first makes the match ignore case, so "summary" or "Summary" anywhere
            // in the description qualifies.
            return pNote.DescriptionString.ToUpper().Contains("SUMMARY");
        }

        public override bool IsApplicableForType(PPLMain.POLE_TYPE pType)
        {
            if (Filtered)
                return false;

            // Every pole type is accepted unless the report is filtered.
            return true;
        }

        public override void CreateReport(PPLMain pPPLMain, List<FileInfo> pSelectedFiles)
        {
            this.cPPLMain = pPPLMain;

            cDocument = new Document();

            Section cMySection = cPPLMain.BuildStandardReportHeader(cDocument, Name, true);
            // Portrait is applied to the section the header builder returns.
            cMySection.PageSetup.Orientation = MigraDocCore.DocumentObjectModel.Orientation.Portrait;
        }


        public override void AddPole(PPLPole pPole, string pPoleName)
        {

            Document cDoc = cDocument;

            PPLElementCollection allElements = pPole.GetElementList();

            foreach (var cElement in allElements)
            {
                if (cElement is PPLNotes)
                {
                    // Each matching note adds four paragraphs: a blue-ruled spacer, a metadata
                    // block, the note body and a trailing blank.
                    if (SubtypeIndex == 0 || (SubtypeIndex == 1 && IsSummaryNote(cElement as PPLNotes)))
                    {

                        // Draw a blue top border line with some space below it
                        var rgbParagraph = cDoc.LastSection.AddParagraph("\n");
                        rgbParagraph.Format.Borders.Top.Color = MigraDocCore.DocumentObjectModel.Colors.Blue;
                        // The rule above each note is 0.025 inch thick.
                        rgbParagraph.Format.Borders.Top.Width = new Unit(0.025, UnitType.Inch);
                        rgbParagraph.Format.Alignment = MigraDocCore.DocumentObjectModel.ParagraphAlignment.Center;

                        // Insert some description info
                        rgbParagraph = cDoc.LastSection.AddParagraph();

                        var sb = new StringBuilder();
                        sb.Append("Description: ");
                        // Each AppendLine ends a field, so description, owner, date and author
                        // print on separate lines, followed by one empty line.
                        sb.AppendLine(cElement.DisplayedName(PPLElement.DISPLAY_NAME_MODE.FULL_NAME));
                        sb.Append("Owner: ");
                        sb.AppendLine(cElement.GetValueAndConvertToString("Owner"));
                        sb.Append("Date: ");
                        sb.AppendLine(cElement.GetValueAndConvertToString("Date"));
                        sb.Append("Author: ");
                        sb.AppendLine(cElement.GetValueAndConvertToString("Author"));
                        sb.AppendLine();

                        rgbParagraph.AddText(sb.ToString());

                        // Add the note text
                        rgbParagraph = cDoc.LastSection.AddParagraph();

                        (cElement as PPLNotes).ToMigradoc(rgbParagraph);

                        // This blank paragraph separates the note body from the next entry's blue
                        // rule.
                        rgbParagraph = cDoc.LastSection.AddParagraph("\n");
                    }
                }
            }

        }


        public override Document GetReport()
        {
            // Returns null if CreateReport has not run or Reset has since cleared the document.
            return cDocument;
        }

        public override void ShowReport(PPLMain pPPLMain, PPLPole pPole)
        {
            // The report is built only through CreateReport, AddPole and GetReport, because Type
            // reports it as per pole.
            throw new NotImplementedException(Name + " is not REPORT_TYPE.STANDALONE");
        }

        public override void Reset()
        {
            // Clearing both references means a new report has to start again with CreateReport.
            this.cPPLMain = null;

            this.cDocument = null;
        }
    }
}
