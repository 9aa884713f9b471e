/*
 * Hosts OlapChartService over basic HTTP at the first argument's address or a localhost default,
 * prints the address, then blocks this thread forever so the host keeps serving.
 */
using System;
using System.ServiceModel;
using System.Threading;

namespace sample
{
    public class Program
    {
        public static void Main(string[] args)
        {
            string address = args.Length > 0 ? args[0] : "http://localhost:8080/OlapChartService.svc";
            ServiceHost host = new ServiceHost(typeof(OlapChartService));
            host.AddServiceEndpoint(typeof(IOlapChartService), new BasicHttpBinding(), address);
            host.Open();
            Console.WriteLine(address);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
