/*
 * Declares the WCF service contract: descriptive getters, the supported map list, mapping one
 * concept into another code system, and listing a named map's entries. Each FaultContract names a
 * detail type that a client can catch as a typed FaultException.
 */
using System.ServiceModel;

namespace MinoTia.EVS.CTSVAPI;

[ServiceContract]
public interface CodeMappingOperations
{
    [OperationContract]
    CTSVersionId getCTSVersion();

    [OperationContract]
    string getServiceDescription();

    [OperationContract]
    string getServiceName();

    [OperationContract]
    string getServiceVersion();

    [OperationContract]
    [FaultContract(typeof(UnexpectedError))]
    CodeMap[] getSupportedMaps();

    /// <summary>
    /// Shown callers pass either a map name or a target code system id, and leave the other null.
    /// </summary>
    [OperationContract]
    [FaultContract(typeof(UnexpectedError))]
    [FaultContract(typeof(UnknownCodeSystem))]
    [FaultContract(typeof(UnknownConceptCode))]
    [FaultContract(typeof(UnknownMapName))]
    [FaultContract(typeof(AmbiguousMapRequest))]
    [FaultContract(typeof(MapNameSourceMismatch))]
    [FaultContract(typeof(MapNameTargetMismatch))]
    [FaultContract(typeof(UnableToMap))]
    [FaultContract(typeof(MappingNotAvailable))]
    MappedConceptCode mapConceptCode(ConceptId fromConcept_id, string toCodeSystem_id, string map_name);

    [OperationContract]
    [FaultContract(typeof(UnknownMapName))]
    [FaultContract(typeof(UnexpectedError))]
    ListOfMapEntry getMapEntries(string mapName);
}
