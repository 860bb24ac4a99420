/*
 * Builds a machine fingerprint from hardware identifiers, derives an MD5-based check code from it
 * and the hashed key, and stores or verifies that code in a DES-encrypted text file. The default
 * constructor gathers CPU, disk, MAC, computer name and date, then picks the fingerprint source:
 * the three hardware values, else the Linux DMI product UUID, else the third line of the file,
 * else a random string. registSoftware writes the encrypted code, date and, in the fallback case
 * only, the fingerprint as separate lines. checkCode later decrypts the first line and compares it
 * with the recomputed check code. Encrypt and Decrypt depend on key already being replaced by its
 * hex hash, so they run only after a constructor.
 */
using System;
using System.IO;
using System.Text;
using System.Management;
using System.Security.Cryptography;


namespace LociScan_C
{
    class License
    {
        private string key = "LICENSE_KEY_PLACEHOLDER";
        private string file = "License.dll";
        /// <summary>
        /// Used here only as the length of the random string that seeds the fallback fingerprint.
        /// </summary>
        private const int c_ValidityPeriod = 30;
        /// <summary>
        /// Shared by every instance; NextRandom draws four bytes from it per call.
        /// </summary>
        private static readonly RandomNumberGenerator s_Rng = new RNGCryptoServiceProvider();

        /// <summary>
        /// The "-unknown" sentinel values below are set only by the catch blocks, and the
        /// constructor compares against them to decide whether hardware identification failed.
        /// </summary>
        public string cpuId = "";
        private string diskId = "";
        private string macAddress = "";
        private string computerName = "";
        private string m_Guid = "";
        private string dateTime = "";
        private string m_CheckCode = "";
        /// <summary>
        /// Returns 0 for Windows (windir set, containing a backslash, and an existing directory), 1
        /// when /proc/sys/kernel/ostype starts with "Linux", 2 when the macOS SystemVersion.plist
        /// exists, and -1 otherwise.
        /// </summary>
        public int GetEnvironment()
        {
            int ret = 0;
            string strSystemRootFolder = System.Environment.GetEnvironmentVariable("windir");
            if (!string.IsNullOrEmpty(strSystemRootFolder)
              && strSystemRootFolder.Contains("\\")
              && System.IO.Directory.Exists(strSystemRootFolder)
                )
            {
                ret = 0;
            }
            else
            {
                if (File.Exists("/proc/sys/kernel/ostype"))
                {
                    string strOSType = File.ReadAllText("/proc/sys/kernel/ostype");
                    if (strOSType.StartsWith("Linux", StringComparison.OrdinalIgnoreCase))
                    {
                        ret = 1;
                    }
                    else
                    {
                        ret = -1;
                    }
                }
                else // /proc/sys/kernel/ostype doesn't exist. Must not be Linux.
                if (File.Exists("/System/Library/CoreServices/SystemVersion.plist"))
                {
                    ret = 2;
                }
                else // We don't know what this OS is.
                {
                    ret = -1;
                }
            }
            return ret;
        }

        private static int NextRandom(int minValue, int maxValue)
        {
            byte[] buffer = new byte[4];
            s_Rng.GetBytes(buffer);
            // maxValue is exclusive: NextRandom(65, 91) takes the value mod 26 and adds 65, giving
            // 'A' through 'Z'; equal bounds make the modulus zero and throw DivideByZeroException.
            return minValue + (int)(BitConverter.ToUInt32(buffer, 0) % (uint)(maxValue - minValue));
        }

        private int createNum()
        {
            int result = NextRandom(0, 10);
            return result;
        }

        private string createBigAbc()
        {
            int result = NextRandom(65, 91);
            string abc = Convert.ToChar(result).ToString();
            return abc;
        }

        private string createSmallAbc()
        {
            int result = NextRandom(97, 123);
            string abc = Convert.ToChar(result).ToString();
            return abc;
        }
        
        public string CreateRandomString(int length)
        {
            StringBuilder sb = new StringBuilder();
            for (int i=0;i<length ;i++ )
            {
                // Each position independently becomes a digit, a lowercase or an uppercase letter;
                // a length of 0 returns an empty string.
                switch(NextRandom(0, 3))
                {
                    case 0:
                        sb.Append(createNum());
                        break;
                    case 1:
                        sb.Append(createSmallAbc());
                        break;
                    case 2:
                        sb.Append(createBigAbc());
                        break;
                }
            }
            return sb.ToString();
        }




        /// <summary>
        /// Order matters: the hardware fields must be filled before the sentinel test, and key must
        /// be hashed before Decrypt reads the file in the fallback.
        /// </summary>
        public License()
        {
            getCpuId();
            getDiskId();
            getMacAddress();
            getComputerName();
            getNowDate();
            MD5 md = new MD5CryptoServiceProvider();
            byte[] newKey = md.ComputeHash(UTF8Encoding.Default.GetBytes(key));
            // Sixteen hash bytes become 47 characters of hex pairs joined by dashes, e.g.
            // "3F-A0-…".
            key = BitConverter.ToString(newKey);
            // The fallback runs only when all three lookups hit their catch blocks; if any one
            // succeeded, the hash of the three values is used instead.
            if (cpuId == "cpuid-unknown" && diskId == "diskid-unknown" && macAddress == "macaddress-unknown")
            {

                try
                {
                    // A missing or unreadable product_uuid throws and moves on to the file or
                    // random fallback.
                    StreamReader sr = new StreamReader("/sys/class/dmi/id/product_uuid");
                    m_Guid = BitConverter.ToString(md.ComputeHash(UTF8Encoding.Default.GetBytes(sr.ReadToEnd().Trim())));
                    sr.Close();
                }
                catch
                {
                    if(File.Exists(file??""))
                           {
                        StreamReader sr = new StreamReader(file, Encoding.Default);
                        // The first two lines hold the check code and date, as laid out by
                        // registSoftware and WriteRandomCode; the fingerprint is on line three.
                        sr.ReadLine();
                        sr.ReadLine();
                        m_Guid = Decrypt(sr.ReadLine());
                        sr.Close();
                    }
                    else
                    {
                        // A fresh random fingerprint, so a later instance reproduces it only if it
                        // was saved to line three of the file.
                        m_Guid = BitConverter.ToString(md.ComputeHash(UTF8Encoding.Default.GetBytes(CreateRandomString(c_ValidityPeriod))));
                    }
                }
            }
            else
            {
                m_Guid = BitConverter.ToString(md.ComputeHash(UTF8Encoding.Default.GetBytes(cpuId + diskId + macAddress + "SNP/InDel Loci Scan_V1.0")));
            }
            
            // Check code = MD5 hex of (MD5 hex of the hashed key + fingerprint); the second
            // constructor uses the same formula, so License(sameKey, Guid) reproduces CheckStatus.
            m_CheckCode = BitConverter.ToString(md.ComputeHash(UTF8Encoding.Default.GetBytes(key)));
            m_CheckCode+= m_Guid;
            m_CheckCode = BitConverter.ToString(md.ComputeHash(UTF8Encoding.Default.GetBytes(m_CheckCode)));
        }

        /// <summary>
        /// Computes only the check code for a supplied key and fingerprint; no hardware is queried
        /// and m_Guid stays empty.
        /// </summary>
        public License(string mKey, string mGuid)
        {
            MD5 md = new MD5CryptoServiceProvider();
            byte[] newKey = md.ComputeHash(UTF8Encoding.Default.GetBytes(mKey));
            key = BitConverter.ToString(newKey);
            m_CheckCode = BitConverter.ToString(md.ComputeHash(UTF8Encoding.Default.GetBytes(key)));
            m_CheckCode += mGuid;
            m_CheckCode = BitConverter.ToString(md.ComputeHash(UTF8Encoding.Default.GetBytes(m_CheckCode)));
        }

        public string Guid
        {
            get { return m_Guid; }
        }

        public string CheckStatus
        {
            get { return m_CheckCode; }
        }

        /// <summary>
        /// Only the first line is read; true only if its decryption equals m_CheckCode, while a
        /// missing file, an empty first line or any exception yields false.
        /// </summary>
        public bool checkCode()
        {
            try
            {
                if (File.Exists(file??""))
                {
                    StreamReader sr = new StreamReader(file, Encoding.Default);
                    string code;
                    if ((code=sr.ReadLine()) != "")
                    {
                        string decryptCode = Decrypt(code);
                        if (decryptCode.Equals(m_CheckCode))
                        {
                            sr.Close();
                            return true;
                        }
                    }
                    sr.Close();
                }                
                return false;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Writes the same three-line layout, with encrypted "null" in the first two lines, so the
        /// constructor's file fallback can read the code from line three.
        /// </summary>
        public void WriteRandomCode(string code)
        {
            StreamWriter sw = new StreamWriter(file);
            sw.WriteLine(Encrypt("null"));//checkCode
            sw.WriteLine(Encrypt("null"));//date
            sw.WriteLine(Encrypt(code));//Random Number
            sw.Flush();
            sw.Close();
        }
        /// <summary>
        /// The file is rewritten before any validation; the result is 1 only when code and check
        /// are both non-blank and code equals m_CheckCode, and check is tested only for blankness.
        /// </summary>
        public int registSoftware(string code, string check)
        {
            StreamWriter sw = new StreamWriter(file);
            string cod = Encrypt(code);
            sw.WriteLine(cod);
            sw.WriteLine(Encrypt(dateTime));
            // Line three is needed only in the fallback case, since otherwise the fingerprint is
            // recomputed from hardware on each run.
            if (cpuId == "cpuid-unknown" && diskId == "diskid-unknown" && macAddress == "macaddress-unknown")
            {
                sw.WriteLine(Encrypt(m_Guid));
            }
            sw.Flush();
            sw.Close();
            if (code.Trim().Length == 0 || check.Trim().Length == 0)
            {
                return 0;
            }
            
            else
            {
                try
                {
                    if (m_CheckCode.Equals(code))
                    {
                        return 1;
                    }
                        return 0;
                }
                catch
                {
                    return 0;
                }

            }
        }

        /// <summary>
        /// DES with the same eight bytes as key and IV, output as Base64; any exception returns the
        /// input unchanged.
        /// </summary>
        private string Encrypt(string str)
        {
            try
            {
                DESCryptoServiceProvider des = new DESCryptoServiceProvider();
                // With key as hex "A1-B2-…", Substring(0, 4) is "A1-B", and UTF-16 turns those
                // four characters into the eight bytes DES requires.
                byte[] key = ASCIIEncoding.Unicode.GetBytes(this.key.Substring(0, 4));
                byte[] encryptStr = ASCIIEncoding.Unicode.GetBytes(str);
                MemoryStream ms = new MemoryStream();
                CryptoStream crypto = new CryptoStream(ms, des.CreateEncryptor(key, key), CryptoStreamMode.Write);
                crypto.Write(encryptStr, 0, encryptStr.Length);
                crypto.FlushFinalBlock();
                return Convert.ToBase64String(ms.ToArray());
            }
            catch
            {
                return str;
            }
        }

        /// <summary>
        /// Inverse of Encrypt: Base64-decodes, DES-decrypts with the same key and IV, and reads
        /// UTF-16; invalid Base64 or padding returns the input unchanged.
        /// </summary>
        private string Decrypt(string str)
        {
            try
            {
                DESCryptoServiceProvider des = new DESCryptoServiceProvider();
                byte[] key = ASCIIEncoding.Unicode.GetBytes(this.key.Substring(0, 4));
                byte[] decryptStr = Convert.FromBase64String(str);
                MemoryStream ms = new MemoryStream();
                CryptoStream crypto = new CryptoStream(ms, des.CreateDecryptor(key, key), CryptoStreamMode.Write);
                crypto.Write(decryptStr, 0, decryptStr.Length);
                crypto.FlushFinalBlock();
                return System.Text.Encoding.Unicode.GetString(ms.ToArray());

            }
            catch
            {
                return str;
            }
        }
        /// <summary>
        /// The command is wrapped in double quotes for bash -c, so it cannot itself contain
        /// unescaped double quotes; the raw output is returned, trailing newline included.
        /// </summary>
        private string CommandforUUID(string command)
        {
            string output = "";//输出字符串
            System.Diagnostics.ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo("/bin/bash", "-c \"" + command + "\"");
            startInfo.RedirectStandardOutput = true;//重定向输出
            startInfo.UseShellExecute = false;
            System.Diagnostics.Process p = new System.Diagnostics.Process();
            p.StartInfo = startInfo;
            p.Start();
            // Reading all output before WaitForExit keeps the child from blocking on a full pipe.
            output = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            return output;
        }
        /// <summary>
        /// On an unrecognised OS (-1) no branch runs and cpuId stays empty rather than taking the
        /// sentinel.
        /// </summary>
        private void getCpuId()
        {
            try
            {
                ManagementClass mc;
                ManagementObjectCollection moc;
                if (GetEnvironment() == 0)
                {

                    mc = new ManagementClass("Win32_Processor");
                    moc = mc.GetInstances();
                    foreach (ManagementObject mo in moc)
                    {
                        // Only the first processor instance is used.
                        cpuId = mo.Properties["ProcessorId"].Value.ToString();
                        break;
                    }
                    moc = null;
                    mc = null;
                }
                else if (GetEnvironment() == 1)
                {
                    //Technology for linux
                    string command = "sudo dmidecode -s system-uuid";
                    cpuId = CommandforUUID(command);
                }
                else if (GetEnvironment() == 2)
                {
                    //technology for macos
                    string command = "system_profiler SPHardwareDataType | grep UUID";
                    cpuId = CommandforUUID(command);
                }


            }
            catch
            {
                cpuId = "cpuid-unknown";
            }
            finally
            {

            }
        }

        /// <summary>
        /// Unlike getCpuId, this queries WMI with no OS check and keeps the Model of the first
        /// drive.
        /// </summary>
        private void getDiskId()
        {
            try
            {
                ManagementClass mc;
                ManagementObjectCollection moc;
                mc = new ManagementClass("Win32_DiskDrive");
                moc = mc.GetInstances();
                foreach (ManagementObject mo in moc)
                {
                    diskId = (string)mo.Properties["Model"].Value;
                    break;
                }
                moc = null;
                mc = null;

            }
            catch
            {
                diskId = "diskid-unknown";
            }
            finally
            {

            }
        }

        /// <summary>
        /// Keeps the MAC of the first adapter with IPEnabled set; if none qualifies, macAddress
        /// stays empty instead of becoming the sentinel.
        /// </summary>
        private void getMacAddress()
        {
            try
            {
                ManagementClass mc;
                ManagementObjectCollection moc;
                {
                    mc = new ManagementClass("Win32_NetworkAdapterConfiguration");
                    moc = mc.GetInstances();
                    foreach (ManagementObject mo in moc)
                    {
                        if ((bool)mo["IPEnabled"] == true)
                        {
                            macAddress = mo["MacAddress"].ToString();
                            break;
                        }
                    }
                    moc = null;
                    mc = null;
                }

            }
            catch
            {
                macAddress = "macaddress-unknown";
            }
            finally
            {

            }
        }
        private void getComputerName()
        {
            try
            {
                computerName = System.Environment.MachineName;
            }
            catch
            {
                computerName = "computername-unknown";
            }
            finally
            {

            }
        }
        /// <summary>
        /// The short date format follows the current culture, so the stored date text varies by
        /// machine settings.
        /// </summary>
        private void getNowDate()
        {
            try
            {
                dateTime = System.DateTime.Now.ToShortDateString();
            }
            catch
            {
                dateTime = "1900/1/1";
            }
            finally
            {

            }
        }
    }
}
