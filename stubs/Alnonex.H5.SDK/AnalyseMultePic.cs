// Stand-in for the H5 framework's chart layout (Alnonex.Framework.H5Common.AnalyseMultePic): how
// many charts a K-line view shows.
namespace Alnonex.Framework.H5Common
{
    public enum AnalyseMultePic
    {
        SINGLE = 1,
        TWO = 2,
        FIVE = 5,
        SIX = 6,
        EIGHTTYPIC = 8
    }
}
