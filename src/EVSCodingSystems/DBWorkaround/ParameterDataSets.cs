/*
 * Defines DataSets whose GetXml output names the set, its table and its string columns, which fits
 * the XML parameter of CodingSystemsDAL.GetData. Each table has one method that appends a row.
 */
using System.Data;

namespace DBWorkaround;

public class DSMapConceptCodePar : DataSet
{
    public readonly PARAMETERDataTable PARAMETER = new();

    public DSMapConceptCodePar() : base("DSMapConceptCodePar")
    {
        Tables.Add(PARAMETER);
        foreach (var column in new[] { "fromCodeSystem_id", "fromConcept_code", "toCodeSystem_id", "map_name", "context" })
        {
            // Columns default to string, and their order must match the arguments of
            // AddPARAMETERRow, because Rows.Add fills values by position.
            PARAMETER.Columns.Add(column);
        }
    }

    public class PARAMETERDataTable() : DataTable("PARAMETER")
    {
        public void AddPARAMETERRow(string fromCodeSystem_id, string fromConcept_code, string toCodeSystem_id, string map_name, string context) =>
            Rows.Add(fromCodeSystem_id, fromConcept_code, toCodeSystem_id, map_name, context);
    }
}

public class DSMapEntryPar : DataSet
{
    public readonly PARAMETERSDataTable PARAMETERS = new();

    public DSMapEntryPar() : base("DSMapEntryPar")
    {
        Tables.Add(PARAMETERS);
        PARAMETERS.Columns.Add("mapName");
    }

    public class PARAMETERSDataTable() : DataTable("PARAMETERS")
    {
        public void AddPARAMETERSRow(string mapName) => Rows.Add(mapName);
    }
}
