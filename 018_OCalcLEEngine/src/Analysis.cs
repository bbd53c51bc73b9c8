/*
 * Holds one pole and one load case with the load sources and guy groups analysed against them; the
 * two lists start empty and the pole and case start null.
 */
using System.Collections.Generic;

namespace OCalcLE_Engine
{
    public class Analysis
    {

        /// <summary>
        /// Labels the analysis by whichever of pole and load case is set, and joins them as "pole -
        /// case" when both are set.
        /// </summary>
        public override string ToString()
        {
            if (cPole != null && cLoadCase != null)
            {
                return cPole.Name + " - " + cLoadCase.Name;
            }
            else if (cPole != null)
            {
                return cPole.Name;
            }
            else if (cLoadCase != null)
            {
                return cLoadCase.Name;
            }
            else
            {
                return "PoleCapacityUtilization";
            }
        }

        public Pole cPole = null;
        public LoadCase cLoadCase = null;

        public List<LoadSource> cLoadSources = new List<LoadSource>();
        public List<GuyGroup> cGuyGroups = new List<GuyGroup>();
    }
}
