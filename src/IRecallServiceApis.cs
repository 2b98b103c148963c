/*
 * Defines the recall contract: a provider retrieves content into a location, restores an item from
 * a parameter string, and parses parameters; the results expose ids, cache paths, a content type
 * and content.
 */
namespace Pelvevel.Messaging.RecallService
{
    /// <summary>
    /// The main recall interface
    /// </summary>
    /// 
    public interface IRecallService
    {

        IRetrieveResult Retrieve(string retrieveParameters, string retrieveLocation, string userGUID = "");

        IRestoreResult Restore(string restoreParameters);

        RecallParameter  ParseParameter(string recallParameters);
    }

    public interface IRestoreResult
    {
        string RestoredItemId { get; }
    }

    public interface IRetrieveResult
    {
        string CacheItemId { get; }

        string CacheItemPath { get; }

        string CachePrimaryItemPath { get; }

        string ContentType { get; }

        System.IO.Stream Content { get; }
    }
}
