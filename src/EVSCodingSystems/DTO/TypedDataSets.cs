/*
 * Defines result DataSets whose tables create rows of a chosen DataRow subclass, so XML loaded by
 * ReadXml comes back as typed rows with named accessors. The set and table names must match the
 * XML elements the database returns, since InferSchema builds the tables from them. Each accessor
 * casts its column and throws if the value is DBNull or of another type.
 */
using System;
using System.Data;

namespace MinoTia.EVS.CTSMapping.DTO;

// Rows of TRow; ReadXml infers the columns.
public class TypedTable<TRow>(string tableName) : DataTable(tableName) where TRow : DataRow
{
    public int Count => Rows.Count;

    public TRow this[int index] => (TRow)Rows[index];

    /// <summary>
    /// GetRowType and NewRowFromBuilder make NewRow and ReadXml build TRow instances; TRow needs a
    /// public constructor that takes a DataRowBuilder, or Activator throws.
    /// </summary>
    protected override Type GetRowType() => typeof(TRow);

    protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => (TRow)Activator.CreateInstance(typeof(TRow), builder);
}

public class DSSupportedMapsFiltr : DataSet
{
    public readonly TypedTable<MAPSRow> MAPS = new("MAPS");

    public DSSupportedMapsFiltr() : base("DSSupportedMapsFiltr") => Tables.Add(MAPS);

    public class MAPSRow(DataRowBuilder builder) : DataRow(builder)
    {
        public string MAP_NAME => (string)this["MAP_NAME"];
        public string MAP_DESCRIPTION => (string)this["MAP_DESCRIPTION"];
        public string FROM_CODE_SYSTEM_ID => (string)this["FROM_CODE_SYSTEM_ID"];
        public string FROM_CODE_SYSTEM_NAME => (string)this["FROM_CODE_SYSTEM_NAME"];
        public string FROM_CODE_SYSTEM_VERSION => (string)this["FROM_CODE_SYSTEM_VERSION"];
        public string TO_CODE_SYSTEM_ID => (string)this["TO_CODE_SYSTEM_ID"];
        public string TO_CODE_SYSTEM_NAME => (string)this["TO_CODE_SYSTEM_NAME"];
        public string TO_CODE_SYSTEM_VERSION => (string)this["TO_CODE_SYSTEM_VERSION"];
    }
}

public class DSMapConceptCode : DataSet
{
    public readonly TypedTable<ERRORRow> ERROR = new("ERROR");
    public readonly TypedTable<DETAILSRow> DETAILS = new("DETAILS");
    public readonly TypedTable<MAPPED_CONCEPTRow> MAPPED_CONCEPT = new("MAPPED_CONCEPT");

    public DSMapConceptCode() : base("DSMapConceptCode")
    {
        Tables.AddRange(new DataTable[] { ERROR, DETAILS, MAPPED_CONCEPT });
        // ERROR_CODE is declared as int before reading, so the extended inferred schema keeps it
        // numeric and the int cast in ERRORRow works; inferred columns are strings.
        ERROR.Columns.Add("ERROR_CODE", typeof(int));
    }

    public class ERRORRow(DataRowBuilder builder) : DataRow(builder)
    {
        public int ERROR_CODE => (int)this["ERROR_CODE"];
        public string DETAIL => (string)this["DETAIL"];

        /// <summary>
        /// Assumes ERROR's first child relation leads to DETAILS, as ReadXml creates when DETAILS
        /// elements are nested in ERROR. With no relation the index throws, and the array cast
        /// works because child rows are built with the child table's row type.
        /// </summary>
        public DETAILSRow[] GetDETAILSRows() => (DETAILSRow[])GetChildRows(Table.ChildRelations[0]);
    }

    public class DETAILSRow(DataRowBuilder builder) : DataRow(builder)
    {
        public string DETAIL => (string)this["DETAIL"];
    }

    public class MAPPED_CONCEPTRow(DataRowBuilder builder) : DataRow(builder)
    {
        public string CODE_SYSTEM_ID => (string)this["CODE_SYSTEM_ID"];
        public string CONCEPT_CODE => (string)this["CONCEPT_CODE"];
    }
}

public class DSMapEntry : DataSet
{
    public readonly TypedTable<MAP_ENTRYRow> MAP_ENTRY = new("MAP_ENTRY");

    public DSMapEntry() : base("DSMapEntry") => Tables.Add(MAP_ENTRY);

    public class MAP_ENTRYRow(DataRowBuilder builder) : DataRow(builder)
    {
        public string mapName => (string)this["mapName"];
        public string fromConceptCode => (string)this["fromConceptCode"];
        public string toConceptCode => (string)this["toConceptCode"];
        public string quality => (string)this["quality"];
    }
}
