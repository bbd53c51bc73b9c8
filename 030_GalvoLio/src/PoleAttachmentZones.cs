using PPL_Lib;

namespace GalvoLio
{
    public partial class PoleModelBuilder
    {
        public partial class PoleAttachment
        {
            /// <summary>Location numbers of the conductor groups, top of the pole first.</summary>
            public enum LOCATION
            {
                HV = 1, LV = 2, NEUTRAL = 3, COMM = 4
            }

            /// <summary>A primary or neutral span: the primary guy zone.</summary>
            public bool IsPrimary()
            {
                if (!IsSpan()) return false;
                string lType = cElementTemplate.GetValueAndConvertToString("SpanType");
                return lType == "Primary" || lType == "Neutral";
            }

            /// <summary>A secondary, service or bundled span: the secondary guy zone.</summary>
            public bool IsSecServ()
            {
                if (IsSpanBundle()) return true;
                if (!IsSpan()) return false;
                string lType = cElementTemplate.GetValueAndConvertToString("SpanType");
                return lType == "Secondary" || lType == "Service" || lType == "Span Bundle";
            }
        }
    }
}
