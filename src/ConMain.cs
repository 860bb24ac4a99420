using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using btl.generic;
using System.Threading.Tasks;



namespace LociScan_C
{
    class ConMain
    {
        #region Structure and variable definition

        /// <summary>
        /// A genotype code with its sample count, used as a bucket when summarising SNP loci.
        /// </summary>
        public struct LociTypeInfo
        {
            public byte Type;
            public int Count;
        }

        /// <summary>
        /// Holds one sample's call at one locus. strType keeps the normalised string, bType is set
        /// only for SNP data, and iType only for SSR data.
        /// </summary>
        public class LociInfo//一个点位的信息
        {
            public string Name;         // 点位名称
            public string strType;      // 点位类型
            public byte bType;          // 点位类型（二进制）
            public int[] iType;
        }

        /// <summary>
        /// Per-locus summary. Its index is the locus index used by every array and combination.
        /// </summary>
        public class LociSummaryInfo//点位集合
        {
            public string Name;         // 点位名称
            public double MissingRate;  // 点位集合中的真空率
            public bool Mutation;       // 点位集合中点位类型是否突变
            public double DP;           //识别能力
        }

        /// <summary>
        /// One sample with its calls in column order. NullTypeCount decides which sample is dropped
        /// when two cannot be separated.
        /// </summary>
        public class DataInfo//品种的单倍型信息
        {
            public string SampleName;       // 类型信息对应的品种名
            public List<LociInfo> LociInfo; // 每一个品种对应的单倍型
            public int NullTypeCount;
            public int HybridTypeCount;
        }

        /// <summary>
        /// One named locus set from the loci file. SelLociNo lines up with SelLociName, and -1
        /// marks a name that is not in the data.
        /// </summary>
        public class CheckLociInfo//点位组合单位
        {
            public string LCName;
            public List<int> SelLociNo;         //选中的位点索引集合
            public List<string> SelLociName;    //选中的位点名称集合
            public double VDP;                  //点位组合的识别能力
            public List<string> UnIdentifySampleName;//不能区分的品种名称集合
        }
        //等位基因信息
        public class AlleleInfo
        {
            public List<int> AlleleNameList;
            public List<int> AlleleCountList;
        }
        //点位基因型信息
        public class GenotypeInfo
        {
            public List<string> GNameList;          //基因型类型集合
            public List<int> GCountList;            //基因型数量集合
        }
        //重复序列类型信息
        public class RepeatTypeInfo
        {
            public int RepeatType;
            public int TypeCount;
        }

        public class SettingInfo
        {
            public int Operation;               //操作类型
            public int MarkerType;
            public int DataStructure;
            public bool DeleteHeterozygous;
            public int DiffGBCount;
            public string DataFilePath;
            public string LociFilePath;
            public string OutputPath;
            public int Algorithm;               //筛选算法
            public double CrossoverRate;        //GA中交叉概率
            public double MutationRate;     //GA中变异概率
            public int PopulationSize;      //GA种群数量
            public int GenerationSize;      //GA种群循环次数
            public bool KeepBest;           //GA中是否保留最优
            public bool StopWhen1;          //GA中是否提前终止
            public int MutateMethod;        //GA中变异方式
            public int GAMethod;            //GA中筛选算法
            public int FitnessFunction;     //适应度函数
            public int ThresholdLociType;   //入选位点极限类型
            public double ThresholdLociRate;    //入选位点极限比率
            public int ThresholdLociCount;      //入选位点极限数量
            public int NTLMethod;               //位点集合入选个数方法
            public int FixGenomeSize;           //固定入选位点个数
            public int SBatchGenomeSize;        //起始入选位点个数
            public int EBatchGenomeSize;        //终止入选位点个数
            public int CycleTime;               //循环次数
            public int ResultFormat;         //计算结果的存储方式
        }

        #endregion

        #region List definition

        private List<DataInfo> m_GVLociInfoList;

        private List<LociSummaryInfo> m_LociSummary;

        //存储需要验证的点位名称
        private List<CheckLociInfo> m_SelectedLociIndexList;

        #endregion

        #region Variable definition

        #region Constant definition

        private const byte c_CZ = 12;
        private const byte c_2Null = 1;
        private const byte c_AA = 3;
        private const byte c_AA2 = 9;
        private const byte c_AC = 15;
        private const byte c_AG = 21;
        private const byte c_AT = 33;
        private const byte c_CC = 5;
        private const byte c_CC2 = 25;
        private const byte c_CG = 35;
        private const byte c_CT = 55;
        private const byte c_GG = 7;
        private const byte c_GG2 = 49;
        private const byte c_GT = 77;
        private const byte c_TT = 11;
        private const byte c_TT2 = 121;
        private const byte c_BB = 13;
        private const byte c_BB2 = 169;
        private const byte c_AB = 39;
        private const byte c_1Null = 0;
        private const byte c_A = 1;
        private const byte c_C = 2;
        private const byte c_G = 3;
        private const byte c_T = 4;
        private const byte c_B = 5;

        #endregion

        private static string m_SettingPath;

        private static string m_OperationName;

        /// <summary>
        /// A list of null call strings. Nothing reads this field.
        /// </summary>
        private readonly string[] r_Null = { "", "??", "--", "---", "/", "?/?", "-/-", "./." };

        #region LociCheck

        /// <summary>
        /// This is the minimum number of differing loci a pair needs to count as separated. It is
        /// shared state, so it must be set before any scoring call.
        /// </summary>
        private int m_ThresholdLociCount;       // 指纹图谱中允许的最大相同点位个数
        //三维数组，前两个轴为品种，第三个轴为SSRloci，例如：[3,4,5]表示第三个品种和第四个品种在第5个loci上可区分
        private List<bool[,,]> m_MatrixList;
        /// <summary>
        /// The locus slot count of every matrix in m_MatrixList, used to map a global locus index
        /// to a matrix and slot.
        /// </summary>
        private int m_EachCount;
        private byte[,] m_SNPbytTypeForLC;
        private int[,,] m_SSRintTypeForLC;

        #endregion

        #region  DataClean
        //无效标识集合
        private static List<string> m_NULLValueSign;
        #endregion

        #region  GA or EA

        private string[] m_LociName;

        /// <summary>
        /// All combinations for the exhaustive search. Only EAAnalysis fills it, and it is replaced
        /// on each call.
        /// </summary>
        private List<int[]> m_All;      // 存放一次循环后的结果
        private int m_Count;            // 保存所有待测组合个数

        #endregion

        #region Output

        private SettingInfo m_Setting;
        //分析生成文件的内容缓冲区
        private List<string> m_ResultList;

        #endregion
        #endregion

        #region Function

        /// <summary>
        /// 构造函数，获取setting.txt的地址，初始化位点排除符号列表
        /// </summary>
        public ConMain(string mSP)
        {

            License license = new License();
            if (!license.checkCode())
            {
                Console.WriteLine(license.cpuId);
                Console.WriteLine("Please email the \"registration code\" to \"registration@lociscan.example\" to get \"verification code\" for free. Thank you for using LociScan.");
                Console.WriteLine("Registration code: " + license.Guid); 
                Console.WriteLine("Please input verification code:");
                string inputCode = Console.ReadLine();
                if (inputCode != "")
                {
                    int flag = license.registSoftware(inputCode,license.Guid);
                    if(flag != 1)
                    {
                        Console.WriteLine("Please check the verification code. The program failed to run！！！");
                        System.Environment.Exit(0);
                    }
                }else
                {
                    license.WriteRandomCode(license.Guid);
                    Console.WriteLine("Please input the verification code. The program failed to run！！！");
                    System.Environment.Exit(0);
                }
                    
            }
            
            m_SettingPath = mSP;
            m_NULLValueSign = new List<string>();
            m_NULLValueSign.Add("?/?");
            m_NULLValueSign.Add("*/*");
            m_NULLValueSign.Add("-/-");
            m_NULLValueSign.Add("/");
        }



        #region Input
        /// <summary>
        /// 将setting.txt有序读取到类的参数中
        /// </summary>
        private bool InputSetting()
        {
            bool flag = true;
            if (System.IO.File.Exists(m_SettingPath))
            {
                // Setting values sit on every other line. Each label line is read and discarded
                // before its value, so the order of settings in the file is fixed.
                System.IO.StreamReader reader = new System.IO.StreamReader(m_SettingPath, Encoding.Default);

                reader.ReadLine();
                m_Setting = new SettingInfo();
                if (int.TryParse(reader.ReadLine(), out m_Setting.Operation))
                {
                    reader.ReadLine();
                    if (int.TryParse(reader.ReadLine(), out m_Setting.MarkerType))
                    {
                        reader.ReadLine();
                        if (int.TryParse(reader.ReadLine(), out m_Setting.DataStructure))
                        {
                            reader.ReadLine();
                            if (int.TryParse(reader.ReadLine(), out m_Setting.DiffGBCount))
                            {
                                reader.ReadLine();
                                m_Setting.DataFilePath = reader.ReadLine();
                                // An empty path stops parsing. A missing line returns null, which
                                // is not "", so it passes here and fails later when the file is
                                // opened.
                                if (m_Setting.DataFilePath != "")
                                {
                                    reader.ReadLine();
                                    m_Setting.LociFilePath = reader.ReadLine();
                                    if (m_Setting.LociFilePath != "")
                                    {
                                        reader.ReadLine();
                                        m_Setting.OutputPath = reader.ReadLine();
                                        if (m_Setting.OutputPath != "")
                                        {
                                            reader.ReadLine();
                                            if (int.TryParse(reader.ReadLine(), out m_Setting.Algorithm))
                                            {
                                                reader.ReadLine();
                                                if (double.TryParse(reader.ReadLine(), out m_Setting.CrossoverRate))
                                                {
                                                    reader.ReadLine();
                                                    if (double.TryParse(reader.ReadLine(), out m_Setting.MutationRate))
                                                    {
                                                        reader.ReadLine();
                                                        if (int.TryParse(reader.ReadLine(), out m_Setting.PopulationSize))
                                                        {
                                                            reader.ReadLine();
                                                            if (int.TryParse(reader.ReadLine(), out m_Setting.GenerationSize))
                                                            {
                                                                reader.ReadLine();
                                                                if (bool.TryParse(reader.ReadLine(), out m_Setting.KeepBest))
                                                                {
                                                                    reader.ReadLine();
                                                                    if (bool.TryParse(reader.ReadLine(), out m_Setting.StopWhen1))
                                                                    {
                                                                        reader.ReadLine();
                                                                        if (int.TryParse(reader.ReadLine(), out m_Setting.MutateMethod))
                                                                        {
                                                                            reader.ReadLine();
                                                                            if (int.TryParse(reader.ReadLine(), out m_Setting.GAMethod))
                                                                            {
                                                                                reader.ReadLine();
                                                                                if (int.TryParse(reader.ReadLine(), out m_Setting.FitnessFunction))
                                                                                {
                                                                                    reader.ReadLine();
                                                                                    if (int.TryParse(reader.ReadLine(), out m_Setting.ThresholdLociType))
                                                                                    {
                                                                                        reader.ReadLine();
                                                                                        if (double.TryParse(reader.ReadLine(), out m_Setting.ThresholdLociRate))
                                                                                        {
                                                                                            reader.ReadLine();
                                                                                            if (int.TryParse(reader.ReadLine(), out m_Setting.ThresholdLociCount))
                                                                                            {
                                                                                                reader.ReadLine();
                                                                                                if (int.TryParse(reader.ReadLine(), out m_Setting.NTLMethod))
                                                                                                {
                                                                                                    reader.ReadLine();
                                                                                                    if (int.TryParse(reader.ReadLine(), out m_Setting.FixGenomeSize))
                                                                                                    {
                                                                                                        reader.ReadLine();
                                                                                                        if (int.TryParse(reader.ReadLine(), out m_Setting.SBatchGenomeSize))
                                                                                                        {
                                                                                                            reader.ReadLine();
                                                                                                            if (int.TryParse(reader.ReadLine(), out m_Setting.EBatchGenomeSize))
                                                                                                            {
                                                                                                                reader.ReadLine();
                                                                                                                if (int.TryParse(reader.ReadLine(), out m_Setting.CycleTime))
                                                                                                                {
                                                                                                                    reader.ReadLine();
                                                                                                                    // Each numbered error message names the first
                                                                                                                    // setting that failed to parse. Fields after it keep
                                                                                                                    // their defaults.
                                                                                                                    if (!int.TryParse(reader.ReadLine(), out m_Setting.ResultFormat))
                                                                                                                    {
                                                                                                                        Console.WriteLine("Input Setting 26 Error!");
                                                                                                                        flag = false;
                                                                                                                    }
                                                                                                                }
                                                                                                                else
                                                                                                                {
                                                                                                                    Console.WriteLine("Input Setting 25 Error!");
                                                                                                                    flag = false;
                                                                                                                }
                                                                                                            }
                                                                                                            else
                                                                                                            {
                                                                                                                Console.WriteLine("Input Setting 24 Error!");
                                                                                                                flag = false;
                                                                                                            }
                                                                                                        }
                                                                                                        else
                                                                                                        {
                                                                                                            Console.WriteLine("Input Setting 23 Error!");
                                                                                                            flag = false;
                                                                                                        }
                                                                                                    }
                                                                                                    else
                                                                                                    {
                                                                                                        Console.WriteLine("Input Setting 22 Error!");
                                                                                                        flag = false;
                                                                                                    }
                                                                                                }
                                                                                                else
                                                                                                {
                                                                                                    Console.WriteLine("Input Setting 21 Error!");
                                                                                                    flag = false;
                                                                                                }
                                                                                            }
                                                                                            else
                                                                                            {
                                                                                                Console.WriteLine("Input Setting 20 Error!");
                                                                                                flag = false;
                                                                                            }
                                                                                        }
                                                                                        else
                                                                                        {
                                                                                            Console.WriteLine("Input Setting 19 Error!");
                                                                                            flag = false;
                                                                                        }
                                                                                    }
                                                                                    else
                                                                                    {
                                                                                        Console.WriteLine("Input Setting 18 Error!");
                                                                                        flag = false;
                                                                                    }
                                                                                }
                                                                                else
                                                                                {
                                                                                    Console.WriteLine("Input Setting 17 Error!");
                                                                                    flag = false;
                                                                                }
                                                                            }
                                                                            else
                                                                            {
                                                                                Console.WriteLine("Input Setting 16 Error!");
                                                                                flag = false;
                                                                            }
                                                                        }
                                                                        else
                                                                        {
                                                                            Console.WriteLine("Input Setting 15 Error!");
                                                                            flag = false;
                                                                        }
                                                                    }
                                                                    else
                                                                    {
                                                                        Console.WriteLine("Input Setting 14 Error!");
                                                                        flag = false;
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    Console.WriteLine("Input Setting 13 Error!");
                                                                    flag = false;
                                                                }
                                                            }
                                                            else
                                                            {
                                                                Console.WriteLine("Input Setting 12 Error!");
                                                                flag = false;
                                                            }
                                                        }
                                                        else
                                                        {
                                                            Console.WriteLine("Input Setting 11 Error!");
                                                            flag = false;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        Console.WriteLine("Input Setting 10 Error!");
                                                        flag = false;
                                                    }
                                                }
                                                else
                                                {
                                                    Console.WriteLine("Input Setting 9 Error!");
                                                    flag = false;
                                                }
                                            }
                                            else
                                            {
                                                Console.WriteLine("Input Setting 8 Error!");
                                                flag = false;
                                            }
                                        }
                                        else
                                        {
                                            Console.WriteLine("Input Setting 7 Error!");
                                            flag = false;
                                        }
                                    }
                                    else
                                    {
                                        Console.WriteLine("Input Setting 6 Error!");
                                        flag = false;
                                    }
                                }
                                else
                                {
                                    Console.WriteLine("Input Setting 5 Error!");
                                    flag = false;
                                }
                            }
                            else
                            {
                                Console.WriteLine("Input Setting 4 Error!");
                                flag = false;
                            }
                        }
                        else
                        {
                            Console.WriteLine("Input Setting 3 Error!");
                            flag = false;
                        }
                    }
                    else
                    {
                        Console.WriteLine("Input Setting 2 Error!");
                        flag = false;
                    }
                }
                else
                {
                    Console.WriteLine("Input Setting 1 Error!");
                    flag = false;
                }
                reader.Close();
            }
            else
            {
                Console.WriteLine("Setting File not exit, please change another source！");
                flag = false;
            }
            return flag;
        }

        private byte SNPTypeStringToByteByPN(string mstrType)
        {
            byte btemp = c_2Null;
            // The DeleteHeterozygous branch maps every heterozygous call to the missing code 1.
            // Its flag is never read from the setting file, so it keeps its default of false.
            if (m_Setting.DeleteHeterozygous)
            {
                switch (mstrType)
                {
                    case "":
                    case "**":
                    case "??":
                    case "--":
                    case "---":
                    case "AC":
                    case "CA":
                    case "AG":
                    case "GA":
                    case "AT":
                    case "TA":
                    case "CG":
                    case "GC":
                    case "CT":
                    case "TC":
                    case "GT":
                    case "TG":
                        // Code 1 means missing everywhere in this class. It is also the default
                        // for any string not listed, so unknown calls count as missing.
                        btemp = c_2Null;
                        break;
                    case "AA":
                        btemp = c_AA;
                        break;
                    case "CC":
                        btemp = c_CC;
                        break;
                    case "GG":
                        btemp = c_GG;
                        break;
                    case "TT":
                        btemp = c_TT;
                        break;
                    case "BB":
                        btemp = c_BB2;
                        break;
                }
            }
            else
            {
                switch (mstrType)
                {
                    case "":
                    case "**":
                    case "??":
                    case "--":
                    case "---":
                        btemp = c_2Null;
                        break;
                    case "AA":
                        btemp = c_AA;
                        break;
                    case "AC":
                    case "CA":
                        btemp = c_AC;
                        break;
                    case "AG":
                    case "GA":
                        btemp = c_AG;
                        break;
                    case "AT":
                    case "TA":
                        btemp = c_AT;
                        break;
                    case "CC":
                        btemp = c_CC;
                        break;
                    case "CG":
                    case "GC":
                        btemp = c_CG;
                        break;
                    case "CT":
                    case "TC":
                        btemp = c_CT;
                        break;
                    case "GG":
                        btemp = c_GG;
                        break;
                    case "GT":
                    case "TG":
                        btemp = c_GT;
                        break;
                    case "TT":
                        btemp = c_TT;
                        break;
                    case "BB":
                        btemp = c_BB;
                        break;
                    case "AB":
                    case "BA":
                        btemp = c_AB;
                        break;
                }
            }
            return btemp;
        }

        /// <summary>
        /// 读取数据文件的信息到内存。
        /// 
        /// 信息包含row loci column Samples和row samples column loci两种类型
        /// 以及SSR和SNP两种类型
        /// </summary>
        private bool InputData()
        {
            bool flag = true;
            int iCount = 0;
            string message = "";
            string temp = "";
            System.IO.StreamReader reader = null;
            try
            {
                if (System.IO.File.Exists(m_Setting.DataFilePath))
                {
                    reader = new System.IO.StreamReader(m_Setting.DataFilePath, Encoding.Default);
                    string strData;
                    this.m_GVLociInfoList = new List<DataInfo>();
                    this.m_LociSummary = new List<LociSummaryInfo>();
                    string[] strVLociNameData = new string[] { };
                    string[] strHSampleNameData = new string[] { };
                    string[] sarrayData;

                    #region （row loci column Samples）
                    // DataStructure 2 means one sample per row and one locus per column, with the
                    // first row holding locus names. Any other value is read as one locus per row.
                    if (m_Setting.DataStructure == 2)
                    {
                        //对二倍体行结构SNP的解释： 
                        //两倍体类型为AC、AG、AT、CG、CT和GT的先后顺序可以颠到。
                        if (m_Setting.MarkerType == 0x2)
                        {
                            while ((strData = reader.ReadLine()) != null)
                            {
                                if (iCount == 0)
                                {
                                    strVLociNameData = strData.Split(new char[] { ',' });
                                }
                                else
                                {
                                    sarrayData = strData.Split(new char[] { ',' });
                                    // Only the first data cell is checked. A "/" there marks SSR
                                    // data, so SNP parsing stops when it sees one.
                                    if (sarrayData[1].Contains("/"))
                                    {
                                        flag = false;
                                        break;
                                    }
                                    DataInfo dInfo = new DataInfo();
                                    dInfo.SampleName = sarrayData[0].Trim();
                                    dInfo.LociInfo = new List<LociInfo>();
                                    for (int iInner = 1; iInner < sarrayData.Length; iInner++)
                                    {
                                        LociInfo ltemp = new LociInfo();
                                        ltemp.Name = strVLociNameData[iInner];
                                        temp = sarrayData[iInner];
                                        ltemp.bType = SNPTypeStringToByteByPN(temp);
                                        if (ltemp.bType == c_2Null)
                                        {
                                            ltemp.strType = "--";
                                            dInfo.NullTypeCount++;
                                        }
                                        else
                                        {
                                            ltemp.strType = temp;
                                            // Codes above 13 count as heterozygous for the
                                            // per-sample HybridTypeCount.
                                            if (ltemp.bType > c_BB)
                                            {
                                                dInfo.HybridTypeCount++;
                                            }
                                        }
                                        dInfo.LociInfo.Add(ltemp);
                                    }
                                    m_GVLociInfoList.Add(dInfo);
                                }
                                iCount++;
                            }
                        }//对二倍体行结构SSR的解释： 
                        else
                        {
                            while ((strData = reader.ReadLine()) != null)
                            {
                                if (iCount == 0)
                                {
                                    strVLociNameData = strData.Split(new char[] { ',' });
                                }
                                else
                                {
                                    sarrayData = strData.Split(new char[] { ',' });
                                    // SSR cells must contain "/". The first data cell without one
                                    // means the table does not match the marker type.
                                    if (!sarrayData[1].Contains("/"))
                                    {
                                        flag = false;
                                        break;
                                    }
                                    DataInfo dInfo = new DataInfo();
                                    dInfo.SampleName = sarrayData[0].Trim();
                                    dInfo.LociInfo = new List<LociInfo>();
                                    for (int iInner = 1; iInner < sarrayData.Length; iInner++)
                                    {
                                        LociInfo ltemp = new LociInfo();
                                        ltemp.Name = strVLociNameData[iInner];
                                        ltemp.iType = new int[2];
                                        temp = sarrayData[iInner].Trim();
                                        bool bTemp = false;
                                        for (int m = 0; m < m_NULLValueSign.Count; m++)
                                        {
                                            if (temp == m_NULLValueSign[m])
                                            {
                                                ltemp.strType = "?/?";
                                                dInfo.NullTypeCount++;
                                                bTemp = true;
                                                break;
                                            }
                                        }
                                        if (!bTemp)
                                        {
                                            ltemp.strType = temp;
                                            // Non-null SSR calls are split at "/" into two integer
                                            // alleles. A value that is not an integer throws and
                                            // ends reading through the outer catch.
                                            ltemp.iType[0] = Convert.ToInt32(temp.Substring(0, temp.IndexOf("/")));
                                            ltemp.iType[1] = Convert.ToInt32(temp.Substring(temp.IndexOf("/") + 1, temp.Length - temp.IndexOf("/") - 1));
                                        }
                                        dInfo.LociInfo.Add(ltemp);
                                    }
                                    m_GVLociInfoList.Add(dInfo);
                                }
                                iCount++;
                            }
                        }
                    }
                    #endregion
                    #region （row Samples column loci）
                    else
                    {
                        if (m_Setting.MarkerType == 0x2)
                        {
                            while ((strData = reader.ReadLine()) != null)
                            {
                                if (iCount == 0)
                                {
                                    strHSampleNameData = strData.Split(new char[] { ',' });
                                    for (int iInner = 1; iInner < strHSampleNameData.Length; iInner++)
                                    {
                                        DataInfo dInfo = new DataInfo();
                                        dInfo.SampleName = strHSampleNameData[iInner].Trim();
                                        dInfo.LociInfo = new List<LociInfo>();
                                        m_GVLociInfoList.Add(dInfo);
                                    }
                                }
                                else
                                {
                                    sarrayData = strData.Split(new char[] { ',' });
                                    if (sarrayData[1].Contains("/"))
                                    {
                                        flag = false;
                                        break;
                                    }
                                    for (int iInner = 1; iInner < sarrayData.Length; iInner++)
                                    {
                                        LociInfo ltemp = new LociInfo();
                                        ltemp.Name = sarrayData[0].Trim();
                                        temp = sarrayData[iInner];
                                        ltemp.bType = SNPTypeStringToByteByPN(temp);
                                        if (ltemp.bType == c_2Null)
                                        {
                                            ltemp.strType = "--";
                                            // In this layout, column iInner holds sample iInner-1.
                                            // This relies on every row having no more cells than
                                            // the header.
                                            m_GVLociInfoList[iInner - 1].NullTypeCount++;
                                        }
                                        else
                                        {
                                            ltemp.strType = temp;
                                            if (ltemp.bType > c_BB)
                                            {
                                                m_GVLociInfoList[iInner - 1].HybridTypeCount++;
                                            }
                                        }
                                        m_GVLociInfoList[iInner - 1].LociInfo.Add(ltemp);
                                    }
                                }
                                iCount++;
                            }
                        }
                        else
                        {
                            while ((strData = reader.ReadLine()) != null)
                            {
                                if (iCount == 0)
                                {
                                    strHSampleNameData = strData.Split(new char[] { ',' });
                                    for (int iInner = 1; iInner < strHSampleNameData.Length; iInner++)
                                    {
                                        DataInfo dInfo = new DataInfo();
                                        dInfo.SampleName = strHSampleNameData[iInner].Trim();
                                        dInfo.LociInfo = new List<LociInfo>();
                                        m_GVLociInfoList.Add(dInfo);
                                    }
                                }
                                else
                                {
                                    sarrayData = strData.Split(new char[] { ',' });
                                    if (!sarrayData[1].Contains("/"))
                                    {
                                        flag = false;
                                        break;
                                    }
                                    for (int iInner = 1; iInner < sarrayData.Length; iInner++)
                                    {
                                        LociInfo ltemp = new LociInfo();
                                        ltemp.Name = sarrayData[0].Trim();
                                        ltemp.iType = new int[2];
                                        temp = sarrayData[iInner].Trim();
                                        bool bTemp = false;
                                        for (int m = 0; m < m_NULLValueSign.Count; m++)
                                        {
                                            if (temp == m_NULLValueSign[m])
                                            {
                                                ltemp.strType = "?/?";
                                                m_GVLociInfoList[iInner - 1].NullTypeCount++;
                                                bTemp = true;
                                                break;
                                            }
                                        }
                                        if (!bTemp)
                                        {
                                            ltemp.strType = temp;
                                            ltemp.iType[0] = Convert.ToInt32(temp.Substring(0, temp.IndexOf("/")));
                                            ltemp.iType[1] = Convert.ToInt32(temp.Substring(temp.IndexOf("/") + 1, temp.Length - temp.IndexOf("/") - 1));
                                        }
                                        m_GVLociInfoList[iInner - 1].LociInfo.Add(ltemp);
                                    }
                                }
                                iCount++;
                            }
                        }
                    }
                    #endregion

                    if (flag)
                    {
                        // Locus names and order come from the first sample. All later per-locus
                        // indexing assumes every sample has the same locus order.
                        for (int i = 0; i < m_GVLociInfoList[0].LociInfo.Count; i++)
                        {
                            LociInfo ltemp = m_GVLociInfoList[0].LociInfo[i];
                            LociSummaryInfo lltemp = new LociSummaryInfo();
                            lltemp.Name = ltemp.Name;
                            m_LociSummary.Add(lltemp);
                        }
                    }
                    else
                    {
                        Console.WriteLine("Data don't match marker type, please change another source！");
                        flag = false;
                    }
                    reader.Close();
                }
                else
                {
                    Console.WriteLine("Data File not exit, please change another source！");
                    flag = false;
                }
            }
            catch
            {
                string strError = string.Format("Reading file error, please contract author！{0}", message);
                Console.WriteLine(strError);
                if (reader != null)
                {
                    reader.Close();
                }
                flag = false;
            }
            return flag;
        }

        /// <summary>
        /// 解释本次分析使用的位点信息，存储至m_SelectedLociIndexList
        /// </summary>
        private bool InputLoci()
        {
            bool flag = true;
            try
            {
                m_SelectedLociIndexList = new List<CheckLociInfo>();
                if (System.IO.File.Exists(m_Setting.LociFilePath))
                {
                    System.IO.StreamReader read = new System.IO.StreamReader(m_Setting.LociFilePath, Encoding.Default);
                    string strData;
                    string[] tempArray = new string[] { };

                    while ((strData = read.ReadLine()) != null)
                    {
                        tempArray = strData.Split(new char[] { ',' });
                        string tempLCName = tempArray[0].Trim();
                        // Rows with the same set name are merged into one set. Names are matched
                        // exactly after trimming, and empty cells are skipped.
                        if (m_SelectedLociIndexList.Count == 0)
                        {
                            CheckLociInfo lciTemp = new CheckLociInfo();
                            lciTemp.LCName = tempLCName;
                            lciTemp.SelLociNo = new List<int>();
                            lciTemp.SelLociName = new List<string>();
                            lciTemp.UnIdentifySampleName = new List<string>();
                            for (int i = 1; i < tempArray.Length; i++)
                            {
                                if (tempArray[i].Trim() != "")
                                {
                                    lciTemp.SelLociName.Add(tempArray[i].Trim());
                                }
                            }
                            m_SelectedLociIndexList.Add(lciTemp);
                        }
                        else
                        {
                            bool bTemp = false;
                            for (int i = 0; i < m_SelectedLociIndexList.Count; i++)
                            {
                                if (m_SelectedLociIndexList[i].LCName == tempLCName)
                                {
                                    bTemp = true;
                                    for (int iInner = 1; iInner < tempArray.Length; iInner++)
                                    {
                                        if (tempArray[iInner].Trim() != "")
                                        {
                                            m_SelectedLociIndexList[i].SelLociName.Add(tempArray[iInner].Trim());
                                        }
                                    }
                                    break;
                                }
                            }
                            if (!bTemp)
                            {
                                CheckLociInfo lciTemp = new CheckLociInfo();
                                lciTemp.LCName = tempLCName;
                                lciTemp.SelLociNo = new List<int>();
                                lciTemp.SelLociName = new List<string>();
                                lciTemp.UnIdentifySampleName = new List<string>();
                                for (int i = 1; i < tempArray.Length; i++)
                                {
                                    if (tempArray[i].Trim() != "")
                                    {
                                        lciTemp.SelLociName.Add(tempArray[i].Trim());
                                    }
                                }
                                m_SelectedLociIndexList.Add(lciTemp);
                            }
                        }
                    }
                    read.Close();
                }
                else
                {
                    Console.WriteLine("File not exit, please change another source！");
                    flag = false;
                }
            }
            catch
            {
                string message = string.Format("Reading file error, please contract author！");
                Console.WriteLine(message);
                flag = false;
            }
            return flag;
        }

        /// <summary>
        /// 获取所有位点的名称集合。
        /// 顺序由m_LociSummary确定
        /// </summary>
        private void SetLociName()
        {
            // m_LociName follows m_LociSummary order, so a locus index means the same locus across
            // all arrays.
            m_LociName = new string[m_LociSummary.Count];
            for (int i = 0; i < m_LociSummary.Count; i++)
            {
                m_LociName[i] = m_LociSummary[i].Name;
            }
        }

        /// <summary>
        /// 统计SSR位点的缺失率和识别能力
        /// </summary>
        private void CountBySSRLoci()
        {
            string message = "";
            try
            {
                int iRow = m_GVLociInfoList.Count;

                for (int i = 0; i < m_LociSummary.Count; i++)
                {
                    LociSummaryInfo lctemp = m_LociSummary[i];
                    AlleleInfo aLoci = new AlleleInfo();
                    GenotypeInfo gLoci = new GenotypeInfo();
                    aLoci.AlleleNameList = new List<int>();
                    aLoci.AlleleCountList = new List<int>();
                    gLoci.GNameList = new List<string>();
                    gLoci.GCountList = new List<int>();
                    double dEmptyCount = 0;
                    double dCount = 0;
                    double dSum = 0;
                    for (int j = 0; j < iRow; j++)
                    {
                        string strType = m_GVLociInfoList[j].LociInfo[i].strType;
                        if (strType != "?/?")
                        {
                            int iType = gLoci.GNameList.Count;
                            if (iType == 0)
                            {
                                gLoci.GNameList.Add(strType);
                                gLoci.GCountList.Add(1);
                            }
                            else
                            {
                                int iTemp = 0;
                                // A linear scan over the genotype strings seen so far. iTemp
                                // counts mismatches, and a new genotype is added only when every
                                // existing entry differed. Genotypes are compared as exact
                                // strings, so "120/124" and "124/120" count as different types.
                                for (int index = 0; index < iType; index++)
                                {
                                    if (gLoci.GNameList[index] != strType)
                                    {
                                        iTemp++;
                                        continue;
                                    }
                                    gLoci.GCountList[index] += 1;
                                }
                                if (iTemp == iType)
                                {
                                    gLoci.GNameList.Add(strType);
                                    gLoci.GCountList.Add(1);
                                }
                            }
                        }
                        else
                        {
                            dEmptyCount++;
                        }
                    }
                    // Missing samples ("?/?") are left out of the denominator of the diversity but
                    // counted in MissingRate, so the two figures use different bases.
                    dCount = iRow - dEmptyCount;
                    // MissingRate is the share of all samples, missing ones included, whose call
                    // at this locus was a null sign.
                    lctemp.MissingRate = dEmptyCount / iRow;
                    for (int index = 0; index < gLoci.GNameList.Count; index++)
                    {
                        // The genotype diversity is one minus the sum of squared genotype
                        // frequencies, taken over non-missing samples only. For example, counts 2,
                        // 1 and 1 out of 4 give 1 - (4+1+1)/16 = 0.625.
                        dSum += (double)gLoci.GCountList[index] * gLoci.GCountList[index] / (dCount * dCount);
                    }
                    lctemp.DP = 1d - dSum;
                }
            }
            catch
            {
                string strError = string.Format("SSR Loci statistics error, please contact designer！{0}", message);
                Console.WriteLine(strError);
            }
        }
        /// <summary>
        /// 统计SNP位点的缺失率和识别能力
        /// </summary>
        private bool CountBySNPLoci()
        {
            string message = "";
            try
            {
                int iRow = m_GVLociInfoList.Count;
                for (int i = 0; i < m_LociSummary.Count; i++)
                {
                    LociSummaryInfo lctemp = m_LociSummary[i];
                    // At most three genotype buckets are kept per SNP locus. Slot 1 holds the
                    // first heterozygous code seen (values above 13), and slots 0 and 2 hold the
                    // first two homozygous codes. Any further distinct code is not counted in any
                    // slot.
                    LociTypeInfo[] lti = new LociTypeInfo[3];
                    int iEmptyLoci = 0;
                    for (int j = 0; j < iRow; j++)
                    {
                        byte bLociType = m_GVLociInfoList[j].LociInfo[i].bType;
                        if (bLociType == c_2Null)
                        {
                            iEmptyLoci++;
                            continue;
                        }
                        // Codes above 13 are treated as heterozygous throughout this class, which
                        // matches the HybridTypeCount rule used while reading.
                        if (bLociType > c_BB)
                        {
                            if (lti[1].Type == 0)
                            {
                                lti[1].Type = bLociType;
                                lti[1].Count++;
                            }
                            else if (lti[1].Type == bLociType)
                            {
                                lti[1].Count++;
                            }
                            continue;
                        }
                        if (lti[0].Type == 0)
                        {
                            lti[0].Type = bLociType;
                            lti[0].Count++;
                            continue;
                        }
                        if (lti[0].Type == bLociType)
                        {
                            lti[0].Count++;
                            continue;
                        }
                        if (lti[2].Type == 0)
                        {
                            lti[2].Type = bLociType;
                            lti[2].Count++;
                            continue;
                        }
                        if (lti[2].Type == bLociType)
                        {
                            lti[2].Count++;
                        }
                    }

                    double dCount = iRow - iEmptyLoci;
                    lctemp.MissingRate = Convert.ToDouble(iEmptyLoci) / iRow;
                    // Same diversity formula as the SSR path, applied to the three bucket counts.
                    // For example, with 10 non-missing samples split 5/3/2, DP = 1 - (25+9+4)/100
                    // = 0.62.
                    lctemp.DP = 1d - (1d * lti[0].Count * (lti[0].Count) + 1d * lti[1].Count * (lti[1].Count) + 1d * lti[2].Count * (lti[2].Count)) / (dCount * dCount);
                }
                return true;
            }
            catch
            {
                string strError = string.Format("SNP Loci statistics error, please contact designer！{0}", message);
                Console.WriteLine(strError);
                return false;
            }
        }

        /// <summary>
        /// 获取 m_SSRintTypeForLC 变量数组
        /// 
        /// m_SSRintTypeForLC 整数三维数组，
        /// dim1[i]品种数量，
        /// dim2[j]SSRloci数量
        /// dim3存储SSRloci两个等位基因的数组，长度为2
        /// </summary>
        private void SetSSRIntTypeForLC()
        {
            int iRow = m_GVLociInfoList.Count;
            int iColumn = m_LociSummary.Count;
            m_SSRintTypeForLC = new int[iRow, iColumn, 2];
            for (int i = 0; i < iRow; i++)
            {
                for (int j = 0; j < iColumn; j++)
                {
                    LociInfo ltemp = m_GVLociInfoList[i].LociInfo[j];
                    // Null SSR calls keep iType {0,0}, and the matrix treats zero alleles as
                    // missing.
                    m_SSRintTypeForLC[i, j, 0] = ltemp.iType[0];
                    m_SSRintTypeForLC[i, j, 1] = ltemp.iType[1];
                }
            }
        }

        /// <summary>
        /// 获取 m_SNPbytTypeForLC 变量数组
        /// m_SNPbytTypeForLC 字节二维数组，
        /// dim1:品种数量
        /// dim2:SNPloci数量
        /// </summary>
        private void SetSNPbytTypeForLC()
        {
            int iRow = m_GVLociInfoList.Count;
            int iColumn = m_LociSummary.Count;
            m_SNPbytTypeForLC = new byte[iRow, iColumn];
            for (int i = 0; i < iRow; i++)
            {
                for (int j = 0; j < iColumn; j++)
                {
                    LociInfo ltemp = m_GVLociInfoList[i].LociInfo[j];
                    // The copy into a 2D array lets the scoring loops read codes without walking
                    // the object lists.
                    m_SNPbytTypeForLC[i, j] = ltemp.bType;
                }
            }
        }
        
        /// <summary>
        /// 计算分布矩阵 m_MatrixList，N*N*M矩阵，表示此点位是否对两个品种有识别能力
        /// true表示两个品种在此点位的差异超出阈值
        /// </summary>
        private bool CountByMatrixElement2_SSR()
        {
            //-------------------------------------
            //👇此区域是计算行集合的三维数组平均分成多少个集合的算法

            try
            {
                int iDataCount = m_GVLociInfoList.Count;
                int iLociCount = m_LociSummary.Count;
                int group;
                // A group's bool matrix holds iDataCount*iDataCount*loci cells. The loci are split
                // into groups so that no single matrix passes 2,000,000,000 cells. For example,
                // 1000 samples allow floor(2e9/1e6) = 2000 loci per matrix.
                double maxgroupCount = Math.Floor(2000000000d / (iDataCount * iDataCount));
                if (m_LociSummary.Count > maxgroupCount)
                {
                    // group is the number of matrices needed. For example, 5000 loci with 2000 per
                    // matrix give ceil(2.5) = 3 groups.
                    group = Convert.ToInt32(Math.Ceiling(iLociCount / maxgroupCount));
                }
                else
                {
                    group = 1;
                }
                // m_EachCount is the loci slot width of every matrix, including the last one. A
                // global locus index k is later found at group k / m_EachCount and slot k %
                // m_EachCount, so this width must stay the same for all groups.
                m_EachCount = Convert.ToInt32(Math.Ceiling(iLociCount / (double)group));
                int lastCount = iLociCount % group;
                //-------------------------------------

                m_MatrixList = new List<bool[,,]>();
                for (int g = 0; g < group; g++)
                {
                    // Only the upper triangle (i < j) is filled. Readers must always index with
                    // the smaller sample index first, or they will read false.
                    bool[,,] matrix = new bool[iDataCount, iDataCount, m_EachCount];
                    for (int i = 0; i < iDataCount; i++)
                    {
                        for (int j = i + 1; j < iDataCount; j++)
                        {
                            for (int k = m_EachCount * g; k < m_EachCount * (g + 1); k++)
                            {
                                // The last group may be only partly used. Slots past the real
                                // locus count stay false, so they never count as a difference.
                                if (k < iLociCount)
                                {
                                    /*
                                     * m_GVLociInfoList存储的结构：
                                     *      (item)DataInfo[i] 
                                     *      (item)DataInfo[i+1]
                                     *      ...
                                     *      (item)LociInfo[j] 
                                     *      (item)LociInfo[j+1]
                                     *      ...
                                     *      (item)iType[0] = 方便整数判断的碱基重复次数
                                     */
                                    int iAlleleI0 = m_GVLociInfoList[i].LociInfo[k].iType[0];
                                    int iAlleleJ0 = m_GVLociInfoList[j].LociInfo[k].iType[0];
                                    int iAlleleI1 = m_GVLociInfoList[i].LociInfo[k].iType[1];
                                    int iAlleleJ1 = m_GVLociInfoList[j].LociInfo[k].iType[1];
                                    //两个品种在该位点的分型不同且均非缺失
                                    if (m_GVLociInfoList[i].LociInfo[k].strType != m_GVLociInfoList[j].LociInfo[k].strType
                                        && iAlleleI0 != 0
                                        && iAlleleI1 != 0
                                        && iAlleleJ0 != 0
                                        && iAlleleJ1 != 0)
                                    {
                                        int i1 = Math.Abs(iAlleleI0 - iAlleleJ0);
                                        int i2 = Math.Abs(iAlleleI1 - iAlleleJ1);
                                        // The cross differences i3 and i4 compare allele 0 of one
                                        // sample with allele 1 of the other. The calls differ only
                                        // when both pairings, straight and crossed, have an allele
                                        // that differs by more than DiffGBCount.
                                        int i3 = Math.Abs(iAlleleI0 - iAlleleJ1);
                                        int i4 = Math.Abs(iAlleleI1 - iAlleleJ0);
                                        //差异的值大于设置值则认为有差异
                                        if ((i1 > m_Setting.DiffGBCount || i2 > m_Setting.DiffGBCount) && (i3 > m_Setting.DiffGBCount || i4 > m_Setting.DiffGBCount))
                                        {
                                            // The slot is the local offset inside this group, k
                                            // minus the group's starting locus.
                                            matrix[i, j, k - m_EachCount * g] = true;
                                        }
                                    }
                                }
                                else
                                {
                                    break;
                                }
                            }
                        }
                    }
                    m_MatrixList.Add(matrix);
                }
                return true;
            }
            catch (Exception e)
            {
                string message = string.Format("Method“CountByMatrixElement2”run error“{0}”, please contract author！", e);
                Console.WriteLine(message);
                return false;
            }

        }

        /// <summary>
        /// 计算GA位点集合的识别能力-R-VDP(所有分型相同的系统则识别能力=0)
        /// </summary>
        /// <param name="mElementIndexs"></param>
        /// <returns></returns>
        private double RVDPForGA(int[] mElementIndexs)
        {
            double result = 0d;

            int iDataCount = m_GVLociInfoList.Count;                                //参与分析的品种数量
            // bTempIndex[n] set to true means sample n has been judged indistinguishable from some
            // other sample and is no longer counted.
            bool[] bTempIndex = new bool[iDataCount];                               //判定品种是否不能分开
            int iVDP = 0;                                                           //被鉴别数目
            int LClength = mElementIndexs.Length;                                   //当前分析的loci个数

            if (m_Setting.MarkerType == 0x2)
            {
                for (int i = 0; i < iDataCount; i++)
                {
                    if (!bTempIndex[i])
                    {
                        for (int j = i + 1; j < iDataCount; j++)            //两两对比计算品种是否可区分
                        {
                            if (!bTempIndex[j])
                            {
                                int iTemp = 0;
                                for (int index = 0; index < LClength; index++)
                                {
                                    byte bLociI = m_SNPbytTypeForLC[i, mElementIndexs[index]];
                                    byte bLociJ = m_SNPbytTypeForLC[j, mElementIndexs[index]];
                                    // A locus counts as a difference only when both samples have a
                                    // non-missing code (1 is the missing code) and the codes
                                    // differ.
                                    if ((bLociI != bLociJ) && (bLociI != c_2Null) && (bLociJ != c_2Null))
                                    {
                                        iTemp++;
                                        // The pair loop stops early once the threshold is reached,
                                        // because only "at least m_ThresholdLociCount differing
                                        // loci" matters here, not the exact count.
                                        if (iTemp >= m_ThresholdLociCount)
                                        {
                                            break;
                                        }
                                    }
                                }
                                // Fewer than m_ThresholdLociCount differing loci means this pair
                                // is not separated by the locus set.
                                if (iTemp < m_ThresholdLociCount)
                                {
                                    // When two samples cannot be told apart, the one with more
                                    // missing calls is dropped. On a tie, the later sample j is
                                    // dropped. If i is dropped, the inner loop breaks because i no
                                    // longer takes part.
                                    if (m_GVLociInfoList[i].NullTypeCount <= m_GVLociInfoList[j].NullTypeCount)
                                    {
                                        bTempIndex[j] = true;
                                    }
                                    else
                                    {
                                        bTempIndex[i] = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else if (m_Setting.MarkerType == 0x1)
            {
                for (int i = 0; i < iDataCount; i++)
                {
                    if (!bTempIndex[i])
                    {
                        for (int j = i + 1; j < iDataCount; j++)
                        {
                            if (!bTempIndex[j])
                            {
                                int iTemp = 0;
                                for (int index = 0; index < LClength; index++)
                                {
                                    // Loci in the first group are read directly. Others are mapped
                                    // to a group and a slot with the same m_EachCount used to
                                    // build m_MatrixList.
                                    if (mElementIndexs[index] < m_EachCount)
                                    {
                                        if (m_MatrixList[0][i, j, mElementIndexs[index]])
                                        {
                                            iTemp++;
                                            if (iTemp >= m_ThresholdLociCount)
                                            {
                                                break;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // For example, with m_EachCount 2000, locus 4500 maps to
                                        // matrix 2, slot 500.
                                        int iCount = mElementIndexs[index] / m_EachCount;
                                        int iArray = mElementIndexs[index] % m_EachCount;
                                        if (m_MatrixList[iCount][i, j, iArray])
                                        {
                                            iTemp++;
                                            if (iTemp >= m_ThresholdLociCount)
                                            {
                                                break;
                                            }
                                        }
                                    }
                                }
                                if (iTemp < m_ThresholdLociCount)
                                {
                                    if (m_GVLociInfoList[i].NullTypeCount <= m_GVLociInfoList[j].NullTypeCount)
                                    {
                                        bTempIndex[j] = true;
                                    }
                                    else
                                    {
                                        bTempIndex[i] = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            for (int n = 0; n < bTempIndex.Length; n++)
            {
                if (!bTempIndex[n])
                {
                    iVDP++;
                }
            }
            // The R-VDP score is the share of samples that stay distinguishable after the greedy
            // removal. For example, 8 of 10 gives 0.8.
            result = Convert.ToDouble(iVDP) / iDataCount;
            return result;
        }


        /// <summary>
        /// 计算GA位点集合的识别能力-R-VDPinv(R-VDP的倒数)
        /// </summary>
        /// <param name="mElementIndexs"></param>
        /// <returns></returns>
        private double RVDPinvForGA(int[] mElementIndexs)
        {
            double result = 0d;

            int iDataCount = m_GVLociInfoList.Count;
            bool[] bTempIndex = new bool[iDataCount];
            int iVDP = 0;
            int LClength = mElementIndexs.Length;

            if (m_Setting.MarkerType == 0x2)
            {
                for (int i = 0; i < iDataCount; i++)
                {
                    if (!bTempIndex[i])
                    {
                        for (int j = i + 1; j < iDataCount; j++)
                        {
                            if (!bTempIndex[j])
                            {
                                int iTemp = 0;
                                for (int index = 0; index < LClength; index++)
                                {
                                    byte bLociI = m_SNPbytTypeForLC[i, mElementIndexs[index]];
                                    byte bLociJ = m_SNPbytTypeForLC[j, mElementIndexs[index]];
                                    if ((bLociI != bLociJ) && (bLociI != c_2Null) && (bLociJ != c_2Null))
                                    {
                                        iTemp++;
                                        if (iTemp >= m_ThresholdLociCount)
                                        {
                                            break;
                                        }
                                    }
                                }
                                if (iTemp < m_ThresholdLociCount)
                                {
                                    if (m_GVLociInfoList[i].NullTypeCount <= m_GVLociInfoList[j].NullTypeCount)
                                    {
                                        bTempIndex[j] = true;
                                    }
                                    else
                                    {
                                        bTempIndex[i] = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else if (m_Setting.MarkerType == 0x1)
            {
                for (int i = 0; i < iDataCount; i++)
                {
                    if (!bTempIndex[i])
                    {
                        for (int j = i + 1; j < iDataCount; j++)
                        {
                            if (!bTempIndex[j])
                            {
                                int iTemp = 0;
                                for (int index = 0; index < LClength; index++)
                                {
                                    if (mElementIndexs[index] < m_EachCount)
                                    {
                                        if (m_MatrixList[0][i, j, mElementIndexs[index]])
                                        {
                                            iTemp++;
                                            if (iTemp >= m_ThresholdLociCount)
                                            {
                                                break;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        int iCount = mElementIndexs[index] / m_EachCount;
                                        int iArray = mElementIndexs[index] % m_EachCount;
                                        if (m_MatrixList[iCount][i, j, iArray])
                                        {
                                            iTemp++;
                                            if (iTemp >= m_ThresholdLociCount)
                                            {
                                                break;
                                            }
                                        }
                                    }
                                }
                                if (iTemp < m_ThresholdLociCount)
                                {
                                    if (m_GVLociInfoList[i].NullTypeCount <= m_GVLociInfoList[j].NullTypeCount)
                                    {
                                        bTempIndex[j] = true;
                                    }
                                    else
                                    {
                                        bTempIndex[i] = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            for (int n = 0; n < bTempIndex.Length; n++)
            {
                if (!bTempIndex[n])
                {
                    iVDP++;
                }
            }
            // Inverse of R-VDP, used with ga.Inv so that the GA can treat a smaller value as
            // better. For example, 10 samples with 8 kept give 1.25.
            result = Convert.ToDouble(iDataCount) / iVDP;
            return result;
        }

        /// <summary>
        /// 计算GA位点集合的识别能力-C-VDP(误判率表示系统识别能力)
        /// </summary>
        private double CVDPForGA(int[] mElementIndexs)
        {
            double result = 0d;
            int iDataCount = m_GVLociInfoList.Count;
            // This is the ordered pair count n(n-1). Only unordered pairs (i < j) are counted
            // below, which is why the result multiplies iVDP by 2.
            int iTotalCount = iDataCount * (iDataCount - 1);        //可对比的对数
            int iVDP = 0;                                           //不可识别的对数
            int LClength = mElementIndexs.Length;

            if (m_Setting.MarkerType == 0x2)
            {
                for (int i = 0; i < iDataCount; i++)
                {
                    for (int j = i + 1; j < iDataCount; j++)
                    {
                        // Unlike R-VDP, every pair is checked here and no sample is removed, so
                        // each unresolved pair counts once.
                        int iTemp = 0;
                        for (int index = 0; index < LClength; index++)
                        {
                            byte bLociI = m_SNPbytTypeForLC[i, mElementIndexs[index]];
                            byte bLociJ = m_SNPbytTypeForLC[j, mElementIndexs[index]];
                            if ((bLociI != bLociJ) && (bLociI != c_2Null) && (bLociJ != c_2Null))
                            {
                                iTemp++;
                            }
                        }
                        if (iTemp < m_ThresholdLociCount)
                        {
                            iVDP++;
                        }
                    }
                }
            }
            else if (m_Setting.MarkerType == 0x1)
            {
                for (int i = 0; i < iDataCount; i++)
                {
                    for (int j = i + 1; j < iDataCount; j++)
                    {
                        int iTemp = 0;
                        for (int index = 0; index < LClength; index++)
                        {
                            //m_MatrixList[组][i, j, 位点] 为 true 表示两个品种在该位点可区分
                            if (mElementIndexs[index] < m_EachCount)
                            {
                                if (m_MatrixList[0][i, j, mElementIndexs[index]])
                                {
                                    iTemp++;
                                    if (iTemp >= m_ThresholdLociCount)
                                    {
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                int iCount = mElementIndexs[index] / m_EachCount;
                                int iArray = mElementIndexs[index] % m_EachCount;
                                if (m_MatrixList[iCount][i, j, iArray])
                                {
                                    iTemp++;
                                    if (iTemp >= m_ThresholdLociCount)
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                        if (iTemp < m_ThresholdLociCount)
                        {
                            iVDP++;
                        }
                    }
                }
            }
            // C-VDP is one minus the share of unordered pairs left unresolved. For example, 5
            // samples give 10 pairs, and 2 unresolved pairs give 1 - 4/20 = 0.8.
            result = 1 - Convert.ToDouble(iVDP) * 2 / iTotalCount;
            return result;
        }

        /// <summary>
        /// 计算GA位点集合的识别能力-C-VDPinv(C-VDP的倒数)
        /// </summary>
        private double CVDPinvForGA(int[] mElementIndexs)
        {
            double result = 0d;

            int iDataCount = m_GVLociInfoList.Count;
            int iTotalCount = iDataCount * (iDataCount - 1);
            int iVDP = 0;
            int LClength = mElementIndexs.Length;

            if (m_Setting.MarkerType == 0x2)
            {
                for (int i = 0; i < iDataCount; i++)
                {
                    for (int j = i + 1; j < iDataCount; j++)
                    {
                        int iTemp = 0;
                        for (int index = 0; index < LClength; index++)
                        {
                            byte bLociI = m_SNPbytTypeForLC[i, mElementIndexs[index]];
                            byte bLociJ = m_SNPbytTypeForLC[j, mElementIndexs[index]];
                            if ((bLociI != bLociJ) && (bLociI != c_2Null) && (bLociJ != c_2Null))
                            {
                                iTemp++;
                            }
                        }
                        if (iTemp < m_ThresholdLociCount)
                        {
                            iVDP++;
                        }
                    }
                }
            }
            else if (m_Setting.MarkerType == 0x1)
            {
                for (int i = 0; i < iDataCount; i++)
                {
                    for (int j = i + 1; j < iDataCount; j++)
                    {
                        int iTemp = 0;
                        for (int index = 0; index < LClength; index++)
                        {
                            if (mElementIndexs[index] < m_EachCount)
                            {
                                if (m_MatrixList[0][i, j, mElementIndexs[index]])
                                {
                                    iTemp++;
                                    if (iTemp >= m_ThresholdLociCount)
                                    {
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                int iCount = mElementIndexs[index] / m_EachCount;
                                int iArray = mElementIndexs[index] % m_EachCount;
                                if (m_MatrixList[iCount][i, j, iArray])
                                {
                                    iTemp++;
                                    if (iTemp >= m_ThresholdLociCount)
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                        if (iTemp < m_ThresholdLociCount)
                        {
                            iVDP++;
                        }
                    }
                }
            }
            // Inverse of C-VDP. It grows as fewer pairs are resolved and is paired with ga.Inv in
            // the GA.
            result = 1 / (1 - Convert.ToDouble(iVDP) * 2 / iTotalCount);
            return result;
        }

        /// <summary>
        /// 求解排列组合
        /// </summary>
        public static int CalCombinationCount(int m, int n)
        {
            // Above 30, the int products would far exceed int range, so -1 is returned as a marker
            // instead.
            if (n > 30)
            {
                return -1;
            }
            int iUp = 1;
            int iDown = 1;
            // The result is m!/(n!(m-n)!), found by multiplying the top n factors of m and
            // dividing by n!. For example, C(5,2) = (4*5)/(1*2) = 10.
            for (int i = m - n + 1; i <= m; i++)
            {
                iUp *= i;
            }
            for (int i = 1; i <= n; i++)
            {
                iDown *= i;
            }
            return iUp / iDown;
        }

        /// <summary>
        /// 根据重复类型分布，求解品种的识别概率
        /// </summary>
        /// <param name="mlstRT"></param>
        /// <returns></returns>
        public static double CalProbabilityofVarietyIdentity(List<RepeatTypeInfo> mlstRT)
        {
            double result = 0d;

            double up = 0d;
            int down = 0;
            for (int i = 0; i < mlstRT.Count; i++)
            {
                // Each class of RepeatType identical samples contributes C(RepeatType,2)
                // unresolved pairs, times TypeCount classes of that size, and down sums up to the
                // total sample count. For example, classes {2:1, 1:3} give up = 1, down = 5, and
                // result = 1 - 1/10 = 0.9.
                up += CalCombinationCount(mlstRT[i].RepeatType, 2) * CalCombinationCount(mlstRT[i].TypeCount, 1);
                down += mlstRT[i].RepeatType * mlstRT[i].TypeCount;
            }
            //总共可以组合多少对，再去计算有多少对品种是因位点组合识别问题而无法区分开的。
            result = 1 - up / ConMain.CalCombinationCount(down, 2);
            return result;
        }

        /// <summary>
        /// 计算GA位点集合的识别能力-P-VDP(两两品种之间分型相同的概率)
        /// </summary>
        private double PVDPForGA(int[] mElementIndexs)
        {
            double result = 0d;

            string[] strTempList = new string[m_GVLociInfoList.Count];              //类型列表
            List<string> lstTemp = new List<string>();
            List<int> lstTempCount = new List<int>();
            List<RepeatTypeInfo> lstRT = new List<RepeatTypeInfo>();                //重复序列类型信息

            int iLength = mElementIndexs.Length;
            for (int index = 0; index < iLength; index++)
            {
                // P-VDP is computed only for loci with no missing calls. When a locus in the set
                // has any missing call, the method logs this and returns -1.
                if (m_LociSummary[mElementIndexs[index]].MissingRate > 0d)
                {
                    string message = string.Format("The missing rate of the selected loci combination is greater than 0, which did not meet the requirements of P-VDP！");
                    Console.WriteLine(message);
                    return -1d;
                }
            }

            for (int i = 0; i < m_GVLociInfoList.Count; i++)
            {
                string strTemp = "";
                for (int index = 0; index < mElementIndexs.Length; index++)
                {
                    LociInfo lci = m_GVLociInfoList[i].LociInfo[mElementIndexs[index]];
                    // The sample's genotype profile over the set joins the SNP codes, or the SSR
                    // calls, each followed by a delimiter so that no two sequences give one string.
                    strTemp += (m_Setting.MarkerType == 0x2 ? lci.bType.ToString() : lci.strType) + ",";
                }
                strTempList[i] = strTemp;
            }

            // Counts how many samples share each distinct profile string.
            for (int i = 0; i < strTempList.Length; i++)
            {
                if (lstTemp.Count == 0)
                {
                    lstTemp.Add(strTempList[i]);
                    lstTempCount.Add(1);
                }
                else
                {
                    bool bTemp = false;
                    for (int j = 0; j < lstTemp.Count; j++)
                    {
                        if (lstTemp[j] == strTempList[i])
                        {
                            lstTempCount[j]++;
                            bTemp = true;
                            break;
                        }
                    }
                    if (!bTemp)
                    {
                        lstTemp.Add(strTempList[i]);
                        lstTempCount.Add(1);
                    }
                }
            }

            // Groups profiles by the number of samples that share them. RepeatType is that group
            // size, and TypeCount is how many distinct profiles have it.
            for (int i = 0; i < lstTempCount.Count; i++)
            {
                if (lstRT.Count == 0)
                {
                    RepeatTypeInfo rti = new RepeatTypeInfo();
                    rti.RepeatType = lstTempCount[i];
                    rti.TypeCount++;
                    lstRT.Add(rti);
                }
                else
                {
                    bool bTemp = false;
                    for (int j = 0; j < lstRT.Count; j++)
                    {
                        if (lstRT[j].RepeatType == lstTempCount[i])
                        {
                            lstRT[j].TypeCount++;
                            bTemp = true;
                            break;
                        }
                    }
                    if (!bTemp)
                    {
                        RepeatTypeInfo rti = new RepeatTypeInfo();
                        rti.RepeatType = lstTempCount[i];
                        rti.TypeCount++;
                        lstRT.Add(rti);
                    }
                }
            }
            result = CalProbabilityofVarietyIdentity(lstRT);
            return result;
        }

        /// <summary>
        /// 计算GA位点集合的识别能力-T-DP(1减去各位点不能识别概率的乘积)
        /// </summary>
        private double TDPForGA(int[] mElementIndexs)
        {
            double result = 1;
            int iTemp = 0;
            int lengthTemp = mElementIndexs.Length;

            while (iTemp < lengthTemp)
            {
                // Per-locus DP values are treated as independent. T-DP is one minus the product of
                // the per-locus non-identity. For example, DP values 0.5 and 0.6 give 1 - 0.5*0.4
                // = 0.8.
                result *= (1 - m_LociSummary[mElementIndexs[iTemp]].DP);
                iTemp++;
            }
            return 1 - result;
        }

        /// <summary>
        /// 计算GA位点集合的识别能力-T-DPinv(T-DP的倒数)
        /// </summary>
        private double TDPinvForGA(int[] mElementIndexs)
        {
            double result = 1;
            int iTemp = 0;
            int lengthTemp = mElementIndexs.Length;

            while (iTemp < lengthTemp)
            {
                result *= (1 - m_LociSummary[mElementIndexs[iTemp]].DP);
                iTemp++;
            }
            // Inverse of T-DP, used with ga.Inv.
            return 1 / (1 - result);
        }

        /// <summary>
        /// 计算GA位点集合的识别能力-O-VDP(每个位点的识别能力)
        /// </summary>
        private double OVDPForGA(int[] mElementIndexs)
        {
            double result = 0d;

            int iDataCount = m_GVLociInfoList.Count;
            bool[] bTempIndex = new bool[iDataCount];
            int iVDP = 0;
            int LClength = mElementIndexs.Length;

            if (m_Setting.MarkerType == 0x2)
            {
                for (int i = 0; i < iDataCount; i++)
                {
                    if (!bTempIndex[i])
                    {
                        for (int j = i + 1; j < iDataCount; j++)
                        {
                            if (!bTempIndex[j])
                            {
                                int iTemp = 0;
                                for (int index = 0; index < LClength; index++)
                                {
                                    byte bLociI = m_SNPbytTypeForLC[i, mElementIndexs[index]];
                                    byte bLociJ = m_SNPbytTypeForLC[j, mElementIndexs[index]];
                                    if ((bLociI != bLociJ) && (bLociI != c_2Null) && (bLociJ != c_2Null))
                                    {
                                        iTemp++;
                                        if (iTemp >= m_ThresholdLociCount)
                                        {
                                            break;
                                        }
                                    }
                                }
                                // Unlike R-VDP, both samples of an unresolved pair are marked.
                                // O-VDP therefore counts only samples that are separated from
                                // every other sample.
                                if (iTemp < m_ThresholdLociCount)
                                {
                                    bTempIndex[i] = true;
                                    bTempIndex[j] = true;
                                }
                            }
                        }
                    }
                }
            }
            else if (m_Setting.MarkerType == 0x1)
            {
                for (int i = 0; i < iDataCount; i++)
                {
                    if (!bTempIndex[i])
                    {
                        for (int j = i + 1; j < iDataCount; j++)
                        {
                            if (!bTempIndex[j])
                            {
                                int iTemp = 0;
                                for (int index = 0; index < LClength; index++)
                                {
                                    if (mElementIndexs[index] < m_EachCount)
                                    {
                                        if (m_MatrixList[0][i, j, mElementIndexs[index]])
                                        {
                                            iTemp++;
                                            if (iTemp >= m_ThresholdLociCount)
                                            {
                                                break;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        int iCount = mElementIndexs[index] / m_EachCount;
                                        int iArray = mElementIndexs[index] % m_EachCount;
                                        if (m_MatrixList[iCount][i, j, iArray])
                                        {
                                            iTemp++;
                                            if (iTemp >= m_ThresholdLociCount)
                                            {
                                                break;
                                            }
                                        }
                                    }
                                }
                                if (iTemp < m_ThresholdLociCount)
                                {
                                    bTempIndex[i] = true;
                                    bTempIndex[j] = true;
                                }
                            }
                        }
                    }
                }
            }
            for (int n = 0; n < bTempIndex.Length; n++)
            {
                if (!bTempIndex[n])
                {
                    iVDP++;
                }
            }
            result = Convert.ToDouble(iVDP) / iDataCount;
            return result;
        }

        /// <summary>
        /// 执行GA分析：按设置的适应度函数筛选位点组合
        /// </summary>
        private bool GAAnalysis(string mI)
        {
            try
            {
                //GA参数
                double iCrossRate = this.m_Setting.CrossoverRate;
                double iMutationRate = this.m_Setting.MutationRate;
                int iPopulationSize = this.m_Setting.PopulationSize;
                int iGenerationSize = this.m_Setting.GenerationSize;

                int iGenomeSize = this.m_Setting.FixGenomeSize;      //固定入选位点个数
                int iArrayLength = this.m_LociSummary.Count;         //集合长度
                bool bKeepBest = this.m_Setting.KeepBest;
                bool bStopWhen = this.m_Setting.StopWhen1;
                int iMutateMethod = this.m_Setting.MutateMethod;

                // Rates must lie within [0,1], the population needs at least 3 members, and at
                // least one generation must run. Otherwise GA is never built.
                if (iCrossRate < 0d || iCrossRate > 1d || iMutationRate < 0d || iMutationRate > 1d || iPopulationSize < 3 || iGenerationSize < 1)
                {
                    string message = string.Format("Please set the Genetic Algorithm parameters that meet the conditions！");
                    Console.WriteLine(message);
                    return false;
                }
                double output = 5;
                bool bFormatPrefix = true;
                bool bGenerationOutputOfFinalAnalysis = true;
                // ResultFormat 1 and 3 set a format prefix, and 1 and 2 write per-run files.
                // Formats 3 and 4 collect best results in m_ResultList for one merged file.
                switch (this.m_Setting.ResultFormat)
                {
                    case 1:
                        bFormatPrefix = true;
                        bGenerationOutputOfFinalAnalysis = true;
                        break;
                    case 2:
                        bFormatPrefix = false;
                        bGenerationOutputOfFinalAnalysis = true;
                        break;
                    case 3:
                        bFormatPrefix = true;
                        bGenerationOutputOfFinalAnalysis = false;
                        break;
                    case 4:
                        bFormatPrefix = false;
                        bGenerationOutputOfFinalAnalysis = false;
                        break;
                }
                GA ga = new GA(this.m_Setting.GAMethod, iCrossRate, iMutationRate, iPopulationSize, iGenerationSize, iGenomeSize, iArrayLength, bKeepBest, iMutateMethod, output, this.m_LociName, bFormatPrefix, bGenerationOutputOfFinalAnalysis, mI, bStopWhen);
                // The threshold must be set before ga.Go(), because every fitness function reads
                // m_ThresholdLociCount. With the rate form, 5 loci at rate 0.5 round away from
                // zero to 3.
                if (m_Setting.ThresholdLociType == 2)
                {
                    m_ThresholdLociCount = m_Setting.ThresholdLociCount;
                }
                else if (m_Setting.ThresholdLociType == 1)
                {
                    // For example, 5 * 0.5 = 2.5 rounds to 3, not 2.
                    m_ThresholdLociCount = Convert.ToInt32(Math.Round(iGenomeSize * m_Setting.ThresholdLociRate, MidpointRounding.AwayFromZero));
                }
                // Codes 5 to 7 are reciprocal scores, and ga.Inv is set for them, so GA is told
                // the direction of the score. A FitnessFunction outside 1 to 8 leaves
                // ga.FitnessFunction unset.
                switch (m_Setting.FitnessFunction)
                {
                    case 1:
                        ga.FitnessFunction = RVDPForGA;
                        break;
                    case 2:
                        ga.FitnessFunction = CVDPForGA;
                        break;
                    case 3:
                        ga.FitnessFunction = PVDPForGA;
                        break;
                    case 4:
                        ga.FitnessFunction = TDPForGA;
                        break;
                    case 5:
                        ga.FitnessFunction = RVDPinvForGA;
                        ga.Inv = true;
                        break;
                    case 6:
                        ga.FitnessFunction = CVDPinvForGA;
                        ga.Inv = true;
                        break;
                    case 7:
                        ga.FitnessFunction = TDPinvForGA;
                        ga.Inv = true;
                        break;
                    case 8:
                        ga.FitnessFunction = OVDPForGA;
                        break;
                }

                System.IO.FileInfo fileInfo = new System.IO.FileInfo(m_Setting.DataFilePath);
                int iTemp = 0;
                string strTime = System.DateTime.Now.ToString("yyyyMMdd_HHmmss");
                // File names combine the operation, run tag, algorithm, data file stem and
                // timestamp. The loop appends _1, _2 and so on until the name is unused, so reruns
                // within the same second do not overwrite each other.
                string strMessage = string.Format("{0}_{1}_{2}_{3}_{4}.csv", m_OperationName, mI, "GA", fileInfo.Name.Substring(0, fileInfo.Name.LastIndexOf(".")), strTime);
                string strFile = m_Setting.OutputPath + strMessage;
                while (System.IO.File.Exists(strFile))
                {
                    iTemp++;
                    strMessage = string.Format("{0}_{1}_{2}_{3}_{4}_{5}.csv", m_OperationName, mI, "GA", fileInfo.Name.Substring(0, fileInfo.Name.LastIndexOf(".")), strTime, iTemp);
                    // The same name is used as the GA fitness output file.
                    strFile = m_Setting.OutputPath + strMessage;
                }
                ga.FitnessFile = strFile;
                TimeSpan ts1 = new TimeSpan();
                DateTime dtBegin = System.DateTime.Now;
                ga.Go();
                //合并输出时用m_ResultList来保存结果
                if (!bGenerationOutputOfFinalAnalysis)
                {
                    for (int i = 0; i < ga.BestResult.Count; i++)
                    {
                        m_ResultList.Add(ga.BestResult[i]);
                    }

                }
                DateTime dtEnd = System.DateTime.Now;
                ts1 = dtEnd - dtBegin;
                string strType = "";
                string strOutputMessage = "";
                if (m_Setting.KeepBest)
                {
                    strType = string.Format("{0}_{1}_{2}_{3}_KB_{4}_{5}", m_Setting.CrossoverRate.ToString(), m_Setting.MutationRate.ToString(), m_Setting.PopulationSize.ToString(), m_Setting.GenerationSize.ToString(), m_Setting.MutateMethod.ToString(), m_Setting.GAMethod.ToString());
                }
                else
                {
                    strType = string.Format("{0}_{1}_{2}_{3}_R_{4}_{5}", m_Setting.CrossoverRate.ToString(), m_Setting.MutationRate.ToString(), m_Setting.PopulationSize.ToString(), m_Setting.GenerationSize.ToString(), m_Setting.MutateMethod.ToString(), m_Setting.GAMethod.ToString());
                }
                if (bGenerationOutputOfFinalAnalysis)
                {
                    strOutputMessage = string.Format("{0} {1}s {2} {3}", strMessage, ts1.TotalSeconds, FF(m_Setting.FitnessFunction), strType);
                }
                else
                {
                    // In merged mode, the log names the merged file plus the run tag, because no
                    // per-run file exists.
                    strMessage = string.Format("\\{0}_{1}_{2}_{3}_{4}.csv", m_OperationName, "Merge", "GA", fileInfo.Name.Substring(0, fileInfo.Name.LastIndexOf(".")), strTime);
                    strOutputMessage = string.Format("{0}-{1} {2}s {3} {4}", strMessage, mI, ts1.TotalSeconds, FF(m_Setting.FitnessFunction), strType);
                }
                string strStopWatchFile = m_Setting.OutputPath + "Stopwatch.log";
                // The stopwatch log is opened for append, so times from all runs build up in one
                // file.
                System.IO.StreamWriter wStopWatch = new System.IO.StreamWriter(strStopWatchFile, true, Encoding.Default);
                wStopWatch.WriteLine(strOutputMessage);
                wStopWatch.Close();
                return true;
            }
            catch (Exception e)
            {
                string message = string.Format("GA Analysis Running error, please contact author！{0}", e.Message);
                Console.WriteLine(message);
                return false;
            }
        }

        private string FF(int mI)
        {
            string result = "";
            switch (mI)
            {
                case 1:
                    result = "R-VDP";
                    break;
                case 2:
                    result = "C-VDP";
                    break;
                case 3:
                    result = "P-VDP";
                    break;
                case 4:
                    result = "TDP";
                    break;
                case 5:
                    result = "R-VDP-reciprocal";
                    break;
                case 6:
                    result = "C-VDP-reciprocal";
                    break;
                case 7:
                    result = "TDP-reciprocal";
                    break;
                case 8:
                    result = "O-VDP";
                    break;
            }
            return result;
        }

        /// <summary>
        /// 递归生成所有位点组合，存入m_All
        /// </summary>
        /// <param name="arr">全部位点索引集合</param>
        /// <param name="start">本层起始索引</param>
        /// <param name="result">临时存储当前组合的索引</param>
        /// <param name="count">尚需选取的位点个数</param>
        /// <param name="NUM">组合长度</param>
        /// <param name="arr_len">arr的长度</param>
        private void combine_increase(int[] arr, int start, int[] result, int count, int NUM, int arr_len)
        {
            int i;
            int[] newone;
            // The upper bound leaves room for the count-1 indices still to be picked, so every
            // index stays in range and combinations come out in ascending index order.
            for (i = start; i < arr_len + 1 - count; i++)
            {
                // A fresh array per combination is needed because m_All stores references. Reusing
                // one buffer would make every entry equal to the last combination.
                newone = new int[NUM];
                // result is filled from the top slot down. result[count-1] is the index chosen at
                // this depth, so slot 0 is the last one picked.
                result[count - 1] = i;
                if (count - 1 == 0)
                {
                    for (int j = NUM - 1; j >= 0; j--)
                    {
                        //给newone赋值 共NUM位
                        newone[j] = arr[result[j]];
                    }

                    this.m_All.Add(newone);
                    // m_Count follows the list size so the error message in EAAnalysis can report
                    // how far enumeration got.
                    this.m_Count = this.m_All.Count;
                }
                else
                {
                    combine_increase(arr, i + 1, result, count - 1, NUM, arr_len);
                }
            }
        }

        /// <summary>
        /// 获取最小固定位点个数下的最优位点组合
        /// </summary>
        /// <param name="mI">循环次数信息</param>
        private bool EAAnalysis(string mI)
        {
            #region Parameter：最大有利因子、最小有利因子、第一次ResultList信息、最大因子数组、最小因子数组、第一次resultList数组
            TimeSpan ts1 = new TimeSpan();
            DateTime dtBegin = System.DateTime.Now;
            try
            {
                // The threshold is set before enumeration, because every scorer reads it.
                int iGenomeSize = m_Setting.FixGenomeSize;
                int iArrayLength = m_LociSummary.Count;
                if (m_Setting.ThresholdLociType == 2)
                {
                    m_ThresholdLociCount = m_Setting.ThresholdLociCount;
                }
                else if (m_Setting.ThresholdLociType == 1)
                {
                    m_ThresholdLociCount = Convert.ToInt32(Math.Round(iGenomeSize * m_Setting.ThresholdLociRate, MidpointRounding.AwayFromZero));
                }

                System.IO.FileInfo fileInfo = new System.IO.FileInfo(m_Setting.DataFilePath);
                int iTemp = 0;
                string strTime = System.DateTime.Now.ToString("yyyyMMdd_HHmmss");
                string strMessage = string.Format("{0}_{1}_{2}_{3}_{4}.csv", m_OperationName, mI, "EA", fileInfo.Name.Substring(0, fileInfo.Name.LastIndexOf(".")), strTime);
                string strFile = m_Setting.OutputPath + strMessage;
                while (System.IO.File.Exists(strFile))
                {
                    iTemp++;
                    strMessage = string.Format("{0}_{1}_{2}_{3}_{4}_{5}.csv", m_OperationName, mI, "EA", fileInfo.Name.Substring(0, fileInfo.Name.LastIndexOf(".")), strTime, iTemp);
                    strFile = m_Setting.OutputPath + strMessage;
                }
                double maxFactor = 0d;
                double minFactor = 0d;
                double tempFactor = 0d;
                int[] maxFactorArray = new int[iGenomeSize];
                int[] minFactorArray = new int[iGenomeSize];
                int[] tempGenomeArray = new int[iGenomeSize];
                int[] allLocusArray = new int[iArrayLength];
                m_All = new List<int[]>();
                for (int i = 0; i < iArrayLength; i++) { allLocusArray[i] = i; }
                //GenomeSize是内部函数的截止条件，保存算法中间值
                combine_increase(allLocusArray, 0, tempGenomeArray, iGenomeSize, iGenomeSize, iArrayLength);
                int iEAmaxLength = m_All.Count;

                double[] innerFactorArrays = new double[iEAmaxLength];
                #endregion

                switch (m_Setting.FitnessFunction)
                {
                    case 1:
                        // Combination 0 is scored serially to seed both extremes. The parallel
                        // loop then fills slots 1 onward, so slot 0 of innerFactorArrays stays
                        // unused.
                        maxFactorArray = m_All[0];
                        maxFactor = RVDPForGA(maxFactorArray);
                        minFactorArray = m_All[0];
                        minFactor = maxFactor;
                        // The parallel bodies only write their own slot of innerFactorArrays. The
                        // scoring methods read shared fields, and each keeps its per-pair state in
                        // local arrays.
                        Parallel.For(1, m_All.Count, delegate(int i)
                        {
                            innerFactorArrays[i] = RVDPForGA(m_All[i]);
                        });
                        break;
                    case 2:
                        maxFactorArray = m_All[0];
                        maxFactor = CVDPForGA(maxFactorArray);
                        minFactorArray = m_All[0];
                        minFactor = maxFactor;
                        Parallel.For(1, m_All.Count, delegate(int i)
                        {
                            innerFactorArrays[i] = CVDPForGA(m_All[i]);
                        });
                        break;
                    case 3:
                        maxFactorArray = m_All[0];
                        maxFactor = PVDPForGA(maxFactorArray);
                        minFactorArray = m_All[0];
                        minFactor = maxFactor;
                        Parallel.For(1, m_All.Count, delegate(int i)
                        {
                            innerFactorArrays[i] = PVDPForGA(m_All[i]);
                        });
                        break;
                    case 4:
                        maxFactorArray = m_All[0];
                        maxFactor = TDPForGA(maxFactorArray);
                        minFactorArray = m_All[0];
                        minFactor = maxFactor;
                        Parallel.For(1, m_All.Count, delegate(int i)
                        {
                            innerFactorArrays[i] = TDPForGA(m_All[i]);
                        });
                        break;
                    case 5:
                        maxFactorArray = m_All[0];
                        maxFactor = RVDPinvForGA(maxFactorArray);
                        minFactorArray = m_All[0];
                        minFactor = maxFactor;
                        Parallel.For(1, m_All.Count, delegate(int i)
                        {
                            innerFactorArrays[i] = RVDPinvForGA(m_All[i]);
                        });
                        break;
                    case 6:
                        maxFactorArray = m_All[0];
                        maxFactor = CVDPinvForGA(maxFactorArray);
                        minFactorArray = m_All[0];
                        minFactor = maxFactor;
                        Parallel.For(1, m_All.Count, delegate(int i)
                        {
                            innerFactorArrays[i] = CVDPinvForGA(m_All[i]);
                        });
                        break;
                    case 7:
                        maxFactorArray = m_All[0];
                        maxFactor = TDPinvForGA(maxFactorArray);
                        minFactorArray = m_All[0];
                        minFactor = maxFactor;
                        Parallel.For(1, m_All.Count, delegate(int i)
                        {
                            innerFactorArrays[i] = TDPinvForGA(m_All[i]);
                        });
                        break;
                    case 8:
                        maxFactorArray = m_All[0];
                        maxFactor = OVDPForGA(maxFactorArray);
                        minFactorArray = m_All[0];
                        minFactor = maxFactor;
                        Parallel.For(1, m_All.Count, delegate(int i)
                        {
                            innerFactorArrays[i] = OVDPForGA(m_All[i]);
                        });
                        break;
                }

                //把并行计算的结果依次读出来进行总体分析，找出最大值和最小值
                for (int i = 1; i < iEAmaxLength; i++)
                {
                    tempFactor = innerFactorArrays[i];
                    if (tempFactor > maxFactor)
                    {
                        maxFactorArray = m_All[i];
                        maxFactor = tempFactor;
                    }
                    if (tempFactor < minFactor)
                    {
                        minFactorArray = m_All[i];
                        minFactor = tempFactor;
                    }
                }

                // Formats 1 and 2 write the worst row (tag 0) and best row (tag 1) to the per-run
                // file. The other formats buffer them for the merged file with the run tag.
                if (m_Setting.ResultFormat == 1 || m_Setting.ResultFormat == 2)
                {
                    System.IO.StreamWriter writer = new System.IO.StreamWriter(strFile);
                    string temp1 = string.Format("{0},{1}", 0, minFactor);
                    for (int i = 0; i < minFactorArray.Length; i++)
                    {
                        temp1 += string.Format(",{0}", m_LociName[minFactorArray[i]]);
                    }
                    writer.WriteLine(temp1);
                    temp1 = string.Format("{0},{1}", 1, maxFactor);
                    for (int i = 0; i < maxFactorArray.Length; i++)
                    {
                        temp1 += string.Format(",{0}", m_LociName[maxFactorArray[i]]);
                    }
                    writer.WriteLine(temp1);
                    writer.Close();
                }
                else
                {
                    string temp2 = string.Format("{0}-worst,{1}", mI, minFactor);
                    for (int i = 0; i < minFactorArray.Length; i++)
                    {
                        temp2 += string.Format(",{0}", m_LociName[minFactorArray[i]]);
                    }
                    m_ResultList.Add(temp2);
                    temp2 = string.Format("{0}-best,{1}", mI, maxFactor);
                    for (int i = 0; i < maxFactorArray.Length; i++)
                    {
                        temp2 += string.Format(",{0}", m_LociName[maxFactorArray[i]]);
                    }
                    m_ResultList.Add(temp2);
                }
                DateTime dtEnd = System.DateTime.Now;
                ts1 = dtEnd - dtBegin;
                string strOutputMessage = "";
                if (m_Setting.ResultFormat == 1 || m_Setting.ResultFormat == 2)
                {
                    strOutputMessage = string.Format("{0} {1}s {2}", strMessage, ts1.TotalSeconds, FF(m_Setting.FitnessFunction));//stopwatch.log
                }
                else
                {
                    strMessage = string.Format("\\{0}_{1}_{2}_{3}_{4}.csv", m_OperationName, "Merge", "EA", fileInfo.Name.Substring(0, fileInfo.Name.LastIndexOf(".")), strTime);
                    strOutputMessage = string.Format("{0}-{1} {2}s {3}", strMessage, mI, ts1.TotalSeconds, FF(m_Setting.FitnessFunction));//stopwatch.log
                }
                string strStopWatchFile = m_Setting.OutputPath + "Stopwatch.log";
                System.IO.StreamWriter wStopWatch = new System.IO.StreamWriter(strStopWatchFile, true, Encoding.Default);
                wStopWatch.WriteLine(strOutputMessage);
                wStopWatch.Close();
                return true;
            }
            catch (Exception e)
            {
                string message = string.Format("EA Analysis Running error. The computing space has exceeded the computing power of the software, please reduce the amount of computing tasks！{0}{1}", e.Message, this.m_Count.ToString());
                Console.WriteLine(message);
                return false;
            }
        }
        #endregion

        #region ActionOutput

        /// <summary>
        /// 将LociCheck位点验证的结果写入文件
        /// </summary>
        private bool WriteSampleContrastToCSV()
        {
            try
            {
                System.IO.FileInfo fileInfo = new System.IO.FileInfo(m_Setting.DataFilePath);
                int iTemp = 0;
                string strTime = System.DateTime.Now.ToString("yyyyMMdd_HHmmss");
                string strMessage = string.Format("{0}_{1}_{2}_{3}.csv", m_OperationName, FF(m_Setting.FitnessFunction), fileInfo.Name.Substring(0, fileInfo.Name.LastIndexOf(".")), strTime);
                string strFile = m_Setting.OutputPath + strMessage;
                while (System.IO.File.Exists(strFile))
                {
                    iTemp++;
                    strMessage = string.Format("{0}_{1}_{2}_{3}_{4}.csv", m_OperationName, FF(m_Setting.FitnessFunction), fileInfo.Name.Substring(0, fileInfo.Name.LastIndexOf(".")), strTime, iTemp);
                    strFile = m_Setting.OutputPath + strMessage;
                }
                // Creating the file with CreateNew first makes this method fail, instead of
                // appending, if the name was taken after the existence check.
                System.IO.FileStream fs = new System.IO.FileStream(strFile, System.IO.FileMode.CreateNew);
                fs.Close();
                System.IO.StreamWriter writer = new System.IO.StreamWriter(strFile, true, Encoding.Default);
                switch (m_OperationName)
                {
                    case "LociCheck":
                        for (int i = 0; i < m_SelectedLociIndexList.Count; i++)
                        {
                            CheckLociInfo lcitemp = m_SelectedLociIndexList[i];
                            // Each output row holds the set name, its score, and the names of
                            // samples the score treated as not distinguishable.
                            string strTemp = string.Format("{0},{1}", lcitemp.LCName, lcitemp.VDP.ToString());
                            for (int j = 0; j < lcitemp.UnIdentifySampleName.Count; j++)
                            {
                                strTemp += string.Format(",{0}", lcitemp.UnIdentifySampleName[j]);
                            }
                            writer.WriteLine(strTemp);
                        }
                        break;
                }
                writer.Close();
                return true;
            }
            catch (Exception e)
            {
                string message = string.Format("Output csv error, please contact author！{0}", e.Message);
                Console.WriteLine(message);
                return false;
            }
        }
        #endregion

        #region LociCheck

        //RVDPForLC和OVDPForLC在计算识别能力的同时记录不能区分的品种名称

        private double RVDPForLC(int[] mElementIndexs, int mSelIndex)
        {
            // Same as RVDPForGA, but also records the removed samples by name on the checked set.
            // The method must run on a set whose UnIdentifySampleName was cleared first.
            double result = 0d;

            int iDataCount = m_GVLociInfoList.Count;
            bool[] bTempIndex = new bool[iDataCount];
            int iVDP = 0;
            int LClength = mElementIndexs.Length;

            if (m_Setting.MarkerType == 0x2)
            {
                for (int i = 0; i < iDataCount; i++)
                {
                    if (!bTempIndex[i])
                    {
                        for (int j = i + 1; j < iDataCount; j++)
                        {
                            if (!bTempIndex[j])
                            {
                                int iTemp = 0;
                                for (int index = 0; index < LClength; index++)
                                {
                                    byte bLociI = m_SNPbytTypeForLC[i, mElementIndexs[index]];
                                    byte bLociJ = m_SNPbytTypeForLC[j, mElementIndexs[index]];
                                    if ((bLociI != bLociJ) && (bLociI != c_2Null) && (bLociJ != c_2Null))
                                    {
                                        iTemp++;
                                        if (iTemp >= m_ThresholdLociCount)
                                        {
                                            break;
                                        }
                                    }
                                }
                                if (iTemp < m_ThresholdLociCount)
                                {
                                    if (m_GVLociInfoList[i].NullTypeCount <= m_GVLociInfoList[j].NullTypeCount)
                                    {
                                        bTempIndex[j] = true;
                                    }
                                    else
                                    {
                                        bTempIndex[i] = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else if (m_Setting.MarkerType == 0x1)
            {
                for (int i = 0; i < iDataCount; i++)
                {
                    if (!bTempIndex[i])
                    {
                        for (int j = i + 1; j < iDataCount; j++)
                        {
                            if (!bTempIndex[j])
                            {
                                int iTemp = 0;

                                for (int index = 0; index < LClength; index++)
                                {
                                    if (mElementIndexs[index] < m_EachCount)
                                    {
                                        if (m_MatrixList[0][i, j, mElementIndexs[index]])
                                        {
                                            iTemp++;
                                            if (iTemp >= m_ThresholdLociCount)
                                            {
                                                break;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        int iCount = mElementIndexs[index] / m_EachCount;
                                        int iArray = mElementIndexs[index] % m_EachCount;
                                        if (m_MatrixList[iCount][i, j, iArray])
                                        {
                                            iTemp++;
                                            if (iTemp >= m_ThresholdLociCount)
                                            {
                                                break;
                                            }
                                        }
                                    }
                                }
                                if (iTemp < m_ThresholdLociCount)
                                {
                                    if (m_GVLociInfoList[i].NullTypeCount <= m_GVLociInfoList[j].NullTypeCount)
                                    {
                                        bTempIndex[j] = true;
                                    }
                                    else
                                    {
                                        bTempIndex[i] = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            for (int n = 0; n < bTempIndex.Length; n++)
            {
                if (!bTempIndex[n])
                {
                    iVDP++;
                }
                else
                {
                    this.m_SelectedLociIndexList[mSelIndex].UnIdentifySampleName.Add(this.m_GVLociInfoList[n].SampleName);
                }
            }
            result = Convert.ToDouble(iVDP) / iDataCount;
            return result;
        }

        /// <summary>
        /// Same as OVDPForGA, with sample names recorded for every sample that is part of an
        /// unresolved pair.
        /// </summary>
        private double OVDPForLC(int[] mElementIndexs, int mSelIndex)
        {
            double result = 0d;

            int iDataCount = m_GVLociInfoList.Count;
            bool[] bTempIndex = new bool[iDataCount];
            int iVDP = 0;
            int LClength = mElementIndexs.Length;

            if (m_Setting.MarkerType == 0x2)
            {
                for (int i = 0; i < iDataCount; i++)
                {
                    if (!bTempIndex[i])
                    {
                        for (int j = i + 1; j < iDataCount; j++)
                        {
                            if (!bTempIndex[j])
                            {
                                int iTemp = 0;

                                for (int index = 0; index < LClength; index++)
                                {
                                    byte bLociI = this.m_SNPbytTypeForLC[i, mElementIndexs[index]];
                                    byte bLociJ = this.m_SNPbytTypeForLC[j, mElementIndexs[index]];
                                    if ((bLociI != bLociJ) && (bLociI != c_2Null) && (bLociJ != c_2Null))
                                    {
                                        iTemp++;
                                        if (iTemp >= this.m_ThresholdLociCount)
                                        {
                                            break;
                                        }
                                    }
                                }
                                if (iTemp < this.m_ThresholdLociCount)
                                {
                                    bTempIndex[i] = true;
                                    bTempIndex[j] = true;
                                }
                            }
                        }
                    }
                }
            }
            else if (m_Setting.MarkerType == 0x1)
            {
                for (int i = 0; i < iDataCount; i++)
                {
                    if (!bTempIndex[i])
                    {
                        for (int j = i + 1; j < iDataCount; j++)
                        {
                            if (!bTempIndex[j])
                            {
                                int iTemp = 0;

                                for (int index = 0; index < LClength; index++)
                                {
                                    if (mElementIndexs[index] < m_EachCount)
                                    {
                                        if (m_MatrixList[0][i, j, mElementIndexs[index]])
                                        {
                                            iTemp++;
                                            if (iTemp >= m_ThresholdLociCount)
                                            {
                                                break;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        int iCount = mElementIndexs[index] / m_EachCount;
                                        int iArray = mElementIndexs[index] % m_EachCount;
                                        if (m_MatrixList[iCount][i, j, iArray])
                                        {
                                            iTemp++;
                                            if (iTemp >= m_ThresholdLociCount)
                                            {
                                                break;
                                            }
                                        }
                                    }
                                }
                                if (iTemp < m_ThresholdLociCount)
                                {
                                    bTempIndex[i] = true;
                                    bTempIndex[j] = true;
                                }
                            }
                        }
                    }
                }
            }
            for (int n = 0; n < bTempIndex.Length; n++)
            {
                if (!bTempIndex[n])
                {
                    iVDP++;
                }
                else
                {
                    this.m_SelectedLociIndexList[mSelIndex].UnIdentifySampleName.Add(this.m_GVLociInfoList[n].SampleName);
                }
            }
            result = Convert.ToDouble(iVDP) / iDataCount;
            return result;
        }

        /// <summary>
        /// 验证用户选择的位点参数
        /// </summary>
        private bool LociCheck()
        {
            bool bResult = true;
            int iLength;
            for (int i = 0; i < m_SelectedLociIndexList.Count; i++)
            {
                CheckLociInfo lcitemp = m_SelectedLociIndexList[i];
                // Results are reset so that a repeated check does not keep stale indices or names.
                lcitemp.VDP = 0.0d;
                lcitemp.SelLociNo.Clear();
                lcitemp.UnIdentifySampleName.Clear();
                int iTemp = lcitemp.SelLociName.Count;
                for (int j = 0; j < iTemp; j++)
                {
                    bool bEquals = false;
                    //在全部位点名称中查找选中位点的索引
                    for (int index = 0; index < m_LociName.Length; index++)
                    {
                        if (lcitemp.SelLociName[j] == m_LociName[index])
                        {
                            
                            lcitemp.SelLociNo.Add(index);
                            bEquals = true;
                            break;
                        }
                    }
                    if (!bEquals)
                    {
                        // An unknown locus name keeps its position as -1. The set is then scored
                        // -2 and left out of any fitness computation, so -1 never reaches array
                        // indexing.
                        lcitemp.SelLociNo.Add(-1);
                    }
                }
                int[] LCArray = new int[iTemp];
                //拿到本次点位组合的位点索引
                lcitemp.SelLociNo.CopyTo(LCArray);
                for (int index = 0; index < LCArray.Length; index++)
                {
                    // Any -1 index marks the whole set as -2, so one bad name invalidates the set.
                    if (LCArray[index] == -1)
                    {
                        lcitemp.VDP = -2.0d;
                        break;
                    }
                }
                if (lcitemp.VDP != -2.0d)
                {
                    iLength = lcitemp.SelLociNo.Count;
                    // The threshold is recomputed per set, because in rate mode it depends on that
                    // set's size.
                    if (m_Setting.ThresholdLociType == 2)
                    {
                        m_ThresholdLociCount = m_Setting.ThresholdLociCount;
                    }
                    else if (m_Setting.ThresholdLociType == 1)
                    {
                        m_ThresholdLociCount = Convert.ToInt32(Math.Round(iLength * m_Setting.ThresholdLociRate, MidpointRounding.AwayFromZero));
                    }
                    switch (m_Setting.FitnessFunction)
                    {
                        case 1:
                            lcitemp.VDP = RVDPForLC(LCArray, i);
                            break;
                        case 2:
                            lcitemp.VDP = CVDPForGA(LCArray);
                            break;
                        case 3:
                            lcitemp.VDP = PVDPForGA(LCArray);
                            break;
                        case 4:
                            lcitemp.VDP = TDPForGA(LCArray);
                            break;
                        case 5:
                            lcitemp.VDP = RVDPinvForGA(LCArray);
                            break;
                        case 6:
                            lcitemp.VDP = CVDPinvForGA(LCArray);
                            break;
                        case 7:
                            lcitemp.VDP = TDPinvForGA(LCArray);
                            break;
                        case 8:
                            lcitemp.VDP = OVDPForLC(LCArray, i);
                            break;
                    }
                }
            }
            if (bResult)
            {
                bResult = WriteSampleContrastToCSV();
            }
            return bResult;
        }
        #endregion
        #region DataClean

        private bool DataClean()
        {
            bool bResult = true;

            int iLociLength = this.m_LociSummary.Count;
            int iSampleLength = this.m_GVLociInfoList.Count;
            for (int i = 0; i < iLociLength; i++)
            {
                LociSummaryInfo lctemp = this.m_LociSummary[i];
                //点位的第一个有效类型
                string strType = "";
                //点位类型的副本
                int[] iType = new int[2];
                for (int j = 0; j < iSampleLength; j++)
                {
                    LociInfo ltemp = this.m_GVLociInfoList[j].LociInfo[i];
                    string strTemp = ltemp.strType;
                    // Both null markers ("--" for SNP, "?/?" for SSR) are skipped, so missing
                    // calls never make a locus count as varying.
                    if (strTemp != "--" && strTemp != "?/?")
                    {
                        if (strType == "")
                        {
                            strType = strTemp;
                            // The first non-missing call is the reference for the locus. Later
                            // calls are compared only against it.
                            iType = ltemp.iType;
                        }
                        else if (strType != strTemp)
                        {
                            // For SSR, a different string is not enough. Both allele pairings,
                            // straight and crossed, must have an allele that differs by more
                            // than DiffGBCount. For SNP, any different code string counts as
                            // variation.
                            if (m_Setting.MarkerType == 1)
                            {
                                int dif11 = Math.Abs(iType[0] - ltemp.iType[0]);
                                int dif12 = Math.Abs(iType[1] - ltemp.iType[1]);
                                int dif21 = Math.Abs(iType[0] - ltemp.iType[1]);
                                int dif22 = Math.Abs(iType[1] - ltemp.iType[0]);
                                if ((dif11 > m_Setting.DiffGBCount || dif12 > m_Setting.DiffGBCount) && (dif21 > m_Setting.DiffGBCount || dif22 > m_Setting.DiffGBCount))
                                {
                                    lctemp.Mutation = true;
                                    //break循环
                                    break;
                                }
                            }
                            else
                            {
                                lctemp.Mutation = true;
                                //break循环
                                break;
                            }
                        }
                    }

                }
            }

            System.IO.FileInfo fileInfo = new System.IO.FileInfo(m_Setting.DataFilePath);
            int iTemp = 0;
            string strTime = System.DateTime.Now.ToString("yyyyMMdd_HHmmss");
            //输出结果路径
            string strMessage = string.Format("{0}_{1}_{2}.csv", m_OperationName, fileInfo.Name.Substring(0, fileInfo.Name.LastIndexOf(".")), strTime);
            string strFile = m_Setting.OutputPath + strMessage;
            while (System.IO.File.Exists(strFile))
            {
                iTemp++;
                strMessage = string.Format("{0}_{1}_{2}_{3}.csv", m_OperationName, fileInfo.Name.Substring(0, fileInfo.Name.LastIndexOf(".")), strTime, iTemp);
                strFile = m_Setting.OutputPath + strMessage;
            }
            System.IO.StreamWriter writer = new System.IO.StreamWriter(strFile);
            //行为位点、列为品种的结构
            if (m_Setting.DataStructure == 1)
            {
                string strHeader = string.Format("RowLociColumnSamples");
                //写头部
                for (int i = 0; i < this.m_GVLociInfoList.Count; i++)
                {
                    strHeader += string.Format(",{0}", this.m_GVLociInfoList[i].SampleName);
                }
                writer.WriteLine(strHeader);
                //写位点
                for (int i = 0; i < this.m_LociSummary.Count; i++)
                {
                    LociSummaryInfo lctemp = this.m_LociSummary[i];
                    // Only loci flagged Mutation are written. Loci that never vary beyond the
                    // threshold are dropped from the cleaned table.
                    if (lctemp.Mutation)
                    {
                        string strTemp = string.Format("{0}", lctemp.Name);
                        for (int j = 0; j < this.m_GVLociInfoList.Count; j++)
                        {
                            strTemp += string.Format(",{0}", this.m_GVLociInfoList[j].LociInfo[i].strType);
                        }
                        writer.WriteLine(strTemp);
                    }
                }
            }
            else
            {
                // This layout writes one row per sample and includes only the varying loci as
                // columns, with the header and rows filtered the same way so they stay aligned.
                string strHeader = string.Format("RowSamplesColumnLoci");
                for (int i = 0; i < this.m_LociSummary.Count; i++)
                {
                    LociSummaryInfo lctemp = this.m_LociSummary[i];
                    if (lctemp.Mutation)
                    {
                        strHeader += string.Format(",{0}", lctemp.Name);
                    }
                }
                writer.WriteLine(strHeader);
                for (int i = 0; i < this.m_GVLociInfoList.Count; i++)
                {
                    DataInfo dtemp = this.m_GVLociInfoList[i];
                    string strTemp = string.Format("{0}", dtemp.SampleName);
                    for (int j = 0; j < this.m_LociSummary.Count; j++)
                    {
                        if (this.m_LociSummary[j].Mutation)
                        {
                            strTemp += string.Format(",{0}", dtemp.LociInfo[j].strType);
                        }
                    }
                    writer.WriteLine(strTemp);
                }
            }
            writer.Close();
            return bResult;
        }

        #endregion
        #region Interface

        /// <summary>
        /// 主函数
        /// </summary>
        public void Run()
        {
            if (!this.InputSetting())
            {
                return;
            }
            // Operations 1 and 3 need only the genotype table. Operation 2 also needs the
            // locus-set file, and InputLoci runs only when InputData succeeded.
            if ((m_Setting.Operation == 0x1) || (m_Setting.Operation == 0x3))
            {
                //LociScan 或 DataClean 只需读取数据
                if (!this.InputData()) return;
            }
            //验证位点组合时还需读取位点文件
            else if (m_Setting.Operation == 0x2)
            {
                if (!this.InputData() || !this.InputLoci())
                {
                    return;
                }
            }

            bool flag = true;
            TimeSpan ts1 = new TimeSpan();
            DateTime dtBegin;
            try
            {
                dtBegin = System.DateTime.Now;
                this.SetLociName();
                // SNP data is scored from byte codes. SSR data also needs the pairwise difference
                // matrices, which every SSR scoring method reads.
                if (m_Setting.MarkerType == 2)
                {
                    this.SetSNPbytTypeForLC();
                    this.CountBySNPLoci();
                }
                else
                {
                    this.SetSSRIntTypeForLC();
                    this.CountBySSRLoci();
                    this.CountByMatrixElement2_SSR();
                }

                // m_OperationName must be set before the output file names below are built,
                // because every writer uses it as the file prefix.
                switch (m_Setting.Operation)
                {
                    case 0x1:
                        m_OperationName = "LociScan";
                        break;
                    case 0x2:
                        m_OperationName = "LociCheck";
                        break;
                    case 0x3:
                        m_OperationName = "DataClean";
                        break;
                }
                System.IO.FileInfo fileInfo = new System.IO.FileInfo(m_Setting.DataFilePath);
                int iTemp = 0;
                string strTime = System.DateTime.Now.ToString("yyyyMMdd_HHmmss");
                string strMessage = string.Format("{0}_{1}_{2}_{3}_{4}.csv", m_OperationName, "Merge", FF(m_Setting.FitnessFunction), fileInfo.Name.Substring(0, fileInfo.Name.LastIndexOf(".")), strTime);
                string strFile = m_Setting.OutputPath + strMessage;
                switch (m_Setting.Operation)
                {
                    //如果选择分析数据集合
                    case 0x1:
                        // Every target locus count must be at least 2, and the batch start may not
                        // be above the batch end.
                        if (m_Setting.FixGenomeSize < 2 || m_Setting.SBatchGenomeSize < 2 || m_Setting.EBatchGenomeSize < 2 || m_Setting.SBatchGenomeSize > m_Setting.EBatchGenomeSize)
                        {
                            string message2 = string.Format("Please set up the parameters of 'Number of target loci' are greater than 1！");
                            Console.WriteLine(message2);
                            return;
                        }
                        //合并输出时用m_ResultList缓存结果
                        if (m_Setting.ResultFormat == 3 || m_Setting.ResultFormat == 4)
                        {
                            // The buffer is created once, before all cycles. Each cycle rewrites
                            // the merged file, which then contains every result so far.
                            m_ResultList = new List<string>();
                        }

                        for (int iExternal = 0; iExternal < m_Setting.CycleTime; iExternal++)
                        {
                            switch (m_Setting.Algorithm)
                            {
                                //执行算法为GA
                                case 1:
                                    if (m_Setting.NTLMethod == 1)
                                    {
                                        // The target size must be strictly below the number of
                                        // loci.
                                        if (!(m_Setting.FixGenomeSize < m_LociSummary.Count))
                                        {
                                            string message2 = string.Format("Number of Target Loci should lower than the total number of loci of data！");
                                            Console.WriteLine(message2);
                                            return;
                                        } 
                                        // The run tag is R plus the cycle number and G plus the
                                        // target size, each zero-padded to 3 digits. For example,
                                        // cycle 0 with 5 loci gives R000G005.
                                        string temp = string.Format("R{0}G{1}", iExternal.ToString("D3"), m_Setting.FixGenomeSize.ToString("D3"));
                                        flag &= GAAnalysis(temp);
                                    }
                                    //从起始入选位点个数迭代到终止入选位点个数
                                    else if (m_Setting.NTLMethod == 2)
                                    {
                                        for (int iInner2 = m_Setting.SBatchGenomeSize; iInner2 <= m_Setting.EBatchGenomeSize; iInner2++)
                                        {
                                            if (!(iInner2 < m_LociSummary.Count))
                                            {
                                                string message2 = string.Format("Number of Target Loci should lower than the total number of loci of data！");
                                                // Batch mode returns as soon as a size reaches the
                                                // locus count. Earlier sizes in the batch have
                                                // already been analysed and written.
                                                Console.WriteLine(message2);
                                                return;
                                            }
                                            // FixGenomeSize is overwritten in batch mode. The
                                            // analysis methods read the current target size from
                                            // it, and after the loop it holds the batch end value.
                                            m_Setting.FixGenomeSize = iInner2;
                                            string temp = string.Format("R{0}G{1}", iExternal.ToString("D3"), iInner2.ToString("D3"));
                                            flag &= GAAnalysis(temp);
                                        }
                                    }
                                    break;
                                //执行算法为EA
                                case 2:
                                    if (m_Setting.NTLMethod == 1)
                                    {
                                        if (!(m_Setting.FixGenomeSize < m_LociSummary.Count))
                                        {
                                            string message2 = string.Format("Number of Target Loci should lower than the total number of loci of data！");
                                            Console.WriteLine(message2);
                                            return;
                                        }
                                        string temp = string.Format("R{0}G{1}", iExternal.ToString("D3"), m_Setting.FixGenomeSize.ToString("D3"));
                                        flag &= EAAnalysis(temp);
                                    }
                                    //从起始入选位点个数迭代到终止入选位点个数
                                    else if (m_Setting.NTLMethod == 2)
                                    {
                                        for (int iInner2 = m_Setting.SBatchGenomeSize; iInner2 <= m_Setting.EBatchGenomeSize; iInner2++)
                                        {
                                            if (!(iInner2 < m_LociSummary.Count))
                                            {
                                                string message2 = string.Format("Number of Target Loci should lower than the total number of loci of data！");
                                                Console.WriteLine(message2);
                                                return;
                                            }
                                            m_Setting.FixGenomeSize = iInner2;
                                            string temp = string.Format("R{0}G{1}", iExternal.ToString("D3"), iInner2.ToString("D3"));
                                            flag &= EAAnalysis(temp);
                                        }
                                    }
                                    break;
                            }
                            if (m_Setting.ResultFormat == 3 || m_Setting.ResultFormat == 4)
                            {

                                // Each cycle writes to a new, unused merged file name, so earlier
                                // merged files are kept.
                                while (System.IO.File.Exists(strFile))
                                {
                                    iTemp++;
                                    strMessage = string.Format("{0}_{1}_{2}_{3}_{4}_{5}.csv", m_OperationName, "Merge", FF(m_Setting.FitnessFunction), fileInfo.Name.Substring(0, fileInfo.Name.LastIndexOf(".")), strTime, iTemp);
                                    strFile = m_Setting.OutputPath + strMessage;
                                }
                                System.IO.StreamWriter writer = new System.IO.StreamWriter(strFile);
                                for (int i = 0; i < m_ResultList.Count; i++)
                                {
                                    writer.WriteLine(m_ResultList[i]);
                                }
                                writer.Close();
                            }
                        }
                        break;
                    //验证位点文件中指定的位点组合
                    case 0x2:
                        flag = this.LociCheck();
                        break;
                    //DataClean方式写入csv
                    case 0x3:
                        flag = this.DataClean();
                        break;
                }
                DateTime dtEnd = System.DateTime.Now;
                ts1 = dtEnd - dtBegin;
            }
            catch (Exception e)
            {
                string message1 = string.Format("Run error！{0}", e.Message);
                Console.WriteLine(message1);
                // Exceptions from any step are reported once here, and flag decides the final
                // message.
                flag = false;
            }
            string message;
            if (flag)
            {
                // Days are folded into hours so runs longer than a day show their full length. For
                // example, 1 day and 2 hours prints as 26h.
                message = string.Format("Run done! Time: {0}h{1}m{2}s{3}ms", ((ts1.Days * 24) + ts1.Hours).ToString(), ts1.Minutes.ToString(), ts1.Seconds.ToString(), ts1.Milliseconds.ToString());
            }
            else
            {
                message = string.Format("Run error!");
            }
            Console.WriteLine(message);
        }
        #endregion
        #endregion
    }

}
