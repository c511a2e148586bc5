drop table if exists map_entries, maps, concepts, code_systems;
create table code_systems (id text primary key, name text not null, version text not null);
create table concepts (code_system_id text, code text);
create table maps (name text primary key, description text not null, source text not null, target text not null);
create table map_entries (map_name text not null, source_code text not null, target_code text not null, quality text not null);

create or replace function DSSupportedMapsFiltr(p xml) returns xml language sql as $$
    select xmlelement(name "DSSupportedMapsFiltr", xmlagg(xmlelement(name "MAPS", xmlforest(m.name as "MAP_NAME", description as "MAP_DESCRIPTION",
        f.id as "FROM_CODE_SYSTEM_ID", f.name as "FROM_CODE_SYSTEM_NAME", f.version as "FROM_CODE_SYSTEM_VERSION",
        t.id as "TO_CODE_SYSTEM_ID", t.name as "TO_CODE_SYSTEM_NAME", t.version as "TO_CODE_SYSTEM_VERSION")) order by m.name))
    from maps m join code_systems f on f.id = source join code_systems t on t.id = target
$$;

create or replace function DSMapEntry(p xml) returns xml language plpgsql as $$
declare
    map text := (xpath('//mapName/text()', p))[1];
begin
    if not exists (select from maps where name = map) then
        raise exception 'unknown map name: %', map;
    end if;
    return xmlelement(name "DSMapEntry", (select xmlagg(xmlelement(name "MAP_ENTRY", xmlforest(map_name as "mapName",
        source_code as "fromConceptCode", target_code as "toConceptCode", quality))) from map_entries where map_name = map));
end $$;

create or replace function DSMapConceptCode(p xml) returns xml language plpgsql as $$
declare
    from_system text := (xpath('//fromCodeSystem_id/text()', p))[1];
    concept text := (xpath('//fromConcept_code/text()', p))[1];
    to_system text := (xpath('//toCodeSystem_id/text()', p))[1];
    map_name text := (xpath('//map_name/text()', p))[1];
    names text[]; map maps; error_code int; detail text; mapped text;
begin
    if from_system is null or concept is null or to_system is null and map_name is null then
        error_code := -1;
    elsif not exists (select from code_systems where id = from_system) then
        error_code := 1; detail := from_system;
    elsif not exists (select from code_systems where id = coalesce(to_system, from_system)) then
        error_code := 1; detail := to_system;
    elsif not exists (select from concepts where code_system_id = from_system and code = concept) then
        error_code := 2;
    else
        select array_agg(name order by name) into names from maps
            where name = map_name or map_name is null and source = from_system and target = to_system;
        select * into map from maps where name = names[1];
        if names is null then
            error_code := case when map_name is null then 8 else 3 end;
        elsif cardinality(names) > 1 then
            error_code := 4;
        elsif map.source <> from_system then
            error_code := 5; detail := map.source;
        elsif map.target <> coalesce(to_system, map.target) then
            error_code := 6; detail := map.target;
        else
            select target_code into mapped from map_entries e where e.map_name = map.name and source_code = concept;
            error_code := case when found then 0 else 7 end;
        end if;
    end if;
    return xmlelement(name "DSMapConceptCode", xmlelement(name "ERROR", xmlforest(error_code as "ERROR_CODE", detail as "DETAIL"),
            (select xmlagg(xmlelement(name "DETAILS", xmlelement(name "DETAIL", n))) from unnest(names) n where error_code = 4)),
        case when error_code = 0 then xmlelement(name "MAPPED_CONCEPT", xmlforest(map.target as "CODE_SYSTEM_ID", mapped as "CONCEPT_CODE")) end);
end $$;
