using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using btl.generic;
using Xunit;

namespace LociScan_C.Tests
{
    public class GATests : IDisposable
    {
        private const int c_Population = 5;
        private readonly string m_File = Path.GetTempFileName();
        // Every fitness GA asked for, in order: generation g is the g-th run of c_Population.
        private readonly List<double> m_Scores = new List<double>();

        private GA Go(bool bKeepBest, bool bInv, bool bStopWhen1, GAFunction mFitness)
        {
            string[] strNames = Enumerable.Range(0, 20).Select(i => "L" + i).ToArray();
            // Mutation rate 1 replaces every gene of every child, so only keepBest carries a genome on.
            GA ga = new GA(1, 0.5, 1d, c_Population, 30, 3, 20, bKeepBest, 1, 50, strNames, true, true, "T", bStopWhen1);
            ga.FitnessFunction = genes =>
            {
                double dFitness = mFitness(genes);
                m_Scores.Add(dFitness);
                return dFitness;
            };
            ga.Inv = bInv;
            ga.FitnessFile = m_File;
            ga.Go();
            return ga;
        }

        private List<double[]> Generations()
        {
            return m_Scores.Chunk(c_Population).ToList();
        }

        private string[] FitnessOfEachLine()
        {
            return File.ReadAllLines(m_File).Select(line => line.Split(',')[1]).ToArray();
        }

        [Fact]
        public void KeepBestNeverLosesTheBest()
        {
            Go(true, false, false, genes => genes.Sum());

            List<double[]> lstGenerations = Generations();
            Assert.Equal(30, lstGenerations.Count);
            for (int i = 1; i < lstGenerations.Count; i++)
            {
                Assert.True(lstGenerations[i].Max() >= lstGenerations[i - 1].Max());
            }
            Assert.Equal(lstGenerations.Select(g => g.Max().ToString()), FitnessOfEachLine());
        }

        [Fact]
        public void WithInvTheLowestWins()
        {
            GA ga = Go(true, true, false, genes => genes.Sum());

            List<double[]> lstGenerations = Generations();
            Assert.Equal(lstGenerations.Select(g => g.Min().ToString()), FitnessOfEachLine());
            Assert.StartsWith("T," + lstGenerations[^1].Min() + ",", Assert.Single(ga.BestResult));
        }

        [Fact]
        public void StopWhen1StopsAtTheFirstPerfectGeneration()
        {
            Go(false, false, true, genes => m_Scores.Count < 2 * c_Population ? 0.5 : 1d);

            Assert.Equal(3 * c_Population, m_Scores.Count);
            Assert.Equal(new[] { "0.5", "0.5", "1" }, FitnessOfEachLine());
        }

        public void Dispose()
        {
            File.Delete(m_File);
        }
    }
}
