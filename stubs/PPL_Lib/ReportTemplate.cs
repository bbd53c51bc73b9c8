// Stand-in for the host's report plug-in contract (PPL_Lib.ReportTemplate): the host lists every report class
// found beside it, offers the applicable ones on the loaded pole, and renders the document each one builds.
using System.Collections.Generic;
using System.IO;
using MigraDocCore.DocumentObjectModel;

namespace PPL_Lib
{
    public abstract class ReportTemplate
    {
        public enum REPORT_TYPE
        {
            STANDARD,
            STANDALONE,
            PER_POLE,
            PASS_FAIL,
            PPL_VIEWER
        }

        /// <summary>A report hidden by the user's report filter: it applies to nothing.</summary>
        public bool Filtered { get; set; }

        /// <summary>Which of the report's forms is wanted, 0 to SubtypesCount.</summary>
        public int SubtypeIndex { get; set; }

        /// <summary>The highest SubtypeIndex the report offers.</summary>
        public virtual int SubtypesCount { get { return 0; } }

        public abstract REPORT_TYPE Type { get; }
        public abstract string Name { get; }
        public abstract string Description { get; }
        public abstract bool IsApplicable(PPLMain pPPLMain, PPLPole pPole);
        public abstract bool IsApplicableForType(PPLMain.POLE_TYPE pType);
        public abstract void CreateReport(PPLMain pPPLMain, List<FileInfo> pSelectedFiles);
        public abstract void AddPole(PPLPole pPole, string pPoleName);
        public abstract Document GetReport();
        public abstract void ShowReport(PPLMain pPPLMain, PPLPole pPole);
        public abstract void Reset();
    }
}
