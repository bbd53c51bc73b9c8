/*
 * Checks when the notes report, built with subtype index 0 or 1, is offered and what each variant
 * prints. A note on a child of the main structure is enough for the full list, but the summary
 * variant is offered only once the main structure itself carries a note, and then it prints that
 * note alone.
 */
extern alias P011;
using PPL_Lib;
using Xunit;
using static Tests.ReportDocument;

namespace Tests
{
    public class PoleNotesTests
    {
        /// <summary>
        /// Fills the three values that the report output is checked for, then attaches the note
        /// under the given element so the report can find it.
        /// </summary>
        static void AddNote(PPLElement pOn, string pDescription, string pContents)
        {
            PPLNotes lNote = new PPLNotes(null);
            lNote.SetValue("Description", pDescription);
            lNote.SetValue("Author", "J. Doe");
            lNote.SetValue("Contents", pContents);
            pOn.AddChild(lNote);
        }

        [Fact]
        public void ListsTheNotesFoundAnywhereOnThePoleAndOnlySummariesForTheSummaryNote()
        {
            using (PPLMain lMain = Host("sample.pplx"))
            {
                P011::OCalcProReporting.Report lNotes = new P011::OCalcProReporting.Report { SubtypeIndex = 0 };
                P011::OCalcProReporting.Report lSummary = new P011::OCalcProReporting.Report { SubtypeIndex = 1 };
                Assert.False(Offered(lMain, lNotes));

                // Children[0] is below the pole, so this note offers the full list but, as the
                // next asserts show, not the summary variant.
                AddNote(lMain.GetMainStructure().Children[0], "Arm check", "Arm is cracked");
                Assert.True(Offered(lMain, lNotes));
                Assert.False(Offered(lMain, lSummary));
                AddNote(lMain.GetMainStructure(), "Pole summary", "Replace arm\nAdd guy");
                Assert.True(Offered(lMain, lSummary));

                // The full list gathers notes from both levels: the child's contents and the
                // structure's contents both appear.
                string lAll = Text(lMain.RunReport(lNotes));
                Assert.Contains("Description: Notes Arm check", lAll);
                Assert.Contains("Arm is cracked", lAll);
                Assert.Contains("Author: J. Doe", lAll);
                Assert.Contains("Replace arm", lAll);

                // The summary run must leave out the child's note and keep the structure's
                // multi-line contents.
                string lOnlySummary = Text(lMain.RunReport(lSummary));
                Assert.Contains("Summary Note", lOnlySummary);
                Assert.Contains("Add guy", lOnlySummary);
                Assert.DoesNotContain("Arm is cracked", lOnlySummary);
            }
        }
    }
}
