// Stand-in for the Kactus application server, which can't be had here:
// opens KactusService on net.tcp and runs until it is stopped.
using System;
using System.ServiceModel;
using System.Threading;
using KNmLITSSBD.ServiceReference;

namespace KactusServer
{
    public static class Program
    {
        static void Main(string[] args)
        {
            ServiceHost host = Abrir(args.Length > 0 ? Int32.Parse(args[0]) : 8733);
            Console.WriteLine(host.Description.Endpoints[0].Address);
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>
        /// Abre el servicio en net.tcp://localhost:puerto/IKactusService, la direccion que arma ServiceWrapper.
        /// </summary>
        public static ServiceHost Abrir(int puerto)
        {
            ServiceHost host = new ServiceHost(typeof(KactusService));
            host.AddServiceEndpoint(typeof(IKactusService), new NetTcpBinding(SecurityMode.None),
                                    "net.tcp://localhost:" + puerto + "/" + typeof(IKactusService).Name);
            host.Open();
            return host;
        }
    }
}
