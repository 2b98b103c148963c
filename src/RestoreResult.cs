/*
 * Holds the id of a restored item as returned by IRecallService.Restore. It stores whatever string
 * the constructor receives and offers no setter.
 */
namespace Pelvevel.Messaging.RecallService
{
    public class RestoreResult : IRestoreResult
    {
        #region private variables
        private string _restoredItemId;
        #endregion

        #region constructor
        public RestoreResult(string restoredItemId)
        {
            _restoredItemId = restoredItemId;
        }
        #endregion

        #region IRestoreResult implementation

        public string RestoredItemId
        {
            get
            {
                return _restoredItemId;
            }
        }

        #endregion
    }
}
