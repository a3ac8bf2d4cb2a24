// Stand-in for AnalysisROIs from the analysis program, which can't be had here: an empty holder
// for a recording's analysis regions of interest.
namespace PropRobo2Analyzer
{
    public class AnalysisROIs
    {
        public AnalysisROIs()
        {
        }
    }
}
