/*
 * Collects the names of print queues on the local print server, both local queues and connections,
 * and disposes each queue once its name is read; the list is empty when no queue is found.
 */
using System.Collections.Generic;
using System.Printing;

namespace Dorrovia.Core
{
    public class PrinterHelper
    {
        public static List<string> GetPrinters()
        {
            var list = new List<string>();

            using var printServer = new LocalPrintServer();
            using var printQueues = printServer.GetPrintQueues(
                new[] { EnumeratedPrintQueueTypes.Local, EnumeratedPrintQueueTypes.Connections });

            foreach (var printQueue in printQueues)
            {
                list.Add(printQueue.Name);
                printQueue.Dispose();
            }

            return list;
        }
    }
}
