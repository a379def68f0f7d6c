// Part of stubs/OcServer, the stand-in for the OC admin web services and the other servers the designer calls: its self-host.
using System;
using System.Net;
using System.Threading;
using System.Web;

namespace OcServer
{
    /// <summary>
    /// Lives in the web application's domain: takes the requests from an HttpListener and hands
    /// each to the ASP.NET runtime.
    /// </summary>
    public sealed class WebHost : MarshalByRefObject
    {
        public void Run(string prefix, string physicalDir)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            Console.WriteLine("OcServer listening on " + prefix);
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                ThreadPool.QueueUserWorkItem(state => HttpRuntime.ProcessRequest(new ListenerWorkerRequest(context, physicalDir)));
            }
        }

        public override object InitializeLifetimeService()
        {
            return null;
        }
    }
}
