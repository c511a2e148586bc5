/*
 * One map entry: map name and concept codes as key, plus quality.
 */
namespace DTOMapping;

public class MapEntry
{
    public MapEntryKey Key;
    public string Quality;
}

public class MapEntryKey
{
    public string MapName, SourceConceptCode, TargetConceptCode;
}
