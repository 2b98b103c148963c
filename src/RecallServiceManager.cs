/*
 * Maps a service URI to an IRecallService. GetService reads the application type from the URI's
 * "at" query value and looks it up in a shared cache. On a miss it scans the provider directory
 * for DLL types marked with RecallServiceProviderAttribute. A type with no match gets a new
 * MockRecallServiceProvider.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Reflection;
using System.Web;

namespace Pelvevel.Messaging.RecallService
{
    public static class RecallServiceManager
    {
        /// <summary>
        /// Used when the URI has no "at" value.
        /// </summary>
        private const int GENERIC_FILE_APP_TYPE = 56;

        /// <summary>
        /// Static and shared by all callers, so GetService reads and fills it only under its lock.
        /// </summary>
        private static Dictionary<int, IRecallService> _recallServiceDictionary = new Dictionary<int, IRecallService>();

        /// <summary>
        /// Add support for complex serviceParameters
        /// </summary>
        /// <param name="serviceParameters">a URI whose "at" query value gives the application type</param>
        /// <returns>IRecallService</returns>
        public static IRecallService GetService(string serviceParameters)
        {
            if (serviceParameters == null || serviceParameters == string.Empty)
            {
                throw new ArgumentException("serviceParameters is empty.", "serviceParameters");
            }

            int appType = GetAppTypeFromServiceParameters(serviceParameters);

            IRecallService target;
            lock (_recallServiceDictionary)
            {
                // A miss rescans every DLL, so each request for an unregistered type repeats the
                // scan. The lock stops concurrent scans from writing the dictionary at the same
                // time.
                if (!_recallServiceDictionary.TryGetValue(appType, out target))
                {
                    LoadProviders();
                }

                if (_recallServiceDictionary.TryGetValue(appType, out target))
                {
                    return target;
                }
                else // return a mock provider for generic file system 
                {
                    // The mock is not cached, so each fallback call returns a new instance.
                    return new MockRecallServiceProvider();
                }
            }
        }

        private static int GetAppTypeFromServiceParameters(string serviceParameters)
        {
            int appType = GENERIC_FILE_APP_TYPE;
            Uri serviceUri = new Uri(serviceParameters);
            NameValueCollection nvc = HttpUtility.ParseQueryString(serviceUri.Query);

            if (nvc["at"] != null)
            {
                appType = int.Parse(nvc["at"]);
            }
            else
            {
                appType = GENERIC_FILE_APP_TYPE;
            }

            return appType;
        }
                
        private static void LoadProviders()
        {
            //load provider from dll
            DirectoryInfo providerHome = new DirectoryInfo(Utils.GetProviderHome());
            // GetProviderHome combines an empty string with "RecallProviders", so this relative
            // directory resolves against the process's current directory.
            foreach (FileInfo file in providerHome.GetFiles("*.dll"))
            {
                if (file.Name.CompareTo("Pelvevel.Messaging.NotesRecallServiceProvider.dll") == 0)
                {
                    continue;
                }
                Assembly assembly = Assembly.LoadFile(file.FullName);
                foreach (Type type in assembly.GetTypes())
                {
                    object[] recallServiceProviderAttrs = type.GetCustomAttributes(typeof(RecallServiceProviderAttribute), true);
                    if (recallServiceProviderAttrs != null && recallServiceProviderAttrs.Length > 0)
                    {
                        // CreateInstance needs a public parameterless constructor. A marked type
                        // that does not implement IRecallService gives null and is skipped.
                        IRecallService service = Activator.CreateInstance(type) as IRecallService;
                        foreach (Attribute attr in recallServiceProviderAttrs)
                        {
                            if (service != null)
                            {
                                // The same instance is registered under each of its app types. A
                                // later type with the same app type overwrites the earlier entry.
                                _recallServiceDictionary[(attr as RecallServiceProviderAttribute).AppType] = service;
                            }
                        }
                    }
                }
            }
        }
    }
}
