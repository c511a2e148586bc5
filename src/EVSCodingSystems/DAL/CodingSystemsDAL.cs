/*
 * Calls one PostgreSQL function named after the result type's class, for example select
 * DSMapEntry(@p). It passes the parameter DataSet as XML and loads the returned XML text into a
 * new result DataSet.
 */
using System;
using System.Configuration;
using System.Data;
using System.IO;
using Npgsql;
using NpgsqlTypes;

namespace MinoTia.EVS.DAL;

public static class CodingSystemsDAL
{
    public static TResult GetData<TResult, TParameters>(TParameters parameters) where TResult : DataSet, new() where TParameters : DataSet
    {
        using var connection = new NpgsqlConnection(ConfigurationManager.ConnectionStrings["CodingSystems"].ConnectionString);
        using var command = new NpgsqlCommand($"select {typeof(TResult).Name}(@p)", connection);
        // A null parameters set is sent as SQL NULL.
        command.Parameters.AddWithValue("p", NpgsqlDbType.Xml, (object)parameters?.GetXml() ?? DBNull.Value);
        connection.Open();
        var result = new TResult();
        result.ReadXml(new StringReader((string)command.ExecuteScalar()), XmlReadMode.InferSchema);
        return result;
    }
}
