/*
 * Read-only base for a parsed recall location. Each property returns a protected field that only
 * derived classes such as SimpleRecallParameter assign, so callers of
 * IRecallService.ParseParameter cannot change the values.
 */
using System.Web;
using Microsoft.Win32;


namespace Pelvevel.Messaging.RecallService
{
    public abstract class RecallParameter
    {
        /// <summary>
        /// A field that a derived constructor does not assign keeps its default of 0 or null.
        /// SimpleRecallParameter never assigns _appGuid or _appId.
        /// </summary>
        protected int _commCellId;
        protected int _groupNumber;
        protected int _afileNumber;
        /// <summary>
        /// The offset is the only 64-bit value, so offsets above 2,147,483,647 still fit.
        /// </summary>
        protected long _afileOffset;
        protected int _commCellNumber;
        protected string _originalPath;
        protected string _itemName;
        protected int _itemKey;
        protected string _fileGuid;
        protected string _appGuid;
        protected int _appId;

        public int CommCellId
        {
            get
            {
                return _commCellId;
            }
        }

        public int GroupNumber
        {
            get
            {
                return _groupNumber;
            }
        }

        public int AFileNumber
        {
            get
            {
                return _afileNumber;
            }
        }

        public long AFileOffset
        {
            get
            {
                return _afileOffset;
            }
        }

        public int CommCellNumber
        {
            get
            {
                return _commCellNumber;
            }
        }

        public string OriginalPath
        {
            get
            {
                return _originalPath;
            }
        }

        public string FileGuid
        {
            get
            {
                return _fileGuid;
            }
        }

        /// <summary>
        /// ItemName can hold Utils.ALWAYSRECALL_PLACEHOLDER instead of a real name, as in the
        /// result of the mock provider's ParseParameter.
        /// </summary>
        public string ItemName
        {
            get
            {
                return _itemName;
            }
        }

        public int ItemKey
        {
            get
            {
                return _itemKey;
            }
        }

        public string AppGuid
        {
            get
            {
                return _appGuid;
            }
        }

        public int AppId
        {
            get
            {
                return _appId;
            }
        }
    }
}
