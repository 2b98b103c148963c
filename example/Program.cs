using System;
using System.IO;

namespace Pelvevel.Messaging.RecallService.Example
{
    /// <summary>
    /// Does a host's part: picks a provider for a service URI, then parses, retrieves and restores.
    /// Usage: serviceUri recallParameters folder
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            // GetService scans this folder for provider plug-ins and throws when it is missing.
            Directory.CreateDirectory(Utils.GetProviderHome());

            IRecallService service = RecallServiceManager.GetService(args[0]);
            Console.WriteLine("Provider: " + service.GetType().FullName);

            RecallParameter parameter = service.ParseParameter(args[1]);
            Console.WriteLine("Parsed: CommCellId={0} CommCellNumber={1} GroupNumber={2} AFileNumber={3} AFileOffset={4} ItemName={5}",
                parameter.CommCellId, parameter.CommCellNumber, parameter.GroupNumber, parameter.AFileNumber, parameter.AFileOffset, parameter.ItemName);

            IRetrieveResult retrieveResult = service.Retrieve(args[1], args[2]);
            Console.WriteLine("Retrieved: " + retrieveResult.ContentType + " " + retrieveResult.CacheItemPath);

            IRestoreResult restoreResult = service.Restore(args[1]);
            Console.WriteLine("Restored item id: " + restoreResult.RestoredItemId);
        }
    }
}
