/*
 * Answers code-mapping queries by filling typed parameter datasets, passing them to
 * CodingSystemsDAL.GetData, and copying the returned rows into CTSVAPI objects. It also reports a
 * fixed name, description, version string and API version. getSupportedMaps and mapConceptCode let
 * FaultExceptions through unchanged and wrap any other exception in an UnexpectedError fault.
 * getMapEntries turns SqlException states into faults itself. The only state shared between calls
 * is the static constants.
 */
using System;
using System.Web;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.ServiceModel.Web;
using System.Xml.Serialization;
using System.Data.SqlClient;

using MinoTia.EVS.CTSVAPI;
using MinoTia.EVS.CTSMapping.DTO;
using MinoTia.EVS.DAL;


using DBWorkaround;
using DTOMapping;

namespace MinoTia.EVS.CTSService
{
    public class MappingImpl : CodeMappingOperations
    {
        private static string MAP_SERVICE_NAME = "mapping service";
        private static string MAP_VERSION = "version 0.0.1";
        private static string MAP_DESCRIPTION = "mapping service description";
        /// <summary>
        /// API version returned by getCTSVersion, giving 1.0.
        /// </summary>
        private static readonly short MAJOR = 1; private static readonly short MINOR = 0;


        public CTSVersionId getCTSVersion()
        {
            return new CTSVersionId(MAJOR, MINOR);
        }

        public string getServiceDescription()
        {
            return MAP_DESCRIPTION;
        }

        public string getServiceName()
        {
            return MAP_SERVICE_NAME;
        }

        public string getServiceVersion()
        {
            return MAP_VERSION;
        }


        public MinoTia.EVS.CTSVAPI.CodeMap[] getSupportedMaps()
        {
            try
            {
                // No parameter dataset is passed; the DSSupportedMapsFiltr type serves as both the
                // result and the parameter type argument.
                DSSupportedMapsFiltr ds = CodingSystemsDAL.GetData<DSSupportedMapsFiltr, DSSupportedMapsFiltr>(null);

                int i;
                // The array is sized to the row count, so each MAPS row yields the CodeMap at the
                // same index, and zero rows give an empty array rather than null.
                CodeMap[] CM = new CodeMap[ds.MAPS.Count];
                for (i = 0; i < ds.MAPS.Count; i++)
                {
                    DSSupportedMapsFiltr.MAPSRow map = ds.MAPS[i];
                    CodeMap codeMap = CM[i] = new CodeMap();
                    codeMap.map_name = map.MAP_NAME;
                    codeMap.mapDescription = map.MAP_DESCRIPTION;
                    codeMap.fromCodeSystem_id = map.FROM_CODE_SYSTEM_ID;
                    codeMap.fromCodeSystem_name = map.FROM_CODE_SYSTEM_NAME;
                    codeMap.fromCodeSystem_version = map.FROM_CODE_SYSTEM_VERSION;
                    codeMap.toCodeSystem_id = map.TO_CODE_SYSTEM_ID;
                    codeMap.toCodeSystem_name = map.TO_CODE_SYSTEM_NAME;
                    codeMap.toCodeSystem_version = map.TO_CODE_SYSTEM_VERSION;
                }
                return CM;
            }
            catch (System.ServiceModel.FaultException)
            {
                // Typed faults such as FaultException<UnexpectedError> derive from FaultException,
                // so they are rethrown as they are instead of being wrapped again below.
                throw;
            }
            catch (Exception ex)
            {
                // Any other failure reaches the client as an UnexpectedError fault that carries
                // only the exception message.
                throw new FaultException<UnexpectedError>(new UnexpectedError(ex.Message));
            }

        }

        public MinoTia.EVS.CTSVAPI.MappedConceptCode mapConceptCode(ConceptId fromConcept_id, string toCodeSystem_id, string map_name)
        {
            try
            {
                // Only the source concept is checked here; toCodeSystem_id and map_name are passed
                // on as given, and the database reports problems with them through error codes.
                if (fromConcept_id == null || string.IsNullOrEmpty(fromConcept_id.CodeSystem_id) || string.IsNullOrEmpty(fromConcept_id.Concept_code))
                {
                    throw new FaultException<UnexpectedError>(new UnexpectedError("null parameters"));
                }
                DSMapConceptCodePar ds = new DSMapConceptCodePar();
                // The parameter row holds source code system, concept code, target code system and
                // map name; the fifth column is left null.
                ds.PARAMETER.AddPARAMETERRow(fromConcept_id.CodeSystem_id, fromConcept_id.Concept_code, toCodeSystem_id, map_name, null);
                DSMapConceptCode result = CodingSystemsDAL.GetData<DSMapConceptCode, DSMapConceptCodePar>(ds);
                // Only the first ERROR row is read. Its ERROR_CODE chooses either a typed fault
                // or, for 0, the mapped concept. If there is no ERROR row at all, the call fails
                // as "error state not set".
                if (result.ERROR.Count > 0)
                {
                    switch (result.ERROR[0].ERROR_CODE)
                    {
                        case -1:
                            throw new FaultException<UnexpectedError>(new UnexpectedError("null parameters"));
                        case 1:
                            // For codes 1, 5 and 6, the fault text comes from the error row's
                            // DETAIL, paired with the caller's own arguments where the fault takes
                            // two values.
                            throw new FaultException<UnknownCodeSystem>(new UnknownCodeSystem(result.ERROR[0].DETAIL));
                        case 2:
                            throw new FaultException<UnknownConceptCode>(new UnknownConceptCode(fromConcept_id.Concept_code));
                        case 3:
                            throw new FaultException<UnknownMapName>(new UnknownMapName(map_name));
                        case 4:
                            // Code 4 gathers the DETAIL of every DETAILS child row of the error
                            // into the AmbiguousMapRequest fault.
                            var entries = new ListOfString();
                            foreach (DSMapConceptCode.DETAILSRow detailRow in result.ERROR[0].GetDETAILSRows())
                            {
                                entries.Add(detailRow.DETAIL);
                            }
                            throw new FaultException<AmbiguousMapRequest>(new AmbiguousMapRequest(entries));
                        case 5:
                            throw new FaultException<MapNameSourceMismatch>(new MapNameSourceMismatch(fromConcept_id.CodeSystem_id, result.ERROR[0].DETAIL));
                        case 6:
                            throw new FaultException<MapNameTargetMismatch>(new MapNameTargetMismatch(toCodeSystem_id, result.ERROR[0].DETAIL));
                        case 7:
                            throw new FaultException<UnableToMap>(new UnableToMap());
                        case 8:
                            throw new FaultException<MappingNotAvailable>(new MappingNotAvailable(fromConcept_id.CodeSystem_id, toCodeSystem_id));
                        default:
                            throw new FaultException<UnexpectedError>(new UnexpectedError("unexpected error code"));
                        // Case order does not matter in a C# switch, so this success case is still
                        // reached after default.
                        case 0:
                            MappedConceptCode mappedConceptCode = new MappedConceptCode();
                            // Reading the first MAPPED_CONCEPT row can fail if the table is empty
                            // or a column is rejected by the row accessor. Any such failure
                            // becomes an UnexpectedError fault instead of an unhandled exception.
                            try
                            {
                                mappedConceptCode.mappedConcept_id = new ConceptId(result.MAPPED_CONCEPT[0].CODE_SYSTEM_ID, result.MAPPED_CONCEPT[0].CONCEPT_CODE);
                            }
                            catch
                            {
                                throw new FaultException<UnexpectedError>(new UnexpectedError("unexpected result received from database - null "));
                            }
                            return mappedConceptCode;
                    }
                }
                else
                {
                    throw new FaultException<UnexpectedError>(new UnexpectedError("error state not set"));
                }
            }
            catch (System.ServiceModel.FaultException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new FaultException<UnexpectedError>(new UnexpectedError(ex.Message));
            }
        }

        public MinoTia.EVS.CTSVAPI.ListOfMapEntry getMapEntries(string mapName)
        {
            // This check runs before the try block, so the fault goes straight to the caller.
            if (string.IsNullOrEmpty(mapName))
            {
                throw new FaultException<UnexpectedError>(new UnexpectedError("Null or empty methode parameter mapName"));
            }
            DSMapEntry ds;
            DSMapEntryPar dsp = new DSMapEntryPar();
            dsp.PARAMETERS.AddPARAMETERSRow(mapName);
            try
            {
                ds = CodingSystemsDAL.GetData<DSMapEntry, DSMapEntryPar>(dsp);
            }
            catch (SqlException ex)
            {
                // A SqlException with State 99 is reported as UnknownMapName for the requested
                // map. Any other state becomes UnexpectedError with the SQL message.
                switch (ex.State)
                {
                    case 99:
                        throw new FaultException<UnknownMapName>(new UnknownMapName(mapName));
                    default:
                        throw new FaultException<UnexpectedError>(new UnexpectedError(ex.Message));
                }
            }
            catch (Exception ex)
            {
                throw new FaultException<UnexpectedError>(new UnexpectedError(ex.Message));
            }
            var me = new ListOfMapEntry();
            // Each MAP_ENTRY row becomes a MapEntry whose key is the map name plus the source and
            // target concept codes, with the row's quality copied alongside.
            foreach (DSMapEntry.MAP_ENTRYRow row in ds.MAP_ENTRY.Rows)
            {
                MapEntry mme = new MapEntry();
                mme.Key = new MapEntryKey();
                mme.Key.MapName = row.mapName;
                mme.Key.SourceConceptCode = row.fromConceptCode;
                mme.Key.TargetConceptCode = row.toConceptCode;
                mme.Quality = row.quality;
                me.Add(mme);
            }
            // An empty result returns null rather than an empty list, unlike getSupportedMaps, so
            // callers must check for null.
            if (me.Count == 0)
            {
                return null;
            }
            else
            {
                return me;
            }
        }
    }
}
