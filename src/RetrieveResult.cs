/*
 * Read-only result of IRecallService.Retrieve, built through one of three constructors that differ
 * in which paths and id they accept. Content always returns null, so callers read the retrieved
 * data from CacheItemPath.
 */
using System.IO;

namespace Pelvevel.Messaging.RecallService
{
    public class RetrieveResult : IRetrieveResult
    {
        #region private variables
        private string _contentType;
        private string _cacheItemPath;
        private string _cacheItemId;
        private string _cachePrimaryItemPath;
        #endregion

        #region constructor
        /// <summary>
        /// When only one path is given, the primary path is set to the item path.
        /// </summary>
        public RetrieveResult(string contentType, string cacheItemPath, string cacheItemId)
        {
            _contentType = contentType;
            _cacheItemPath = cacheItemPath;
            _cachePrimaryItemPath = cacheItemPath;
            _cacheItemId = cacheItemId;  
        }

        /// <summary>
        /// CacheItemId stays null with this constructor, as in MockRecallServiceProvider.Retrieve.
        /// </summary>
        public RetrieveResult(string contentType, string cacheItemPath)
        {
            _contentType = contentType;
            _cacheItemPath = cacheItemPath;
            _cachePrimaryItemPath = cacheItemPath;
        }

        /// <summary>
        /// Only this constructor lets CachePrimaryItemPath differ from CacheItemPath.
        /// </summary>
        public RetrieveResult(string contentType, string cacheItemPath, string cachePrimaryItemPath, string cacheItemId)
        {
            _contentType = contentType;
            _cacheItemPath = cacheItemPath;
            _cachePrimaryItemPath = cachePrimaryItemPath;
            _cacheItemId = cacheItemId;
        }
        #endregion

        #region IRetrieveResult implementation
        public string CacheItemId
        {
            get
            {
                return _cacheItemId;
            }
        }

        public string CacheItemPath
        {
            get
            {
                return _cacheItemPath;
            }
        }

        public string CachePrimaryItemPath
        {
            get
            {
                return _cachePrimaryItemPath;
            }
        }

        public string ContentType
        {
            get
            {
                return _contentType;
            }
        }

        /// <summary>
        /// No stream is opened here, for any instance.
        /// </summary>
        public Stream Content
        {
            get
            {
                return null;
            }
        }

        #endregion
    }
}
