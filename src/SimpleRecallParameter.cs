/*
 * Concrete RecallParameter whose five constructors fill different subsets of the base fields.
 * Anything not passed stays 0 or null, and no constructor sets AppGuid or AppId. The first two
 * take commCellId and groupNumber, and the last three take originalPath and itemName instead.
 */
namespace Pelvevel.Messaging.RecallService
{
    public class SimpleRecallParameter: RecallParameter 
    {
        public SimpleRecallParameter(int commCellId, int commCellNumber, int groupNumber, int afileNumber, long afileOffset)
        {
            _commCellId = commCellId;
            _commCellNumber = commCellNumber;
            _groupNumber = groupNumber;
            _afileNumber = afileNumber;
            _afileOffset = afileOffset;            
        }        

        /// <summary>
        /// The parameter order differs from the field order. The mock's call (2, 2344523, 324,
        /// 20711, 25423, ...) gives CommCellId 2, CommCellNumber 2344523, GroupNumber 324,
        /// AFileNumber 20711 and AFileOffset 25423.
        /// </summary>
        public SimpleRecallParameter(int commCellId, int commCellNumber, int groupNumber, int afileNumber, long afileOffset, string itemName)
        {
            _commCellId = commCellId;
            _commCellNumber = commCellNumber;
            _groupNumber = groupNumber;
            _afileNumber = afileNumber;
            _afileOffset = afileOffset;     
            _itemName = itemName;
        }

        /// <summary>
        /// CommCellId and GroupNumber stay 0 here and in the two constructors below.
        /// </summary>
        public SimpleRecallParameter(int commCellNumber, int afileNumber, long afileOffset, string originalPath, string itemName)
        {
            _commCellNumber = commCellNumber;
            _afileNumber = afileNumber;
            _afileOffset = afileOffset;        
            _originalPath = originalPath;
            _itemName = itemName;
        }

        public SimpleRecallParameter(int commCellNumber, int afileNumber, long afileOffset, string originalPath, string itemName, int itemKey)
        {
            _commCellNumber = commCellNumber;
            _afileNumber = afileNumber;
            _afileOffset = afileOffset;
            _originalPath = originalPath;
            _itemName = itemName;
            _itemKey = itemKey;
        }

        public SimpleRecallParameter(int commCellNumber, int afileNumber, long afileOffset, string originalPath, string itemName, int itemKey, string fileGuid)
        {
            _commCellNumber = commCellNumber;
            _afileNumber = afileNumber;
            _afileOffset = afileOffset;
            _originalPath = originalPath;
            _itemName = itemName;
            _itemKey = itemKey;
            _fileGuid = fileGuid;
        }
    }
}
