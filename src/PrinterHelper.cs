/*
 * Lists the names of local and connected print queues, disposing each queue once its name is
 * copied; each call returns a new list, empty when there are none.
 */
using System.Collections.Generic;
using System.Printing;

namespace Dorrovia
{
    public class PrinterHelper
    {
        public static List<string> GetPrinters()
        {
            var printers = new List<string>();
            using var printServer = new LocalPrintServer();
            using var printQueues = printServer.GetPrintQueues(new[]
            {
                EnumeratedPrintQueueTypes.Local,
                EnumeratedPrintQueueTypes.Connections
            });

            foreach (var queue in printQueues)
            {
                printers.Add(queue.Name);
                queue.Dispose();
            }

            return printers;
        }

    }
}
