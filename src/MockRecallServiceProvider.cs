/*
 * Fallback recall provider that checks its inputs like a real one but returns fixed results.
 * Retrieve writes one constant HTML page into the given directory, Restore returns a constant id,
 * and ParseParameter ignores its input.
 */
using System;
using System.IO;

namespace Pelvevel.Messaging.RecallService
{
    class MockRecallServiceProvider : IRecallService
    {
        #region implementation of IRecallService

        /// <summary>
        /// The checks run in this order: location null or empty, location missing on disk,
        /// parameters null or empty, then parameters that begin with a scheme. The first check that
        /// fails throws ArgumentException.
        /// </summary>
        public IRetrieveResult Retrieve(string retrieveParameters, string retrieveLocation, string userGUID = "")
        {
            if (retrieveLocation == null || retrieveLocation == string.Empty)
            {
                throw new ArgumentException("The parameter can't be empty or null", retrieveLocation);
            }

            if (!Directory.Exists(retrieveLocation))
            {
                throw new ArgumentException("The retrieveLocation doesn't exist!", retrieveLocation);
            }

            if (retrieveParameters == null || retrieveParameters == string.Empty)
            {
                throw new ArgumentException("The parameter can't be empty or null", retrieveParameters);
            }

            if (retrieveParameters.ToUpper().StartsWith("HTTP"))
            {
                throw new ArgumentException("retrieveParameters should not include base url, only url parameter needed", retrieveParameters);
            }

            // The file goes into retrieveLocation, e.g. "C:\tmp" gives "C:\tmp\mockattachment.html".
            string destinationPath = Path.Combine(retrieveLocation, "mockattachment.html");

            // The default StreamWriter constructor overwrites any earlier file, so every call
            // leaves the same content whatever retrieveParameters holds.
            StreamWriter stream = new StreamWriter(destinationPath);
            stream.WriteLine("<html><head><Title>Html attachment</title></head><body><h2>A test for html attachment</h2></body></html>");
            stream.Close();

            // The two-argument result points both cache paths at the written file and leaves
            // CacheItemId null.
            return (new RetrieveResult("text/html", destinationPath));

        }

        public IRestoreResult Restore(string restoreParameters)
        {
            if (restoreParameters == null || restoreParameters == string.Empty)
            {
                throw new ArgumentException("The parameter can't be empty or null", restoreParameters);
            }

            if (restoreParameters.ToUpper().StartsWith("HTTP"))
            {
                throw new ArgumentException("retrieveParameters should not include base url, only url parameter needed", restoreParameters);
            }

            return new RestoreResult("000000000700FD55AD40A88E9C43B6CC07FDEAEF0AE0000000E9F47C0000CA4AF843382951439792AE752E1A57300008E41A0FDD0000");
        }

        public RecallParameter ParseParameter(string recallParameters)
        {
            // Each call returns a new object built from the same constant values, with the
            // placeholder as ItemName.
            return new SimpleRecallParameter(2,2344523,324,20711,25423, Utils.ALWAYSRECALL_PLACEHOLDER);
        }


        #endregion
    }
}
