using System;
using System.Collections.Generic;

namespace btl.generic
{
    /// <summary>
    /// 适应度函数：求一个位点组合（位点索引集合）的识别能力
    /// </summary>
    public delegate double GAFunction(int[] genes);

    /// <summary>
    /// 遗传算法：在 arrayLength 个位点中寻找 genomeSize 个位点的最优组合。
    /// 个体是 genomeSize 个互不相同的位点索引，按升序保存。
    /// </summary>
    public class GA
    {
        private int m_GAMethod;             //选择方式：1轮盘赌，2锦标赛
        private double m_CrossoverRate;
        private double m_MutationRate;
        private int m_PopulationSize;
        private int m_GenerationSize;
        private int m_GenomeSize;
        private int m_ArrayLength;
        private bool m_KeepBest;
        private int m_MutateMethod;         //变异方式：1逐位点变异，2单位点变异
        private double m_Output;            //进度输出的百分比步长
        private string[] m_LociName;
        private bool m_FormatPrefix;
        private bool m_GenerationOutput;
        private string m_RunTag;
        private bool m_StopWhen1;
        private Random m_Random = new Random();

        public GAFunction FitnessFunction;
        //为true时适应度越小越好（倒数类识别能力）
        public bool Inv;
        public string FitnessFile;
        public List<string> BestResult = new List<string>();

        public GA(int gaMethod, double crossoverRate, double mutationRate, int populationSize, int generationSize, int genomeSize, int arrayLength, bool keepBest, int mutateMethod, double output, string[] lociName, bool formatPrefix, bool generationOutput, string runTag, bool stopWhen1)
        {
            m_GAMethod = gaMethod;
            m_CrossoverRate = crossoverRate;
            m_MutationRate = mutationRate;
            m_PopulationSize = populationSize;
            m_GenerationSize = generationSize;
            m_GenomeSize = genomeSize;
            m_ArrayLength = arrayLength;
            m_KeepBest = keepBest;
            m_MutateMethod = mutateMethod;
            m_Output = output;
            m_LociName = lociName;
            m_FormatPrefix = formatPrefix;
            m_GenerationOutput = generationOutput;
            m_RunTag = runTag;
            m_StopWhen1 = stopWhen1;
        }

        /// <summary>
        /// 运行遗传算法，结果保存在BestResult，逐代最优写入FitnessFile
        /// </summary>
        public void Go()
        {
            List<int[]> lstPopulation = new List<int[]>();
            for (int i = 0; i < m_PopulationSize; i++)
            {
                int[] iarrGenes = new int[m_GenomeSize];
                for (int j = 0; j < m_GenomeSize; j++)
                {
                    iarrGenes[j] = -1;
                }
                for (int j = 0; j < m_GenomeSize; j++)
                {
                    iarrGenes[j] = NewLocus(iarrGenes);
                }
                Array.Sort(iarrGenes);
                lstPopulation.Add(iarrGenes);
            }
            System.IO.StreamWriter writer = null;
            if (m_GenerationOutput)
            {
                writer = new System.IO.StreamWriter(FitnessFile);
            }
            double[] dFitness = new double[m_PopulationSize];
            double[] dWeight = new double[m_PopulationSize];
            string strBestLine = "";
            double dBestSoFar = 0d;
            double dNextOutput = m_Output;
            for (int iGeneration = 1; iGeneration <= m_GenerationSize; iGeneration++)
            {
                int iBest = 0;
                double dWeightSum = 0d;
                for (int i = 0; i < m_PopulationSize; i++)
                {
                    dFitness[i] = FitnessFunction(lstPopulation[i]);
                    if (Better(dFitness[i], dFitness[iBest]))
                    {
                        iBest = i;
                    }
                    // 轮盘赌的权重：适应度（Inv时为其倒数），负值权重为0
                    dWeight[i] = 0d;
                    if (dFitness[i] > 0d)
                    {
                        dWeight[i] = Inv ? 1d / dFitness[i] : dFitness[i];
                    }
                    dWeightSum += dWeight[i];
                }
                if (iGeneration == 1 || Better(dFitness[iBest], dBestSoFar))
                {
                    dBestSoFar = dFitness[iBest];
                }
                strBestLine = string.Format("{0}", dFitness[iBest]);
                for (int i = 0; i < m_GenomeSize; i++)
                {
                    strBestLine += string.Format(",{0}", m_LociName[lstPopulation[iBest][i]]);
                }
                if (m_GenerationOutput)
                {
                    writer.WriteLine(m_FormatPrefix ? string.Format("{0},{1}", iGeneration, strBestLine) : strBestLine);
                }
                double dDone = 100d * iGeneration / m_GenerationSize;
                if (dDone >= dNextOutput)
                {
                    Console.WriteLine(string.Format("{0} {1}% {2}", m_RunTag, Math.Round(dDone, 1), dBestSoFar));
                    dNextOutput = (Math.Floor(dDone / m_Output) + 1) * m_Output;
                }
                if (iGeneration == m_GenerationSize || (m_StopWhen1 && dFitness[iBest] == 1d))
                {
                    break;
                }

                //产生下一代
                List<int[]> lstNext = new List<int[]>();
                if (m_KeepBest)
                {
                    lstNext.Add(lstPopulation[iBest]);
                }
                while (lstNext.Count < m_PopulationSize)
                {
                    int[] iarrFirst = lstPopulation[Select(dFitness, dWeight, dWeightSum)];
                    int[] iarrSecond = lstPopulation[Select(dFitness, dWeight, dWeightSum)];
                    int[] iarrChild = new int[m_GenomeSize];
                    if (m_Random.NextDouble() < m_CrossoverRate)
                    {
                        // 从两个亲本的位点并集中不重复地抽取genomeSize个位点
                        List<int> lstPool = new List<int>(iarrFirst);
                        for (int i = 0; i < iarrSecond.Length; i++)
                        {
                            if (!lstPool.Contains(iarrSecond[i]))
                            {
                                lstPool.Add(iarrSecond[i]);
                            }
                        }
                        for (int i = 0; i < m_GenomeSize; i++)
                        {
                            int iPick = m_Random.Next(lstPool.Count);
                            iarrChild[i] = lstPool[iPick];
                            lstPool.RemoveAt(iPick);
                        }
                    }
                    else
                    {
                        Array.Copy(iarrFirst, iarrChild, m_GenomeSize);
                    }
                    if (m_MutateMethod == 1)
                    {
                        for (int i = 0; i < m_GenomeSize; i++)
                        {
                            if (m_Random.NextDouble() < m_MutationRate)
                            {
                                iarrChild[i] = NewLocus(iarrChild);
                            }
                        }
                    }
                    else if (m_MutateMethod == 2 && m_Random.NextDouble() < m_MutationRate)
                    {
                        iarrChild[m_Random.Next(m_GenomeSize)] = NewLocus(iarrChild);
                    }
                    Array.Sort(iarrChild);
                    lstNext.Add(iarrChild);
                }
                lstPopulation = lstNext;
            }
            if (m_GenerationOutput)
            {
                writer.Close();
            }
            BestResult.Clear();
            BestResult.Add(m_FormatPrefix ? string.Format("{0},{1}", m_RunTag, strBestLine) : strBestLine);
        }

        private bool Better(double mFitness, double mOther)
        {
            return Inv ? mFitness < mOther : mFitness > mOther;
        }

        /// <summary>
        /// 选出一个亲本的索引：1轮盘赌，2锦标赛（随机两个个体中较优者）
        /// </summary>
        private int Select(double[] mFitness, double[] mWeight, double mWeightSum)
        {
            if (m_GAMethod == 1)
            {
                double dPoint = m_Random.NextDouble() * mWeightSum;
                for (int i = 0; i < m_PopulationSize; i++)
                {
                    if (dPoint < mWeight[i])
                    {
                        return i;
                    }
                    dPoint -= mWeight[i];
                }
                // 权重全为0时等概率选择
                return m_Random.Next(m_PopulationSize);
            }
            int iFirst = m_Random.Next(m_PopulationSize);
            int iSecond = m_Random.Next(m_PopulationSize);
            return Better(mFitness[iSecond], mFitness[iFirst]) ? iSecond : iFirst;
        }

        /// <summary>
        /// 随机取一个不在个体中的位点
        /// </summary>
        private int NewLocus(int[] mGenes)
        {
            int iLocus = m_Random.Next(m_ArrayLength);
            while (Array.IndexOf(mGenes, iLocus) >= 0)
            {
                iLocus = m_Random.Next(m_ArrayLength);
            }
            return iLocus;
        }
    }
}
