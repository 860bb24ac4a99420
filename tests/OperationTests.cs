using System.IO;
using Xunit;

namespace LociScan_C.Tests
{
    public class OperationTests : BehindTheLicence
    {
        // L1 tells {S1,S2} from {S3,S4}, L2 all but S2 and S4.
        private const string c_Data = "Sample,L1,L2,L3\nS1,AA,AA,CC\nS2,AA,AG,CC\nS3,GG,GG,CC\nS4,GG,AG,CC\n";

        [Theory]
        [InlineData("1", "R-VDP", "c,0.75,S4")]
        [InlineData("2", "C-VDP", "c,0.8333333333333334")]
        [InlineData("8", "O-VDP", "c,0.5,S2,S4")]
        [InlineData("5", "R-VDP-reciprocal", "c,1.3333333333333333")]
        public void LociCheckScoresEachNamedSet(string strFitness, string strLabel, string strSetC)
        {
            Run(c_Data, "a,L1\na,L2\nb,L1,Lx\nc,L2\n", (1, "2"), (17, strFitness));

            Assert.Equal(new[] { "a,1", "b,-2", strSetC }, Result("LociCheck_" + strLabel + "_data_*.csv"));
        }

        [Fact]
        public void UnknownSnpCallCountsAsMissing()
        {
            Run("Sample,L1,L2,L3\nS1,AA,CC,GG\nS2,AA,CC,NN\nS3,AG,CC,GG\n", "x,L1,L3\n", (1, "2"));

            Assert.Equal(new[] { "x,0.6666666666666666,S2" }, Result("LociCheck_R-VDP_data_*.csv"));
        }

        [Fact]
        public void SsrCallsWithinToleranceAreAlike()
        {
            // S1 and S2 differ by 1 at one allele, within DiffGBCount 1.
            Run("Locus,S1,S2,S3\nM1,100/110,101/110,120/130\n", "s,M1\n", (1, "2"), (2, "1"), (3, "1"));

            Assert.Equal(new[] { "s,0.6666666666666666,S2" }, Result("LociCheck_R-VDP_data_*.csv"));
        }

        [Theory]
        [InlineData("2", "2", "Sample,L1,L2\nS1,AA,CG\nS2,AT,CC\nS3,GG,TT\n", "p,L1,L2\n")]
        [InlineData("1", "1", "Locus,S1,S2,S3\nM1,120/124,122/126,130/130\n", "p,M1\n")]
        public void PVdpTellsApartEveryDistinctProfile(string strMarker, string strStructure, string strData, string strLoci)
        {
            Run(strData, strLoci, (1, "2"), (2, strMarker), (3, strStructure), (17, "3"));

            Assert.Equal(new[] { "p,1" }, Result("LociCheck_P-VDP_data_*.csv"));
        }

        [Theory]
        [InlineData("2", "2", "Sample,L1,L2,L3\nS1,AA,CC,GG\nS2,AG,CC,--\nS3,GG,CC,GG\n", "RowSamplesColumnLoci,L1|S1,AA|S2,AG|S3,GG")]
        [InlineData("1", "1", "Locus,S1,S2,S3\nM1,150/150,151/151,?/?\nM2,150/150,160/160,150/150\n", "RowLociColumnSamples,S1,S2,S3|M2,150/150,160/160,150/150")]
        public void DataCleanDropsLociThatNeverVary(string strMarker, string strStructure, string strData, string strExpected)
        {
            Run(strData, "", (1, "3"), (2, strMarker), (3, strStructure));

            Assert.Equal(strExpected.Split('|'), Result("DataClean_data_*.csv"));
            Assert.Single(Directory.GetFiles(m_Dir, "*DataClean*"));
        }
    }
}
