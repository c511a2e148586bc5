/*
 * Defines the objects that cross the wire. The records marked DataContract serialize only their
 * DataMember properties, while the plain classes CodeMap and MappedConceptCode are serialized by
 * their public fields. The fault records carry the details named by the operations' FaultContract
 * attributes.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace MinoTia.EVS.CTSVAPI;

[DataContract]
public record CTSVersionId([property: DataMember] short major, [property: DataMember] short minor);

public class CodeMap
{
    public string map_name, mapDescription;
    public string fromCodeSystem_id, fromCodeSystem_name, fromCodeSystem_version;
    public string toCodeSystem_id, toCodeSystem_name, toCodeSystem_version;
}

[DataContract]
public record ConceptId([property: DataMember] string CodeSystem_id, [property: DataMember] string Concept_code);

public class MappedConceptCode
{
    public ConceptId mappedConcept_id;
}

public class ListOfString : List<string>;

public class ListOfMapEntry : List<DTOMapping.MapEntry>;

[DataContract]
public record UnexpectedError([property: DataMember] string possibleCause);

[DataContract]
public record UnknownCodeSystem([property: DataMember] string codeSystem_id);

[DataContract]
public record UnknownConceptCode([property: DataMember] string concept_code);

[DataContract]
public record UnknownMapName([property: DataMember] string map_name);

/// <summary>
/// Holds the names of every map that fits the request; the test expects AB and AB2.
/// </summary>
[DataContract]
public record AmbiguousMapRequest([property: DataMember] ListOfString possibleMaps);

[DataContract]
public record MapNameSourceMismatch([property: DataMember] string fromCodeSystem_id, [property: DataMember] string mapSource_id);

[DataContract]
public record MapNameTargetMismatch([property: DataMember] string toCodeSystem_id, [property: DataMember] string mapTarget_id);

/// <summary>
/// Has no members, so this fault's detail tells the client only its type.
/// </summary>
[DataContract]
public record UnableToMap;

[DataContract]
public record MappingNotAvailable([property: DataMember] string fromCodeSystem_id, [property: DataMember] string toCodeSystem_id);
