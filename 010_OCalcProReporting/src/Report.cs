/*
 * Builds a MigraDoc document holding a side-view schematic of each pole it is given. CreateReport
 * has to run first: it stores the PPLMain and creates the document. Each AddPole call then renders
 * one pole into that document, GetReport returns the result, and Reset clears both fields. Because
 * this is a viewer-type report, showing it on its own is not supported.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

using PPL_Lib;

using MigraDocCore.DocumentObjectModel;

namespace OCalcProReporting
{
    public class Report : ReportTemplate
    {
        private PPLMain cPPLMain;
        private Document cDocument;

        public override REPORT_TYPE Type
        {
            get {return REPORT_TYPE.PPL_VIEWER;}
        }

        public override string Name
        {
            get { return "Schematic View"; }
        }

        public override string Description
        {
            get { return "Schematic View"; }
        }

        public override string ToString()
        {
            return Name;
        }

        public override bool IsApplicable(PPLMain pPPLMain, PPLPole pPole)
        {
            // When Filtered is set the report applies to no pole; otherwise it applies to every
            // pole.
            if (Filtered) return false;

            return true;
        }

        public override bool IsApplicableForType(PPLMain.POLE_TYPE pType)
        {
            if (Filtered) return false;

            return true;
        }

        public override void CreateReport(PPLMain pPPLMain, List<FileInfo> pSelectedFiles)
        {
            cPPLMain = pPPLMain;
            cDocument = new Document();
        }

        public override void AddPole(PPLPole pPole, string pPoleName)
        {
            // This relies on cPPLMain and cDocument having been set by CreateReport.
            PoleSideView pPoleSideView = new PoleSideView(pPole, cPPLMain);
            pPoleSideView.cDrawLegendNumbers = true;
            pPoleSideView.cDrawSpanButtons = false;
            pPoleSideView.SceneToRender = cPPLMain.cCurrentGroundlineElement;

            // The view is zoomed to fit a 240 by 480 area before being written into the document.
            RectangleF pRect = new RectangleF(0, 0, 240, 480);
            pPoleSideView.ZoomToFitRect(pRect);

            pPoleSideView.BuildReport(cDocument);
        }

        public override Document GetReport()
        {
            return cDocument;
        }

        public override void ShowReport(PPLMain pPPLMain, PPLPole pPole)
        {
            throw new NotImplementedException("Report is not REPORT_TYPE.STANDALONE");
        }

        public override void Reset()
        {
            cPPLMain = null;
            // After a reset, GetReport returns null until CreateReport runs again.
            cDocument = null;
        }
    }
}
