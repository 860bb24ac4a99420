using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using btl.generic;
using Xunit;

// ConMain keeps its setting path in a static field and Run() writes to the console, so no two
// tests may run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LociScan_C.Tests
{
    /// <summary>
    /// Runs ConMain as Program.Main does, but behind the licence check: the object is created
    /// without its constructor, and the two statics that the constructor sets after its check are
    /// set here. Each test gets its own temp folder for data, settings and results.
    /// </summary>
    public abstract class BehindTheLicence : IDisposable
    {
        private static readonly Type s_ConMain = typeof(GA).Assembly.GetType("LociScan_C.ConMain");
        protected readonly string m_Dir = Directory.CreateTempSubdirectory("lociscan").FullName + Path.DirectorySeparatorChar;

        /// <summary>
        /// Writes the setting file: the 26 values in InputSetting's order, each below a label
        /// line. A change (N, value) replaces setting N.
        /// </summary>
        protected string WriteSetting(params (int, string)[] mChanges)
        {
            string[] strValues = { "1", "2", "2", "1", m_Dir + "data.csv", m_Dir + "loci.csv", m_Dir, "2", "0.8", "0.1", "4", "5", "True", "False", "1", "1", "1", "2", "0.5", "1", "1", "2", "2", "2", "1", "1" };
            foreach ((int iSetting, string strValue) in mChanges)
            {
                strValues[iSetting - 1] = strValue;
            }
            List<string> lstLines = new List<string>();
            for (int i = 0; i < strValues.Length; i++)
            {
                lstLines.Add("Setting " + (i + 1));
                lstLines.Add(strValues[i]);
            }
            File.WriteAllLines(m_Dir + "setting.txt", lstLines);
            return m_Dir + "setting.txt";
        }

        /// <summary>
        /// Writes data.csv, loci.csv and the setting file, calls Run() and returns what it printed.
        /// </summary>
        protected string Run(string strData, string strLoci, params (int, string)[] mChanges)
        {
            File.WriteAllText(m_Dir + "data.csv", strData);
            File.WriteAllText(m_Dir + "loci.csv", strLoci);
            BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Static;
            s_ConMain.GetField("m_SettingPath", flags).SetValue(null, WriteSetting(mChanges));
            s_ConMain.GetField("m_NULLValueSign", flags).SetValue(null, new List<string> { "?/?", "*/*", "-/-", "/" });
            object conMain = RuntimeHelpers.GetUninitializedObject(s_ConMain);
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                s_ConMain.GetMethod("Run").Invoke(conMain, null);
            }
            finally
            {
                Console.SetOut(console);
            }
            return output.ToString();
        }

        /// <summary>
        /// The lines of the one result file whose name fits the pattern.
        /// </summary>
        protected string[] Result(string strPattern)
        {
            return File.ReadAllLines(Assert.Single(Directory.GetFiles(m_Dir, strPattern)));
        }

        public void Dispose()
        {
            Directory.Delete(m_Dir, true);
        }
    }
}
