using System;
using System.Configuration;
using System.Diagnostics;
using System.Text;
using System.IO;
using System.Web;
using Microsoft.Win32;
using System.Net.NetworkInformation;
using System.Xml.Serialization;


namespace Pelvevel.Messaging.RecallService
{
    /// <summary>
    /// Static helpers for path handling, base64url decoding, registry lookups and preview
    /// generation.
    /// </summary>
    public class Utils
    {
        public static readonly string ALWAYSRECALL_PLACEHOLDER = "__CVRECALL__";
        #region private variables
        private const string EVMGRC_PORT_SETTING = "EvmgrcPort";
        private const string EVMGRC_CLIENT_SETTING = "ClientName";
        private const string PROVIDER_HOME = "RecallProviders";
        private const string DMREXRESTORE_EXE = "DMRExRestore.exe";

        #region Log level
        public const int LOG_MAJOR = 1;
        public const int LOG_ERROR = LOG_MAJOR;
        public const int LOG_MINOR = 2;
        public const int LOG_WARNING = LOG_MINOR;
        public const int LOG_TRACE = 4;
        public const int LOG_DEBUG = LOG_TRACE;
        #endregion
        #endregion

        /// <summary>
        /// Decoding a modified base 64 url  
        /// Base64url encoding needs to be URL safe, the character substitution has to be compensated for
        /// "=" is used as the padding character, but cannot be present in the url padded out to 
        /// a proper length as a multiple of 4.
        /// The "=" sign has various uses in various languages, hence we are 
        /// providing options to specify the encoding method used. 
        /// </summary>
        /// <param name="encodedUrl"></param>
        /// <param name="encodingMethod">
        /// 0 - Pad the url with an extra character so it is always 
        /// a multiple of 4 before padding. Use 'A' for the substitute
        /// characters 
        /// </param>
        /// <returns>decoded url</returns>        
        public static string DecodeModifiedBase64Url(string encodedUrl, int encodingMethod=0)
        {
            // For the lotus notes URL case, we need to postprocess encodedUrl into one with 
            // the base 64 character set and without the 'padding' characters
            //
            // python only pads out if necessary, not always 
            //
            // These are not the 4-character blocks we are looking for.
            // "Quadruple":   Q     g    w  
            // "Double":      E     I    Q   U   Y     c   g  k   o   s   w
            // "Tri":         0   4     8                                     
            string encodedUrlReadyForConversion = encodedUrl.PadRight(
                    encodedUrl.Length + (4 - encodedUrl.Length % 4) % 4, '=');

            // Method 0 rewrites the first padding character after the data to 'A' in some cases,
            // as listed below.
            if (encodingMethod == 0)
            {
                StringBuilder sbEncodedUrl = new StringBuilder(encodedUrlReadyForConversion);
                // With three padding characters, the character at index Length-3 (the first '=')
                // becomes 'A'.
                if (encodedUrlReadyForConversion.EndsWith("==="))
                {
                    sbEncodedUrl[sbEncodedUrl.Length - 3] = 'A';
                    encodedUrlReadyForConversion = sbEncodedUrl.ToString();
                }
                else if (encodedUrlReadyForConversion.EndsWith("=="))
                {
                    // Checks the last data character; unless it is Q, g or w, the first of the two
                    // '=' becomes 'A'.
                    switch (sbEncodedUrl[encodedUrlReadyForConversion.Length - 3])
                    {
                        case 'Q':
                        case 'g':
                        case 'w':
                            break;
                            
                        default:
                            sbEncodedUrl[sbEncodedUrl.Length - 2] = 'A';
                            encodedUrlReadyForConversion = sbEncodedUrl.ToString();
                            break;
                    }
                    
                }
                else if (encodedUrlReadyForConversion.EndsWith("="))
                {
                     char lastDataChar = sbEncodedUrl[encodedUrlReadyForConversion.Length - 2];
                    switch (lastDataChar)
                    {
                    case 'E':
                    case 'I':
                    case 'Q':
                    case 'U':
                    case 'Y':
                    case 'c':
                    case 'g':
                    case 'k':
                    case 'o':
                    case 's':
                    case 'w':
                        break;
                        
                    default:
                        // 0, 4 and 8 are also kept, so 14 characters in all leave the padding
                        // untouched.
                        switch (lastDataChar)
                        {
                            case '0':
                            case '4':
                            case '8':
                           break;
                            
                            default:    
                            sbEncodedUrl[sbEncodedUrl.Length - 1] = 'A';
                            encodedUrlReadyForConversion = sbEncodedUrl.ToString();
                            break;
                        }
                        break;
                    }
                }
            }


            // Maps the URL-safe alphabet back to standard base64; Convert.FromBase64String throws
            // FormatException on invalid input.
            string url = encodedUrlReadyForConversion.Replace('-', '+').Replace('_', '/');
            Decoder dec = new UTF8Encoding().GetDecoder();

            byte[] toDecodeByte = Convert.FromBase64String(url);

            // A fresh decoder on the full buffer needs no flush; invalid UTF-8 becomes replacement
            // characters.
            char[] charArray = new char[dec.GetCharCount(toDecodeByte, 0, toDecodeByte.Length)];

            dec.GetChars(toDecodeByte, 0, toDecodeByte.Length, charArray, 0);

            return new String(charArray);
        }

        /// <summary>
        /// Returns the last path segment without any "|member" suffix, e.g. "a\b\c.txt|7" gives
        /// "c.txt"; null gives "".
        /// </summary>
        public static string GetFileNameFromPath(string filePath)
        {//filePath = file_or_folder_path LS ATTRIB;ext1,ext2,..
            string fileName = "";

            if (filePath != null)
            {
                int nLastIndex = -1;
                int nBackSlashIndex = filePath.LastIndexOf('\\');
                int nForwardSlashIndex = filePath.LastIndexOf('/');

                if (nBackSlashIndex == -1)
                {
                    nLastIndex = nForwardSlashIndex;
                }
                else if (nForwardSlashIndex == -1)
                {
                    nLastIndex = nBackSlashIndex;
                }
                else
                {
                    // Uses whichever separator comes last, so mixed "/" and "\" paths work.
                    nLastIndex = (nBackSlashIndex > nForwardSlashIndex) ? nBackSlashIndex : nForwardSlashIndex;
                }
                fileName = filePath.Substring(nLastIndex + 1);
                int nMemberIdSeperatorIndex = filePath.LastIndexOf('|');
                if (nMemberIdSeperatorIndex != -1)
                {
                    // The '|' index is relative to the whole path, so the length subtracts
                    // nLastIndex+1; a '|' before the last separator makes this throw.
                    fileName = fileName.Substring(0, nMemberIdSeperatorIndex - nLastIndex - 1);
                }
            }
            return fileName;
        }

        /// <summary>
        /// Get Evmgr Port from web.config.
        /// </summary>
        /// <returns>Evmgr port number</returns>
        public static int GetEvmgrCPortNumber()
        {
            // 0 means not configured and falls back to 8402.
            int evmgrCPort = GetEvmgrCPortNumberFromWebConfig();
            if(evmgrCPort != 0)
            {
                return evmgrCPort;
            }

            return 8402;
        }

        /// <summary>
        /// Get whether we should download the email or just recall the email.
        /// </summary>
        /// <returns>the boolean value as result</returns>
        public static bool GetEmailDownloadOption()
        {
            return true;
        }

        /// <summary>
        /// Get Evmgr client name from the settings, else the machine name.
        /// </summary>
        /// <returns>Client name</returns>
        public static string GetEvmgrCClientName()
        {
            string clientName = ConfigurationManager.AppSettings[EVMGRC_CLIENT_SETTING];
            if (clientName == null || clientName == "")
            {
                clientName = Environment.MachineName;
            }
            return clientName;
        }

        /// <summary>
        /// Get the instance name. There is no EnvVar.Log file, so the default instance is assumed.
        /// </summary>
        public static string GetInstanceName()
        {
            string ret = "Instance001";

            try
            {
                return ret;
            }
            catch (System.Exception)
            {
                return ret;
            }
        }

        /// <summary>
        /// Get base home directory from registry.
        /// </summary>
        /// <returns></returns>
        public static string GetBaseHome()
        {
            string sInstanceName = GetInstanceName();
            // Throws NullReferenceException when the registry key is missing, and the cast fails
            // if the value is not a string.
            using Microsoft.Win32.RegistryKey baseKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(
                    @"SOFTWARE\PelveVel Systems\Galaxy\" + sInstanceName + @"\Base");
            return (string)baseKey.GetValue("dBASEHOME");
        }

        public static string GetProviderHome()
        {
            String homeDir = string.Empty;
            // With an empty base this is the relative "RecallProviders", resolved against the
            // current working directory.
            return Path.Combine(homeDir, PROVIDER_HOME);
        }

        public static string GetDMRExRestorePath()
        {
            return Path.Combine(GetBaseHome(), DMREXRESTORE_EXE);
        }

        private static int GetEvmgrCPortNumberFromWebConfig()
        {
            int port;
            return int.TryParse(ConfigurationManager.AppSettings[EVMGRC_PORT_SETTING], out port) ? port : 0;
        }

        /// <summary>
        /// The downloadPath may contain two path: the recallPath and the restoredItemPath and they are 
        /// seperated by *. We need to process this and get the two different paths.
        /// </summary>
        /// <param name="downloadPath"></param>
        /// <param name="recallPath"></param>
        /// <param name="restoredItemPath"></param>
        /// <returns>Whether the original downloadPath contains a restoredItemPath.</returns>
        public static bool SplitRecallPathAndRestoredItemPath(string downloadPath, out string recallPath, out string restoredItemPath)
        {
            // Outputs are set to "" first so every return leaves both assigned.
            recallPath = "";
            restoredItemPath = "";
            if (String.IsNullOrEmpty(downloadPath))
            {
                return false;
            }
            // Splits on the first '*', e.g. "a*b*c" gives "a" and "b*c".
            int singleStarIndex = downloadPath.IndexOf('*');
            if (singleStarIndex == -1)
            {
                recallPath = downloadPath;
                return false;
            }
            recallPath = downloadPath.Substring(0, singleStarIndex);
            restoredItemPath = downloadPath.Substring(singleStarIndex+1);
            return true;
        }

        /// for any given filetype and content, convert it to .html format to browser 
        /// 
        /// <returns>the path of the generated file</returns>
        public static string GeneratePreviewFile(string filePath, ref bool newCreated)
        {
            string previewFilePath = "";
            newCreated = true;
            //check if the file already exists 
            //return the file path if it does
            previewFilePath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(filePath), System.IO.Path.GetFileNameWithoutExtension(filePath) + ".html");

            if (String.Equals(System.IO.Path.GetExtension(filePath), ".htm", StringComparison.CurrentCultureIgnoreCase)
                || String.Equals(System.IO.Path.GetExtension(filePath), ".html", StringComparison.CurrentCultureIgnoreCase))
            {
                // HTML sources get a second ".html", e.g. "page.html" becomes "page.html.html", so
                // the preview never overwrites its source.
                previewFilePath += ".html";
            }


            if (System.IO.File.Exists(previewFilePath))
            {
                newCreated = false;
                return previewFilePath;
            }
            string parserAppJarPath = System.IO.Path.Combine(GetBaseHome(), "..\\CVCIEngine\\parserapp\\pelvevel-parser-app-0.1.jar");

            //perform conversion
            ProcessStartInfo psinfo = new ProcessStartInfo();
            // Path.Combine throws if JAVA_HOME is unset, since GetEnvironmentVariable returns
            // null.
            psinfo.FileName = System.IO.Path.Combine(Environment.GetEnvironmentVariable("JAVA_HOME"), "bin", "java.exe");
            psinfo.WorkingDirectory = GetBaseHome();
            psinfo.CreateNoWindow = true;
            psinfo.ArgumentList.Add("-cp");
            psinfo.ArgumentList.Add(parserAppJarPath);
            psinfo.ArgumentList.Add("com.pelvevel.solr.CVParserCLI");
            psinfo.ArgumentList.Add(filePath);
            psinfo.ArgumentList.Add(previewFilePath);
            using Process previewProcess = Process.Start(psinfo);
            // Blocks with no timeout until the parser process exits.
            previewProcess.WaitForExit();
            // The exit code and the output file are both required; either failing gives "" instead
            // of a path.
            if (previewProcess.ExitCode == 0)
            {
                // verify if the file is generated
                if (System.IO.File.Exists(previewFilePath))
                {
                    return previewFilePath;
                }
                else
                {
                    return "";
                }
            }
            else 
            {
                return "";
            }

        }
    }
}
