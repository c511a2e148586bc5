/*
 * Opens a WCF host for MappingImpl with one basic HTTP endpoint for the CodeMappingOperations
 * contract; tests call Open directly, while Main uses it as a console host.
 */
using System;
using System.ServiceModel;
using MinoTia.EVS.CTSVAPI;

namespace MinoTia.EVS.CTSService;

public static class Program
{
    public static ServiceHost Open(string address)
    {
        var host = new ServiceHost(typeof(MappingImpl));
        host.AddServiceEndpoint(typeof(CodeMappingOperations), new BasicHttpBinding(), address);
        host.Open();
        return host;
    }

    public static void Main(string[] args)
    {
        var address = args.Length > 0 ? args[0] : "http://localhost:8080/CTSService";
        using var host = Open(address);
        Console.WriteLine(address);
        // Blocks until a line is read; leaving Main then disposes the host, which closes it.
        Console.ReadLine();
    }
}
