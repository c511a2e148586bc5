/*
 * Integration test that resets four database tables to a small fixture, hosts the service on port
 * 8091 and checks each operation through a WCF client channel. It needs the CodingSystems
 * connection string and those tables to exist.
 */
using System.Configuration;
using System.ServiceModel;
using MinoTia.EVS.CTSService;
using MinoTia.EVS.CTSVAPI;
using Npgsql;
using Xunit;

public class ServiceTests
{
    [Fact]
    public void ServiceAnswersFromTheDatabase()
    {
        using var connection = new NpgsqlConnection(ConfigurationManager.ConnectionStrings["CodingSystems"].ConnectionString);
        connection.Open();
        // Maps AB and AB2 both lead from A to B, so mapping with only target B is ambiguous; only
        // AB has an entry, a1 to b1 with quality q.
        new NpgsqlCommand("truncate code_systems, concepts, maps, map_entries; insert into code_systems values ('A','a','1'), ('B','b','2');"
            + "insert into concepts values ('A','a1'); insert into maps values ('AB','','A','B'), ('AB2','','A','B'); insert into map_entries values ('AB','a1','b1','q')", connection).ExecuteNonQuery();
        using var host = Program.Open("http://localhost:8091/CTSService");
        var client = new ChannelFactory<CodeMappingOperations>(new BasicHttpBinding(), "http://localhost:8091/CTSService").CreateChannel();
        Assert.Equal("mapping service", client.getServiceName());
        Assert.Equal("b", client.getSupportedMaps()[0].toCodeSystem_name);
        Assert.Equal("b1", client.mapConceptCode(new ConceptId("A", "a1"), null, "AB").mappedConcept_id.Concept_code);
        Assert.Equal(new[] { "AB", "AB2" }, Assert.Throws<FaultException<AmbiguousMapRequest>>(() => client.mapConceptCode(new ConceptId("A", "a1"), "B", null)).Detail.possibleMaps);
        Assert.Equal("q", client.getMapEntries("AB")[0].Quality);
    }
}
