/*
 * Checks and records software licences for a Windows Forms app by pairing a small encrypted file
 * under the user's roaming AppData folder with POST calls to a licence web API. The register
 * methods ask the server first and, only when it answers exactly "true", write the machine
 * address, sale code and product code as three newline-separated lines, encrypted by a Security
 * object built from Globals.GoodCode. The validity checks read that same file back, decrypt it
 * with the same key and send its three fields to the server. When the file is missing or the
 * server says no, the full and bonus checks fall back to the Info or InfoBonus key objects, and
 * the trial check falls back to InfoTrial. The create and sale methods only call the server and do
 * not touch the file.
 */
using System;
using System.Windows.Forms;
using BridaRex.Properties;
using System.IO;
using System.Collections.Generic;
using SecLicConst;
using SecurityLic;
using static Functions.Functions;

namespace BridaRex
{
    public class PublicSys 
    {
        /// <summary>
        /// The licence check runs only when pass equals Globals.CodeName; any other value returns
        /// false without reading the file or calling the server.
        /// </summary>
        public bool Authenticate(string pass, string softname, string softID, string companyname)
        {
            if (pass == Globals.CodeName)
            {
                return IsValid(softID, softname, companyname);
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// The stored online licence is tried first, so a registered machine whose server replies
        /// "true" never reaches Info; otherwise success depends on Info.GetLicKey returning a
        /// non-empty string, and null and "" both count as failure.
        /// </summary>
        public static bool IsValid(string SoftwareID, string SoftwareName, string CompanyName)
        {
            if (!IsOnlineLicenseValid(CompanyName, SoftwareName))
            {
                Info instInfo = new Info(SoftwareID, SoftwareName, CompanyName);
                string instKey = instInfo.GetLicKey();
                if (string.IsNullOrEmpty(instKey)) return false;
                else return true;
            }
            else return true;
        }
        
        /// <summary>
        /// For CompanyName "Co" and SoftwareName "App" this builds &lt;AppData&gt;\Co\App\App.dat,
        /// the same path that RegisterSoftware and RegisterBonus write, so the path-building code
        /// in these methods must stay in step.
        /// </summary>
        public static bool IsOnlineLicenseValid(string CompanyName, string SoftwareName)
        {
            string AppDataFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            string filepath = AppDataFolder + '\\' + CompanyName + '\\' + SoftwareName + '\\' + SoftwareName + ".dat";
            // With no registration file there is no online licence, and false is returned before
            // any network call.
            if (!File.Exists(filepath)) return false;            
            string EncryptedInLocalFile = File.ReadAllText(filepath);
            // The key must be the same one RegisterSoftware and RegisterBonus pass to EncryptData,
            // or the decrypted text will not be the expected three lines.
            Security se = new Security(Globals.GoodCode);
            string DecryptedLocalFile = se.DecryptData(EncryptedInLocalFile);
            // Splitting on '\n' matches the separator used when writing, giving index 0 the
            // hardware address, 1 the sale code and 2 the product code.
            string[] DecryptedLines = DecryptedLocalFile.Split('\n');
            string myhwaddr = DecryptedLines[0];
            string mysalecode = DecryptedLines[1];
            string myprodcode = DecryptedLines[2];
            string result = HttpWebResponseToString(
                    GetWebPageData(
                        Globals.ApiUrl + "islicensevalid", 
                        Method.POST,
                        new Dictionary<string, string>()
                        {
                            {"macaddr", myhwaddr},
                            {"salecode", mysalecode},
                            {"prodcode", myprodcode}
                        },
                        null
                    )
                );
            // This is an exact, case-sensitive match, so any other reply, such as "True" or "true"
            // with trailing whitespace, counts as not valid.
            if (result == "true") return true;
            else return false;
        }

        /// <summary>
        /// This uses the same Globals.CodeName gate as Authenticate but goes to the bonus check.
        /// </summary>
        public bool AuthenticateBonus(string pass, string softname, string softID, string companyname)
        {
            if (pass == Globals.CodeName)
            {
                return IsValidBonus(softID, softname, companyname);
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// The online step and the shared .dat file are the same as in IsValid; only the fallback
        /// differs, using InfoBonus.
        /// </summary>
        public static bool IsValidBonus(string SoftwareID, string SoftwareName, string CompanyName)
        {
            if (!IsOnlineLicenseValid(CompanyName, SoftwareName))
            {
                InfoBonus instInfo = new InfoBonus(SoftwareID, SoftwareName, CompanyName);
                string instKey = instInfo.GetLicKey();
                if (string.IsNullOrEmpty(instKey)) return false;
                else return true;
            }
            else return true;
        }
        /// <summary>
        /// This hands off directly to the trial check, and no Globals.CodeName comparison happens
        /// on this path.
        /// </summary>
        public bool AuthenticateTrial(string pass, string softname, string softid, string companyname)
        {            
            return IsOnlineTrialValid(companyname, softname, pass, softid); //true else  false
        }

        public static bool IsOnlineTrialValid(string CompanyName, string SoftwareName, string pass, string softid)
        {
            string AppDataFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            string filepath = AppDataFolder + '\\' + CompanyName + '\\' + SoftwareName + '\\' + SoftwareName + ".dat";
            // A machine with no registration file is treated as a new trial user and sent straight
            // to InfoTrial, with no server call.
            if (!File.Exists(filepath)) //"new"
            {
                return ShowInfoTrial(softid, SoftwareName, CompanyName);
            }
            string EncryptedInLocalFile = File.ReadAllText(filepath);
            Security se = new Security(Globals.GoodCode);
            string DecryptedLocalFile = se.DecryptData(EncryptedInLocalFile);
            string[] DecryptedLines = DecryptedLocalFile.Split('\n');
            string myhwaddr = DecryptedLines[0];
            string mysalecode = DecryptedLines[1];
            string myprodcode = DecryptedLines[2];
            // The same three fields as the licence check go to the "istrialvalid" endpoint, but
            // the reply is tested by substring instead of by exact match.
            string result = HttpWebResponseToString(
                    GetWebPageData(
                        Globals.ApiUrl + "istrialvalid", 
                        Method.POST,
                        new Dictionary<string, string>()
                        {
                            {"macaddr", myhwaddr},
                            {"salecode", mysalecode},
                            {"prodcode", myprodcode}
                        },
                        null
                    )
                );
            // The tests run in the order new, valid, expired, so a reply containing several of
            // these words takes the first branch that matches, and a reply containing none returns
            // false.
            if (result.Contains("new"))
            {
                return ShowInfoTrial(softid, SoftwareName, CompanyName);
            }
            else if (result.Contains("valid"))
            {
                return true;
            }
            else if (result.Contains("expired"))
            {
                // TrialExpired is shown through ShowDialog, and false is returned only after that
                // call returns.
                TrialExpired instLic = new TrialExpired();
                instLic.ShowDialog();

                return false;
            }
            else return false;
        }

        /// <summary>
        /// Both "new" paths share this helper; success means InfoTrial.GetLicKey produced a
        /// non-empty key.
        /// </summary>
        private static bool ShowInfoTrial(string softid, string SoftwareName, string CompanyName)
        {
            InfoTrial instInfo = new InfoTrial(softid, SoftwareName, CompanyName);
            string instKey = instInfo.GetLicKey();
            if (string.IsNullOrEmpty(instKey)) return false;
            else return true;
        }

        /// <summary>
        /// This reads only the local file and makes no server call, returning the second decrypted
        /// line (the sale code), or "" when the file does not exist.
        /// </summary>
        public static string GetPurchaseCodeFromLocal(string CompanyName, string SoftwareName)
        {
            string AppDataFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            string filepath = AppDataFolder + '\\' + CompanyName + '\\' + SoftwareName + '\\' + SoftwareName + ".dat";
            if (!File.Exists(filepath)) return "";
            string EncryptedInLocalFile = File.ReadAllText(filepath);
            Security se = new Security(Globals.GoodCode);
            string DecryptedLocalFile = se.DecryptData(EncryptedInLocalFile);
            string[] DecryptedLines = DecryptedLocalFile.Split('\n');
            string myhwaddr = DecryptedLines[0];
            string mysalecode = DecryptedLines[1];
            string myprodcode = DecryptedLines[2];
            return mysalecode;
        }

        /// <summary>
        /// The server is asked first and the file is written only after an exact "true", so a
        /// refused registration leaves any existing .dat file unchanged.
        /// </summary>
        public static bool RegisterSoftware(string macAddr, string salecode, string prodcode, string custname, string custemail, string CompanyName, string SoftwareName)
        {   
            string result = HttpWebResponseToString(
                    GetWebPageData(
                        Globals.ApiUrl + "registersoftwarenew", 
                        Method.POST,
                        new Dictionary<string, string>()
                        {
                            {"macaddr", macAddr},
                            {"salecode", salecode},
                            {"prodcode", prodcode},
                            {"custname", custname},
                            {"custemail", custemail}
                        },
                        null
                    )
                );
            if (result == "true")
            {
                string AppDataFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                string filepath = AppDataFolder + '\\' + CompanyName + '\\' + SoftwareName + '\\' + SoftwareName + ".dat";

                Security seObj = new Security(Globals.GoodCode);
                // The fields are joined in the order the readers index them: address, sale code,
                // then product code.
                string text = macAddr + '\n' + salecode + '\n' + prodcode;
                text = seObj.EncryptData(text);

                string directorypath = Path.GetDirectoryName(filepath);
                // Missing folders such as Co\App are created before writing, and WriteAllText
                // replaces any earlier file.
                if (!Directory.Exists(directorypath)) Directory.CreateDirectory(directorypath);
                File.WriteAllText(filepath, text);
                return true;
            }
            else return false;            
        }

        /// <summary>
        /// This matches RegisterSoftware except that it posts to "registerbonus"; it writes the
        /// same .dat path, so a bonus registration replaces a full-licence record and the reverse
        /// also holds.
        /// </summary>
        public static bool RegisterBonus(string macAddr, string salecode, string prodcode, string custname, string custemail, string CompanyName, string SoftwareName)
        {   
            string result = HttpWebResponseToString(
                    GetWebPageData(
                        Globals.ApiUrl + "registerbonus", 
                        Method.POST,
                        new Dictionary<string, string>()
                        {
                            {"macaddr", macAddr},
                            {"salecode", salecode},
                            {"prodcode", prodcode},
                            {"custname", custname},
                            {"custemail", custemail}
                        },
                        null
                    )
                );
            if (result == "true")
            {
                string AppDataFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                string filepath = AppDataFolder + '\\' + CompanyName + '\\' + SoftwareName + '\\' + SoftwareName + ".dat";

                Security seObj = new Security(Globals.GoodCode);
                string text = macAddr + '\n' + salecode + '\n' + prodcode;
                text = seObj.EncryptData(text);

                string directorypath = Path.GetDirectoryName(filepath);
                if (!Directory.Exists(directorypath)) Directory.CreateDirectory(directorypath);
                File.WriteAllText(filepath, text);
                return true;
            }
            else return false;            
        }

        /// <summary>
        /// This asks the server to create a bonus code for the customer, returns true only on an
        /// exact "true" reply, and stores nothing locally.
        /// </summary>
        public static bool CreateBonusCode(string custname, string custemail, string prodcode)
        {
            string result = HttpWebResponseToString(
                    GetWebPageData(
                        Globals.ApiUrl + "createbonuscode", 
                        Method.POST,
                        new Dictionary<string, string>()
                        {
                            {"custname", custname},
                            {"custemail", custemail},
                            {"prodcode", prodcode}
                        },
                        null
                    )
                );
            if (result == "true")
            {
                return true;
            }
            else return false;
        }
        
        /// <summary>
        /// This works like CreateBonusCode with an extra macaddr field, posted to
        /// "createtrialcode".
        /// </summary>
        public static bool CreateTrialCode(string custname, string custemail, string prodcode, string macaddr)
        {
           string result = HttpWebResponseToString(
                    GetWebPageData(
                        Globals.ApiUrl + "createtrialcode", 
                        Method.POST,
                        new Dictionary<string, string>()
                        {
                            {"custname", custname},
                            {"custemail", custemail},
                            {"prodcode", prodcode},
                            {"macaddr", macaddr}
                        },
                        null
                    )
                );
            if (result == "true")
            {
                return true;
            }
            else return false;
        }

        /// <summary>
        /// The sale code is the only field posted, and only an exact "true" reply counts as open.
        /// </summary>
        public static bool IsSaleOpen(string salecode)
        {
            string result = HttpWebResponseToString(
                    GetWebPageData(
                        Globals.ApiUrl + "issaleopen", 
                        Method.POST,
                        new Dictionary<string, string>()
                        {
                            {"salecode", salecode}
                        },
                        null
                    )
                );
            if (result == "true") return true;
            else return false;
        }
    }
}
