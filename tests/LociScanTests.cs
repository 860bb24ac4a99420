using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace LociScan_C.Tests
{
    public class LociScanTests : BehindTheLicence
    {
        // Alone, L1 tells 2 groups apart, L2 3 and L3 none: with 2 loci, {L1,L2} tells all 4
        // samples apart (R-VDP 1), {L2,L3} 3 of 4 (0.75) and {L1,L3} 2 of 4 (0.5).
        private const string c_Data = "Sample,L1,L2,L3\nS1,AA,AA,CC\nS2,AA,AG,CC\nS3,GG,GG,CC\nS4,GG,AG,CC\n";
        private static readonly Dictionary<string, string> s_Score = new Dictionary<string, string> { { "L1,L2", "1" }, { "L2,L3", "0.75" }, { "L1,L3", "0.5" } };

        [Fact]
        public void StartWithoutVerificationCodeStopsBeforeAnyJob()
        {
            File.WriteAllText(m_Dir + "data.csv", c_Data);
            ProcessStartInfo start = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet");
            start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "LociScan_C.dll"));
            start.ArgumentList.Add(WriteSetting());
            start.WorkingDirectory = m_Dir;
            start.RedirectStandardInput = true;
            start.RedirectStandardOutput = true;
            start.RedirectStandardError = true;
            Process process = Process.Start(start);
            process.StandardInput.WriteLine();
            process.StandardInput.Close();
            string strOutput = process.StandardOutput.ReadToEnd();
            process.StandardError.ReadToEnd();
            process.WaitForExit();

            Assert.Contains("Registration code: ", strOutput);
            Assert.Contains("failed to run", strOutput);
            Assert.True(File.Exists(m_Dir + "License.dll"));
            Assert.Empty(Directory.GetFiles(m_Dir, "LociScan_*"));
        }

        [Theory]
        [InlineData(1, "x")]
        [InlineData(5, "")]
        [InlineData(26, "x")]
        public void BadSettingIsNamedAndNothingIsWritten(int iSetting, string strValue)
        {
            string strOutput = Run(c_Data, "", (iSetting, strValue));

            Assert.Contains(string.Format("Input Setting {0} Error!", iSetting), strOutput);
            Assert.Empty(Directory.GetFiles(m_Dir, "LociScan_*"));
            Assert.False(File.Exists(m_Dir + "Stopwatch.log"));
        }

        [Fact]
        public void EveryCombinationGivesWorstAndBestSet()
        {
            Run(c_Data, "");

            Assert.Equal(new[] { "0,0.5,L3,L1", "1,1,L2,L1" }, Result("LociScan_R000G002_EA_data_*.csv"));
        }

        [Fact]
        public void GeneticAlgorithmWritesTheBestOfEachGeneration()
        {
            Run(c_Data, "", (8, "1"), (12, "6"));

            string[] strLines = Result("LociScan_R000G002_GA_data_*.csv");
            Assert.Equal(6, strLines.Length);
            for (int i = 0; i < strLines.Length; i++)
            {
                string[] strParts = strLines[i].Split(',', 3);
                Assert.Equal((i + 1).ToString(), strParts[0]);
                Assert.Equal(s_Score[strParts[2]], strParts[1]);
            }
        }

        [Fact]
        public void GeneticAlgorithmMergesTheBestOfEachRun()
        {
            Run(c_Data, "", (8, "1"), (26, "3"));

            string[] strParts = Assert.Single(Result("LociScan_Merge_R-VDP_data_*.csv")).Split(',', 3);
            Assert.Equal("R000G002", strParts[0]);
            Assert.Equal(s_Score[strParts[2]], strParts[1]);
            Assert.Empty(Directory.GetFiles(m_Dir, "LociScan_R000G002_GA_*"));
        }
    }
}
