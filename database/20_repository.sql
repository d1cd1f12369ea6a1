-- Repository.SqlServer: its stored procedures as PostgreSQL functions, and the tables behind them.
-- [COI].[X] with @pA runs as coi.x(pa => ...). InsertUpdate functions take the entity as JSON in
-- pentidad and answer Success (0 = done), Data and MensajeError. A procedure that answers in several
-- shapes (chosen by popciones) returns a cursor with the shape asked for.
CREATE SCHEMA IF NOT EXISTS coi;
CREATE SCHEMA IF NOT EXISTS dbo;

-- The entity's JSON with its keys in lower case, so that it fills the tables' columns by name.
CREATE OR REPLACE FUNCTION coi.sfe_json(j jsonb) RETURNS jsonb LANGUAGE plpgsql IMMUTABLE AS $$
BEGIN
  RETURN CASE jsonb_typeof(j)
    WHEN 'object' THEN (SELECT coalesce(jsonb_object_agg(lower(k), coi.sfe_json(v)), '{}') FROM jsonb_each(j) AS e(k, v))
    WHEN 'array' THEN (SELECT coalesce(jsonb_agg(coi.sfe_json(v)), '[]') FROM jsonb_array_elements(j) AS a(v))
    ELSE j END;
END $$;

CREATE OR REPLACE FUNCTION coi.sfe_entidad(p text) RETURNS jsonb LANGUAGE sql IMMUTABLE AS $$
  SELECT coi.sfe_json(nullif(p, '')::jsonb) $$;

-- A JSON list (one object becomes a list of one; anything else an empty list).
CREATE OR REPLACE FUNCTION coi.sfe_lista(j jsonb) RETURNS jsonb LANGUAGE sql IMMUTABLE AS $$
  SELECT CASE jsonb_typeof(j) WHEN 'array' THEN j WHEN 'object' THEN jsonb_build_array(j) ELSE '[]'::jsonb END $$;

-- Stores each entity of the list in ptabla (the columns its JSON names), replacing the row with the
-- same key columns; no key columns: only adds.
CREATE OR REPLACE FUNCTION coi.sfe_guardar(ptabla text, pentidad jsonb, pclave text[])
RETURNS TABLE(success integer, data varchar, mensajeerror varchar) LANGUAGE plpgsql AS $$
DECLARE
  lista jsonb := coi.sfe_lista(pentidad);
  columnas text := (SELECT string_agg(quote_ident(a.attname), ', ' ORDER BY a.attnum) FROM pg_attribute a
    WHERE a.attrelid = ptabla::regclass AND a.attnum > 0 AND NOT a.attisdropped
      AND EXISTS (SELECT 1 FROM jsonb_array_elements(lista) AS x WHERE x ? a.attname));
BEGIN
  IF columnas IS NULL THEN -- an empty list: nothing to store
    RETURN QUERY SELECT 0, ''::varchar, ''::varchar;
    RETURN;
  END IF;
  IF cardinality(pclave) > 0 THEN
    EXECUTE format('DELETE FROM %1$s t USING jsonb_populate_recordset(NULL::%1$s, $1) n WHERE %2$s', ptabla,
      (SELECT string_agg(format('t.%1$I = n.%1$I', c), ' AND ') FROM unnest(pclave) AS c)) USING lista;
  END IF;
  EXECUTE format('INSERT INTO %1$s (%2$s) SELECT %2$s FROM jsonb_populate_recordset(NULL::%1$s, $1)', ptabla, columnas) USING lista;
  RETURN QUERY SELECT 0, ''::varchar, ''::varchar;
END $$;

-- Rows of a query as the JSON list that Data carries.
CREATE OR REPLACE FUNCTION coi.sfe_respuestalista(plista jsonb)
RETURNS TABLE(success integer, data varchar, mensajeerror varchar) LANGUAGE sql AS $$
  SELECT 0, coalesce(plista, '[]')::varchar, ''::varchar $$;

-- ---------------------------------------------------------------- SIAT catalogues
CREATE TABLE IF NOT EXISTS coi.sfe_actividad (codigocaeb varchar PRIMARY KEY, descripcion varchar, tipoactividad varchar, activo boolean);
CREATE TABLE IF NOT EXISTS coi.sfe_leyenda (leyendaid smallint, codigoactividad varchar, descripcionleyenda varchar, activo boolean);
CREATE TABLE IF NOT EXISTS coi.sfe_productoservicio (codigoactividad varchar, productoservicioid integer, descripcionproducto varchar, nandina varchar, activo boolean);
CREATE TABLE IF NOT EXISTS coi.sfe_catalogo (catalogoid smallint PRIMARY KEY, descripcion varchar, activo boolean, fechaactualizacion timestamp);
CREATE TABLE IF NOT EXISTS coi.sfe_dato (catalogo integer, datoid integer, descripcion varchar, activo boolean, PRIMARY KEY (catalogo, datoid));

-- One procedure for every catalogue: the entity says which one it is; a list of DatosDto goes to
-- catalogue popciones (Catalogos.Sfe_Evento ... Sfe_TipoFactura).
CREATE OR REPLACE FUNCTION coi.sfe_catalogosinsertupdate(pentidad varchar, popciones integer)
RETURNS TABLE(success integer, data varchar, mensajeerror varchar) LANGUAGE plpgsql AS $$
DECLARE e jsonb := coi.sfe_lista(coi.sfe_entidad(pentidad));
BEGIN
  IF e->0 ? 'codigocaeb' THEN RETURN QUERY SELECT * FROM coi.sfe_guardar('coi.sfe_actividad', e, '{codigocaeb}');
  ELSIF e->0 ? 'descripcionleyenda' THEN RETURN QUERY SELECT * FROM coi.sfe_guardar('coi.sfe_leyenda', e, '{leyendaid}');
  ELSIF e->0 ? 'productoservicioid' THEN RETURN QUERY SELECT * FROM coi.sfe_guardar('coi.sfe_productoservicio', e, '{codigoactividad,productoservicioid}');
  ELSIF e->0 ? 'catalogoid' THEN RETURN QUERY SELECT * FROM coi.sfe_guardar('coi.sfe_catalogo', e, '{catalogoid}');
  ELSE
    RETURN QUERY SELECT * FROM coi.sfe_guardar('coi.sfe_dato',
      (SELECT coalesce(jsonb_agg(x || jsonb_build_object('catalogo', popciones)), '[]') FROM jsonb_array_elements(e) AS x), '{catalogo,datoid}');
  END IF;
END $$;

CREATE OR REPLACE FUNCTION coi.sfe_catalogoactividadesconsultas(pbusqueda varchar, popciones integer, pactivo boolean)
RETURNS TABLE(codigocaeb varchar, descripcion varchar, tipoactividad varchar, activo boolean) LANGUAGE sql AS $$
  SELECT codigocaeb, descripcion, tipoactividad, activo FROM coi.sfe_actividad
  WHERE (pbusqueda = '' OR codigocaeb = pbusqueda) AND (activo OR NOT pactivo) ORDER BY codigocaeb $$;

CREATE OR REPLACE FUNCTION coi.sfe_catalagosconsultas(pbusqueda varchar, popciones integer, pactivo boolean)
RETURNS TABLE(catalogoid smallint, descripcion varchar, activo boolean, fechaactualizacion timestamp) LANGUAGE sql AS $$
  SELECT catalogoid, descripcion, activo, fechaactualizacion FROM coi.sfe_catalogo
  WHERE (pbusqueda = '' OR catalogoid::text = pbusqueda) AND (activo OR NOT pactivo) ORDER BY catalogoid $$;

CREATE OR REPLACE FUNCTION coi.sfe_catalogoleyendaconsultas(pbusqueda varchar, popciones integer, pactivo boolean)
RETURNS TABLE(leyendaid smallint, codigoactividad varchar, descripcionleyenda varchar, activo boolean) LANGUAGE sql AS $$
  SELECT leyendaid, codigoactividad, descripcionleyenda, activo FROM coi.sfe_leyenda
  WHERE (pbusqueda = '' OR codigoactividad = pbusqueda) AND (activo OR NOT pactivo) ORDER BY leyendaid $$;

CREATE OR REPLACE FUNCTION coi.sfe_catalogoproductosserviciosconsultas(pactividad varchar, pbusqueda varchar, popciones integer, pactivo boolean)
RETURNS TABLE(codigoactividad varchar, productoservicioid integer, descripcionproducto varchar, nandina varchar, activo boolean) LANGUAGE sql AS $$
  SELECT codigoactividad, productoservicioid, descripcionproducto, coalesce(nandina, ''), activo FROM coi.sfe_productoservicio
  WHERE (pactividad = '' OR codigoactividad = pactividad) AND (pbusqueda = '' OR productoservicioid::text = pbusqueda)
    AND (activo OR NOT pactivo) ORDER BY codigoactividad, productoservicioid $$;

-- The thirteen SIAT lists kept in coi.sfe_dato, one procedure each (DatosRepository).
CREATE OR REPLACE FUNCTION coi.sfe_datosconsultas(pcatalogo integer, pbusqueda varchar, pactivo boolean)
RETURNS TABLE(datoid integer, descripcion varchar, activo boolean) LANGUAGE sql AS $$
  SELECT datoid, descripcion, activo FROM coi.sfe_dato
  WHERE catalogo = pcatalogo AND (pbusqueda = '' OR datoid::text = pbusqueda) AND (activo OR NOT pactivo) ORDER BY datoid $$;

DO $$
DECLARE n text; i integer := 0;
BEGIN
  FOREACH n IN ARRAY ARRAY['evento', 'habitacion', 'mensaje', 'motivosanulacion', 'pais', 'tipopuntoventa', 'documentoidentidad',
    'documentosector', 'tipoemision', 'tipomoneda', 'unidadmedida', 'tipometodopago', 'tipofactura'] LOOP
    i := i + 1;
    EXECUTE format('CREATE OR REPLACE FUNCTION coi.sfe_catalogo%sconsultas(pbusqueda varchar, popciones integer, pactivo boolean)
      RETURNS TABLE(datoid integer, descripcion varchar, activo boolean) LANGUAGE sql AS $f$
      SELECT * FROM coi.sfe_datosconsultas(%s, pbusqueda, pactivo) $f$', n, i);
  END LOOP;
END $$;

-- Catalogue 4 (Catalogos.Sfe_MotivosAnulacion): the SIN's reasons for annulling an invoice, the code
-- that the electronic invoice's annulment (AnulacionFacturaSFE) sends to SIAT.
INSERT INTO coi.sfe_dato (catalogo, datoid, descripcion, activo) VALUES
  (4, 1, 'FACTURA MAL EMITIDA', true),
  (4, 2, 'NOTA DE CREDITO-DEBITO MAL EMITIDA', true),
  (4, 3, 'DATOS DE EMISION INCORRECTOS', true),
  (4, 4, 'FACTURA O NOTA DE CREDITO-DEBITO DEVUELTA', true)
ON CONFLICT DO NOTHING;

-- ---------------------------------------------------------------- warehouses
CREATE TABLE IF NOT EXISTS coi.almacen (codalmacen varchar PRIMARY KEY, descripcionalmacen varchar, activo boolean);

CREATE OR REPLACE FUNCTION coi.almaceninsertupdate(pentidad varchar, popciones integer)
RETURNS TABLE(success integer, data varchar, mensajeerror varchar) LANGUAGE sql AS $$
  SELECT * FROM coi.sfe_guardar('coi.almacen', coi.sfe_entidad(pentidad), '{codalmacen}') $$;

CREATE OR REPLACE FUNCTION coi.almacenconsultas(pbusqueda varchar, popciones integer, pactivo boolean)
RETURNS TABLE(codalmacen varchar, descripcionalmacen varchar) LANGUAGE sql AS $$
  SELECT codalmacen, descripcionalmacen FROM coi.almacen
  WHERE (pbusqueda = '' OR codalmacen = pbusqueda) AND (activo OR NOT pactivo) ORDER BY codalmacen $$;

-- Value of field n in a filter written as "1_a|2_b|3_c" (pBusqueda of the stock procedures).
CREATE OR REPLACE FUNCTION coi.sfe_filtro(pbusqueda varchar, n integer) RETURNS varchar LANGUAGE sql IMMUTABLE AS $$
  SELECT coalesce((SELECT substr(x, length(n::text) + 2) FROM unnest(string_to_array(pbusqueda, '|')) AS x
                   WHERE x LIKE n || '\_%' LIMIT 1), '') $$;

-- ---------------------------------------------------------------- points of sale
CREATE TABLE IF NOT EXISTS coi.sfe_puntoventa (puntoventaid integer PRIMARY KEY, descripcion varchar, tipopuntoventaid integer, activo boolean);

CREATE OR REPLACE FUNCTION dbo.sppuntoventainsertupdate(pentidad varchar, popciones integer)
RETURNS TABLE(success integer, data varchar, mensajeerror varchar) LANGUAGE sql AS $$
  SELECT * FROM coi.sfe_guardar('coi.sfe_puntoventa', coi.sfe_entidad(pentidad), '{puntoventaid}') $$;

CREATE OR REPLACE FUNCTION coi.sfe_puntoventaconsultas(pbusqueda varchar, popciones integer, pactivo boolean)
RETURNS TABLE(puntoventaid integer, descripcion varchar, tipopuntoventaid integer, activo boolean) LANGUAGE sql AS $$
  SELECT puntoventaid, descripcion, tipopuntoventaid, activo FROM coi.sfe_puntoventa
  WHERE (pbusqueda = '' OR puntoventaid::text = pbusqueda) AND (activo OR NOT pactivo) ORDER BY puntoventaid $$;

-- ---------------------------------------------------------------- cashiers
CREATE TABLE IF NOT EXISTS coi.sfe_cajero (
  nrohablitacioncajero integer PRIMARY KEY, codusuariocajero varchar, activo boolean, terminal varchar, fechahora timestamp,
  montoinicio numeric, codusuario varchar, cerrado boolean, fechahoracerrado timestamp, declaradobs numeric, declaradous numeric,
  turno boolean, cotizcompra numeric, diferencia numeric, atencionmesa boolean, gastobs numeric, tarjeta numeric, puntoventaid integer);

CREATE OR REPLACE FUNCTION dbo.sfe_cajerosinsertupdate(pentidad varchar, popciones integer)
RETURNS TABLE(success integer, data varchar, mensajeerror varchar) LANGUAGE sql AS $$
  SELECT * FROM coi.sfe_guardar('coi.sfe_cajero', coi.sfe_entidad(pentidad), '{nrohablitacioncajero}') $$;

-- 1 the cashier openings, 2 the open one of user pbusqueda, 3 whether opening pbusqueda is still open.
CREATE OR REPLACE FUNCTION coi.sfe_cajerosconsultas(pbusqueda varchar, popciones integer, pactivo boolean)
RETURNS refcursor LANGUAGE plpgsql AS $$
DECLARE c refcursor;
BEGIN
  IF popciones = 2 THEN
    OPEN c FOR SELECT j.nrohablitacioncajero, j.codusuariocajero, j.codusuariocajero AS nombre, coalesce(j.terminal, ''), j.fechahora,
      coalesce(j.turno, false), coalesce(p.descripcion, '') AS puntoventa, coalesce(j.puntoventaid, 0) AS puntoventaid, coalesce(j.cotizcompra, 0)
      FROM coi.sfe_cajero j LEFT JOIN coi.sfe_puntoventa p ON p.puntoventaid = j.puntoventaid
      WHERE j.codusuariocajero = pbusqueda AND NOT j.cerrado AND (j.activo OR NOT pactivo) ORDER BY j.nrohablitacioncajero DESC;
  ELSIF popciones = 3 THEN
    OPEN c FOR SELECT CASE WHEN count(*) > 0 THEN 0 ELSE 1 END, ''::varchar,
      CASE WHEN count(*) > 0 THEN '' ELSE 'La habilitacion de cajero ' || pbusqueda || ' no esta abierta' END::varchar
      FROM coi.sfe_cajero WHERE nrohablitacioncajero::text = pbusqueda AND NOT cerrado;
  ELSE
    OPEN c FOR SELECT nrohablitacioncajero, codusuariocajero, activo, terminal, fechahora, montoinicio, codusuario, cerrado,
      coalesce(fechahoracerrado, fechahora), declaradobs, declaradous, turno, cotizcompra, diferencia, atencionmesa, gastobs, tarjeta
      FROM coi.sfe_cajero WHERE (pbusqueda = '' OR codusuariocajero = pbusqueda) AND (activo OR NOT pactivo) ORDER BY nrohablitacioncajero;
  END IF;
  RETURN c;
END $$;

-- ---------------------------------------------------------------- CUIS and CUFD
CREATE TABLE IF NOT EXISTS coi.sfe_cuis (
  sucursalid integer, cuisid integer PRIMARY KEY, codigosucursal integer, puntoventaid integer, sistemaid smallint,
  codigomodalidad smallint, codigocuis varchar, fechavigencia timestamp, activo boolean);

-- 1 insert, 2 update, 3 deactivate the CUIS given, 4 deactivate the branch/point of sale's active CUIS.
CREATE OR REPLACE FUNCTION coi.sfe_cuisinsertupdate(pentidad varchar, popciones integer)
RETURNS TABLE(success integer, data varchar, mensajeerror varchar) LANGUAGE plpgsql AS $$
DECLARE e jsonb := coi.sfe_entidad(pentidad);
BEGIN
  IF popciones IN (1, 2) THEN
    IF popciones = 1 AND coalesce((e->>'cuisid')::int, 0) = 0 THEN
      e := e || jsonb_build_object('cuisid', (SELECT coalesce(max(cuisid), 0) + 1 FROM coi.sfe_cuis));
    END IF;
    RETURN QUERY SELECT * FROM coi.sfe_guardar('coi.sfe_cuis', e, '{cuisid}');
    RETURN;
  ELSIF popciones = 3 THEN
    UPDATE coi.sfe_cuis SET activo = false WHERE cuisid = (e->>'cuisid')::int;
  ELSIF popciones = 4 THEN
    UPDATE coi.sfe_cuis SET activo = false WHERE activo AND sucursalid = (e->>'sucursalid')::int AND puntoventaid = (e->>'puntoventaid')::int;
  END IF;
  RETURN QUERY SELECT 0, ''::varchar, ''::varchar;
END $$;

CREATE OR REPLACE FUNCTION coi.sfe_cuisconsultas(pbusqueda varchar, popciones integer, pactivo boolean)
RETURNS TABLE(sucursalid integer, cuisid integer, codigosucursal integer, puntoventaid integer, sistemaid smallint,
  codigomodalidad smallint, codigocuis varchar, fechavigencia timestamp, activo boolean) LANGUAGE sql AS $$
  SELECT sucursalid, cuisid, codigosucursal, puntoventaid, sistemaid, codigomodalidad, codigocuis, fechavigencia, activo
  FROM coi.sfe_cuis WHERE (pbusqueda = '' OR sucursalid::text = pbusqueda) AND (activo OR NOT pactivo) ORDER BY cuisid DESC $$;

CREATE TABLE IF NOT EXISTS coi.sfe_cufd (
  sucursalid integer, cufdid integer PRIMARY KEY, codigosucursal integer, puntoventaid integer, cuisid integer, codigocufd varchar,
  codigocontrol varchar, direccion varchar, fechavigencia timestamp, activo boolean, fecha timestamp, fecharegistro timestamp);

-- 1 insert, 2 update, 3 deactivate every CUFD past its validity, 4 deactivate the branch/point of
-- sale's active CUFD, 6 enable again the CUFD given (the previous one).
CREATE OR REPLACE FUNCTION coi.sfe_cufdinsertupdate(pentidad varchar, popciones integer)
RETURNS TABLE(success integer, data varchar, mensajeerror varchar) LANGUAGE plpgsql AS $$
DECLARE e jsonb := coi.sfe_entidad(pentidad);
BEGIN
  IF popciones IN (1, 2) THEN
    IF popciones = 1 AND coalesce((e->>'cufdid')::int, 0) = 0 THEN
      e := e || jsonb_build_object('cufdid', (SELECT coalesce(max(cufdid), 0) + 1 FROM coi.sfe_cufd));
    END IF;
    RETURN QUERY SELECT * FROM coi.sfe_guardar('coi.sfe_cufd', e, '{cufdid}');
    RETURN;
  ELSIF popciones = 3 THEN
    UPDATE coi.sfe_cufd SET activo = false WHERE activo AND fechavigencia < localtimestamp;
  ELSIF popciones = 4 THEN
    UPDATE coi.sfe_cufd SET activo = false WHERE activo AND sucursalid = (e->>'sucursalid')::int AND puntoventaid = (e->>'puntoventaid')::int;
  ELSIF popciones = 6 THEN
    UPDATE coi.sfe_cufd SET activo = true WHERE cufdid = (e->>'cufdid')::int;
  END IF;
  RETURN QUERY SELECT 0, ''::varchar, ''::varchar;
END $$;

-- 1 the CUFD of branch psucursalid and point of sale pbusqueda; 2 the CUFD of the branch that was
-- valid on date pbusqueda (contingency invoices).
CREATE OR REPLACE FUNCTION coi.sfe_cufdconsultas(pbusqueda varchar, psucursalid integer, popciones integer, pactivo boolean)
RETURNS TABLE(sucursalid integer, cufdid integer, codigosucursal integer, puntoventaid integer, cuisid integer, codigocufd varchar,
  codigocontrol varchar, direccion varchar, fechavigencia timestamp, activo boolean, fecha timestamp, fecharegistro timestamp) LANGUAGE sql AS $$
  SELECT sucursalid, cufdid, codigosucursal, puntoventaid, cuisid, codigocufd, codigocontrol, direccion, fechavigencia, activo, fecha, fecharegistro
  FROM coi.sfe_cufd
  WHERE (psucursalid = 0 OR sucursalid = psucursalid)
    AND CASE WHEN popciones = 2 THEN nullif(pbusqueda, '')::timestamp BETWEEN fecha AND fechavigencia
             ELSE (pbusqueda = '' OR puntoventaid::text = pbusqueda) AND (activo OR NOT pactivo) END
  ORDER BY cufdid DESC $$;

-- ---------------------------------------------------------------- companies
CREATE TABLE IF NOT EXISTS coi.sfe_empresa (
  empresaid serial, nit varchar PRIMARY KEY, nombre varchar, direccion varchar, telefono varchar, activo boolean,
  actividadeconomica varchar, ciudad varchar DEFAULT '', pais varchar DEFAULT 'BOLIVIA');

CREATE OR REPLACE FUNCTION dbo.sfe_empresasinsertupdate(pentidad varchar, popciones integer)
RETURNS TABLE(success integer, data varchar, mensajeerror varchar) LANGUAGE plpgsql AS $$
DECLARE e jsonb := coi.sfe_entidad(pentidad);
BEGIN
  IF popciones = 2 THEN
    UPDATE coi.sfe_empresa SET nombre = e->>'nombre', direccion = e->>'direccion', telefono = e->>'telefono',
      activo = (e->>'activo')::boolean, actividadeconomica = e->>'actividadeconomica' WHERE nit = e->>'nit';
    RETURN QUERY SELECT 0, ''::varchar, ''::varchar;
  ELSE
    RETURN QUERY SELECT * FROM coi.sfe_guardar('coi.sfe_empresa', e, '{nit}');
  END IF;
END $$;

-- 3 the data of the (first active) company; otherwise the companies.
CREATE OR REPLACE FUNCTION coi.sfe_empresasconsultas(pbusqueda varchar, popciones integer, pactivo boolean)
RETURNS refcursor LANGUAGE plpgsql AS $$
DECLARE c refcursor;
BEGIN
  IF popciones = 3 THEN
    OPEN c FOR SELECT empresaid, nombre, nit, direccion, coalesce(ciudad, ''), coalesce(pais, ''), telefono
      FROM coi.sfe_empresa WHERE activo ORDER BY empresaid LIMIT 1;
  ELSE
    OPEN c FOR SELECT nit, nombre, direccion, telefono, activo, actividadeconomica FROM coi.sfe_empresa
      WHERE (pbusqueda = '' OR nit = pbusqueda) AND (activo OR NOT pactivo) ORDER BY empresaid;
  END IF;
  RETURN c;
END $$;

-- ---------------------------------------------------------------- signing certificate, systems, tokens
CREATE TABLE IF NOT EXISTS coi.sfe_firmadigital (
  firmaid integer PRIMARY KEY, empresa varchar, fechainicio timestamp, fechaexpiracion timestamp, activo boolean,
  sucursalid integer, fechaejecucion timestamp);

CREATE OR REPLACE FUNCTION coi.sfe_firmadigitalinsertupdate(pentidad varchar, popciones integer)
RETURNS TABLE(success integer, data varchar, mensajeerror varchar) LANGUAGE plpgsql AS $$
DECLARE e jsonb := coi.sfe_entidad(pentidad);
BEGIN
  IF popciones = 1 AND coalesce((e->>'firmaid')::int, 0) = 0 THEN
    e := e || jsonb_build_object('firmaid', (SELECT coalesce(max(firmaid), 0) + 1 FROM coi.sfe_firmadigital));
  END IF;
  RETURN QUERY SELECT * FROM coi.sfe_guardar('coi.sfe_firmadigital', e, '{firmaid}');
END $$;

CREATE OR REPLACE FUNCTION coi.sfe_firmadigitalconsultas(popciones integer, pactivo boolean, pbusqueda varchar)
RETURNS TABLE(firmaid integer, empresa varchar, fechainicio timestamp, fechaexpiracion timestamp, activo boolean,
  sucursalid integer, fechaejecucion timestamp) LANGUAGE sql AS $$
  SELECT firmaid, empresa, fechainicio, fechaexpiracion, activo, sucursalid, fechaejecucion FROM coi.sfe_firmadigital
  WHERE (pbusqueda = '' OR empresa = pbusqueda) AND (activo OR NOT pactivo) ORDER BY firmaid DESC $$;

CREATE TABLE IF NOT EXISTS coi.sfe_sistema (
  sistemaid smallint PRIMARY KEY, nitempresa bigint, codigosistema varchar, nombre varchar, version varchar, activo boolean);

CREATE OR REPLACE FUNCTION coi.sfe_sistemasimpuestosinternosinsertupdate(pentidad varchar, popciones integer)
RETURNS TABLE(success integer, data varchar, mensajeerror varchar) LANGUAGE sql AS $$
  SELECT * FROM coi.sfe_guardar('coi.sfe_sistema', coi.sfe_entidad(pentidad), '{sistemaid}') $$;

CREATE OR REPLACE FUNCTION coi.sfe_sistemasimpuestosinternosconsultas(pbusqueda varchar, popciones integer, pactivo boolean)
RETURNS TABLE(sistemaid smallint, nitempresa bigint, codigosistema varchar, nombre varchar, version varchar, activo boolean) LANGUAGE sql AS $$
  SELECT sistemaid, nitempresa, codigosistema, nombre, version, activo FROM coi.sfe_sistema
  WHERE (pbusqueda = '' OR sistemaid::text = pbusqueda) AND (activo OR NOT pactivo) ORDER BY sistemaid $$;

CREATE TABLE IF NOT EXISTS coi.sfe_token (
  tokenid integer PRIMARY KEY, sistemaid smallint, token varchar, fechainicio timestamp, fechaexpiracion timestamp, activo boolean);

-- 1 insert, 2 update, 3 deactivate the system's active tokens.
CREATE OR REPLACE FUNCTION coi.sfe_tokensistemasinsertupdate(pentidad varchar, popciones integer)
RETURNS TABLE(success integer, data varchar, mensajeerror varchar) LANGUAGE plpgsql AS $$
DECLARE e jsonb := coi.sfe_entidad(pentidad);
BEGIN
  IF popciones = 3 THEN
    UPDATE coi.sfe_token SET activo = false WHERE activo AND sistemaid = (e->>'sistemaid')::smallint;
    RETURN QUERY SELECT 0, ''::varchar, ''::varchar;
    RETURN;
  END IF;
  IF popciones = 1 AND coalesce((e->>'tokenid')::int, 0) = 0 THEN
    e := e || jsonb_build_object('tokenid', (SELECT coalesce(max(tokenid), 0) + 1 FROM coi.sfe_token));
  END IF;
  RETURN QUERY SELECT * FROM coi.sfe_guardar('coi.sfe_token', e, '{tokenid}');
END $$;

CREATE OR REPLACE FUNCTION coi.sfe_tokensistemasconsultas(popciones integer, pactivo boolean, pbusqueda varchar)
RETURNS TABLE(tokenid integer, sistemaid smallint, token varchar, fechainicio timestamp, fechaexpiracion timestamp, activo boolean) LANGUAGE sql AS $$
  SELECT tokenid, sistemaid, token, fechainicio, fechaexpiracion, activo FROM coi.sfe_token
  WHERE (pbusqueda = '' OR sistemaid::text = pbusqueda) AND (activo OR NOT pactivo) ORDER BY tokenid DESC $$;

-- ---------------------------------------------------------------- unit homologation
CREATE TABLE IF NOT EXISTS coi.sfe_homologacionunidad (unidadidsin integer, unidadid varchar PRIMARY KEY, activo boolean);

CREATE OR REPLACE FUNCTION coi.sfe_homologacionunidadesinsertupdate(pentidad varchar, popciones integer)
RETURNS TABLE(success integer, data varchar, mensajeerror varchar) LANGUAGE sql AS $$
  SELECT * FROM coi.sfe_guardar('coi.sfe_homologacionunidad', coi.sfe_entidad(pentidad), '{unidadid}') $$;

-- 1 the homologated units, 2 SIN and local code with descriptions, 3 with the SIN description,
-- 4 the products with their unit (SIN unit descriptions: catalogue 11, Sfe_UnidadMedida).
CREATE OR REPLACE FUNCTION coi.sfe_homologacionunidadesconsultas(pbusqueda varchar, popciones integer, pactivo boolean)
RETURNS refcursor LANGUAGE plpgsql AS $$
DECLARE c refcursor;
BEGIN
  IF popciones = 2 THEN
    OPEN c FOR SELECT h.unidadidsin::varchar, coalesce(d.descripcion, ''), h.unidadid, h.unidadid
      FROM coi.sfe_homologacionunidad h LEFT JOIN coi.sfe_dato d ON d.catalogo = 11 AND d.datoid = h.unidadidsin
      WHERE (pbusqueda = '' OR h.unidadid = pbusqueda) AND (h.activo OR NOT pactivo) ORDER BY h.unidadid;
  ELSIF popciones = 3 THEN
    OPEN c FOR SELECT h.unidadidsin, h.unidadid, h.activo, coalesce(d.descripcion, '')
      FROM coi.sfe_homologacionunidad h LEFT JOIN coi.sfe_dato d ON d.catalogo = 11 AND d.datoid = h.unidadidsin
      WHERE (pbusqueda = '' OR h.unidadid = pbusqueda) AND (h.activo OR NOT pactivo) ORDER BY h.unidadid;
  ELSIF popciones = 4 THEN
    OPEN c FOR SELECT p.cod_producto, p.articulo, p.cod_unidad, h.unidadidsin
      FROM coi.stockproducto p JOIN coi.sfe_homologacionunidad h ON h.unidadid = p.cod_unidad
      WHERE (pbusqueda = '' OR p.cod_producto = pbusqueda) AND (p.activo OR NOT pactivo) ORDER BY p.cod_producto;
  ELSE
    OPEN c FOR SELECT unidadidsin, unidadid, activo FROM coi.sfe_homologacionunidad
      WHERE (pbusqueda = '' OR unidadid = pbusqueda) AND (activo OR NOT pactivo) ORDER BY unidadid;
  END IF;
  RETURN c;
END $$;

-- ---------------------------------------------------------------- change log
CREATE TABLE IF NOT EXISTS coi.modificacionlog (
  logid serial PRIMARY KEY, fecha timestamp DEFAULT localtimestamp, workstation varchar, codsucursal varchar, usuario varchar,
  operacion varchar, descripcion varchar);

CREATE OR REPLACE FUNCTION coi.modificacionlog_insertupdate(pentidad varchar, popciones integer)
RETURNS TABLE(success integer, data varchar, mensajeerror varchar) LANGUAGE sql AS $$
  SELECT * FROM coi.sfe_guardar('coi.modificacionlog', coi.sfe_entidad(pentidad), '{}') $$;

-- The log of branch pbusqueda (all when empty), newest first, as a JSON list in Data.
CREATE OR REPLACE FUNCTION coi.modificacionlogconsultas(pbusqueda varchar, popciones integer, pactivo boolean)
RETURNS TABLE(success integer, data varchar, mensajeerror varchar) LANGUAGE sql AS $$
  SELECT * FROM coi.sfe_respuestalista((SELECT jsonb_agg(to_jsonb(l) ORDER BY l.logid DESC) FROM coi.modificacionlog l
    WHERE pbusqueda = '' OR l.codsucursal = pbusqueda)) $$;

-- ---------------------------------------------------------------- authorization codes
CREATE TABLE IF NOT EXISTS coi.codigoautorizacion (
  codigoautoriza varchar PRIMARY KEY, idregion integer, coiregion integer, tipocodigo integer, activo boolean, fecharegistro timestamp,
  usuarioregistro varchar, utilizado boolean, fechauso timestamp, usuariouso varchar);

CREATE OR REPLACE FUNCTION coi.codigo_autorizacion_add(pentidad varchar, popciones integer)
RETURNS TABLE(success integer, data varchar, mensajeerror varchar) LANGUAGE sql AS $$
  SELECT * FROM coi.sfe_guardar('coi.codigoautorizacion', coi.sfe_entidad(pentidad), '{codigoautoriza}') $$;

CREATE OR REPLACE FUNCTION coi.codigo_autorizacion_suc_add(pentidad varchar, popciones integer)
RETURNS TABLE(success integer, data varchar, mensajeerror varchar) LANGUAGE sql AS $$
  SELECT * FROM coi.sfe_guardar('coi.codigoautorizacion', coi.sfe_entidad(pentidad), '{codigoautoriza}') $$;

-- Marks the code as used.
CREATE OR REPLACE FUNCTION dbo.passis_codigoautorizawebapiinsertupdate(pentidad varchar, popciones integer)
RETURNS TABLE(success integer, data varchar, mensajeerror varchar) LANGUAGE plpgsql AS $$
DECLARE e jsonb := coi.sfe_entidad(pentidad);
BEGIN
  UPDATE coi.codigoautorizacion SET utilizado = true, fechauso = (e->>'fechauso')::timestamp, usuariouso = e->>'usuariouso'
  WHERE codigoautoriza = e->>'codigoautoriza';
  IF NOT FOUND THEN
    RETURN QUERY SELECT 1, ''::varchar, ('El codigo ' || (e->>'codigoautoriza') || ' no existe')::varchar;
  ELSE
    RETURN QUERY SELECT 0, ''::varchar, ''::varchar;
  END IF;
END $$;

CREATE OR REPLACE FUNCTION dbo.passis_codigoautorizawebapiconsultas(pbusqueda varchar, popciones integer)
RETURNS TABLE(success integer, data varchar, mensajeerror varchar) LANGUAGE sql AS $$
  SELECT * FROM coi.sfe_respuestalista((SELECT jsonb_agg(to_jsonb(c) ORDER BY c.fecharegistro) FROM coi.codigoautorizacion c
    WHERE pbusqueda = '' OR c.codigoautoriza = pbusqueda)) $$;

CREATE OR REPLACE FUNCTION coi.codigoautorizacionreporteconsultas(pbusqueda varchar, popciones integer)
RETURNS TABLE(success integer, data varchar, mensajeerror varchar) LANGUAGE sql AS $$
  SELECT * FROM coi.sfe_respuestalista((SELECT jsonb_agg(to_jsonb(c) ORDER BY c.fecharegistro) FROM coi.codigoautorizacion c
    WHERE pbusqueda = '' OR c.usuarioregistro = pbusqueda OR c.usuariouso = pbusqueda)) $$;

-- Success 0 when code pbusqueda is active and not used yet.
CREATE OR REPLACE FUNCTION coi.verificacodigoconsultas(pbusqueda varchar, popciones integer)
RETURNS TABLE(success integer, data varchar, mensajeerror varchar) LANGUAGE sql AS $$
  SELECT CASE WHEN count(*) > 0 THEN 0 ELSE 1 END, coalesce(jsonb_agg(to_jsonb(c)), '[]')::varchar,
    CASE WHEN count(*) > 0 THEN '' ELSE 'Codigo de autorizacion no valido o ya utilizado' END::varchar
  FROM coi.codigoautorizacion c WHERE c.codigoautoriza = pbusqueda AND c.activo AND NOT coalesce(c.utilizado, false) $$;

-- ---------------------------------------------------------------- institutional employees
CREATE TABLE IF NOT EXISTS dbo.empleadoinstitucional (codempinstitucional varchar PRIMARY KEY, codcliente varchar, totalconsumido numeric DEFAULT 0);

-- Adds the sale to what the employee has consumed.
CREATE OR REPLACE FUNCTION dbo.paempleadosinstitucionaleswebapiinsertupdate(pentidad varchar, popciones integer)
RETURNS TABLE(success integer, data varchar, mensajeerror varchar) LANGUAGE plpgsql AS $$
DECLARE e jsonb := coi.sfe_entidad(pentidad);
BEGIN
  INSERT INTO dbo.empleadoinstitucional AS t (codempinstitucional, codcliente, totalconsumido)
  VALUES (e->>'codempinstitucional', e->>'codcliente', (e->>'totalventa')::numeric)
  ON CONFLICT (codempinstitucional) DO UPDATE SET totalconsumido = t.totalconsumido + excluded.totalconsumido, codcliente = excluded.codcliente;
  RETURN QUERY SELECT 0, ''::varchar, ''::varchar;
END $$;

CREATE OR REPLACE FUNCTION dbo.paempleadosinstitucionaleswebapiconsultas(pbusqueda varchar, popciones integer)
RETURNS TABLE(success integer, data varchar, mensajeerror varchar) LANGUAGE sql AS $$
  SELECT * FROM coi.sfe_respuestalista((SELECT jsonb_agg(to_jsonb(x)) FROM dbo.empleadoinstitucional x
    WHERE pbusqueda = '' OR x.codempinstitucional = pbusqueda OR x.codcliente = pbusqueda)) $$;

-- ---------------------------------------------------------------- vouchers
CREATE TABLE IF NOT EXISTS dbo.valesliberados (
  codreferencia varchar, codvale integer, codtipovale varchar, codcliente varchar, numliberado integer, valor double precision,
  fechainicio timestamp, fechaexpiracion timestamp, autorizado boolean, anulado boolean, sucursales boolean, canjeado boolean,
  numcanje integer, codusuario varchar, facturarespaldo integer, fechafactura timestamp, codsucursalcanjeado varchar,
  numautorizfactemitida varchar, observacion varchar, codvaleqr varchar PRIMARY KEY, descuento integer);

-- Records the QR voucher as redeemed; a voucher already redeemed is refused.
CREATE OR REPLACE FUNCTION dbo.passis_valesliberadoswebapiinsertupdate(pentidad varchar, popciones integer)
RETURNS TABLE(success integer, data varchar, mensajeerror varchar) LANGUAGE plpgsql AS $$
DECLARE e jsonb := coi.sfe_entidad(pentidad);
BEGIN
  IF EXISTS (SELECT 1 FROM dbo.valesliberados WHERE codvaleqr = e->>'codvaleqr' AND canjeado) THEN
    RETURN QUERY SELECT 1, ''::varchar, ('El vale ' || (e->>'codvaleqr') || ' ya fue canjeado')::varchar;
    RETURN;
  END IF;
  RETURN QUERY SELECT * FROM coi.sfe_guardar('dbo.valesliberados', e || '{"canjeado": true}', '{codvaleqr}');
END $$;

CREATE OR REPLACE FUNCTION dbo.passis_valesliberadoswebapiconsultas(pbusqueda varchar, popciones integer)
RETURNS TABLE(success integer, data varchar, mensajeerror varchar) LANGUAGE sql AS $$
  SELECT * FROM coi.sfe_respuestalista((SELECT jsonb_agg(to_jsonb(v)) FROM dbo.valesliberados v
    WHERE pbusqueda = '' OR v.codvaleqr = pbusqueda OR v.codreferencia = pbusqueda)) $$;

-- ---------------------------------------------------------------- stock: supplies, products, ICE products
CREATE TABLE IF NOT EXISTS coi.stockinsumo (
  codigo varchar PRIMARY KEY, cod_insumo_padre varchar, activo boolean, articulo varchar, precio numeric, unidad varchar,
  cod_sap varchar, activo_detalle boolean, saldoactual numeric);

CREATE OR REPLACE FUNCTION coi.sfe_stockinsumoinsertupdate(pentidad varchar, popciones integer)
RETURNS TABLE(success integer, data varchar, mensajeerror varchar) LANGUAGE sql AS $$
  SELECT * FROM coi.sfe_guardar('coi.stockinsumo', coi.sfe_entidad(pentidad), '{codigo}') $$;

-- 1 supplies, 2 families (supplies without parent), 3 and 6 with balance, 4 warehouses, 5 SAP codes,
-- 7 supply with its parent (short date), 8 with its equivalence (parent code).
CREATE OR REPLACE FUNCTION coi.stockinsumoconsultas(pbusqueda varchar, popciones integer, pactivo boolean)
RETURNS refcursor LANGUAGE plpgsql AS $$
DECLARE c refcursor;
BEGIN
  IF popciones = 2 THEN
    OPEN c FOR SELECT codigo, articulo FROM coi.stockinsumo
      WHERE coalesce(cod_insumo_padre, '') = '' AND (activo OR NOT pactivo) ORDER BY codigo;
  ELSIF popciones IN (3, 6) THEN
    OPEN c FOR SELECT codigo, articulo, coalesce(cod_sap, ''), unidad, coalesce(saldoactual, 0) FROM coi.stockinsumo
      WHERE (pbusqueda = '' OR codigo = pbusqueda OR cod_sap = pbusqueda) AND (activo OR NOT pactivo) ORDER BY codigo;
  ELSIF popciones = 4 THEN
    OPEN c FOR SELECT codalmacen, descripcionalmacen FROM coi.almacen WHERE activo OR NOT pactivo ORDER BY codalmacen;
  ELSIF popciones = 5 THEN
    OPEN c FOR SELECT codigo, articulo, coalesce(cod_sap, ''), unidad FROM coi.stockinsumo
      WHERE (pbusqueda = '' OR codigo = pbusqueda OR cod_sap = pbusqueda) AND (activo OR NOT pactivo) ORDER BY codigo;
  ELSIF popciones = 7 THEN
    OPEN c FOR SELECT i.codigo, i.articulo, i.unidad, coalesce(i.cod_sap, ''), p.codigo, p.articulo, p.unidad, coalesce(p.cod_sap, ''),
        coalesce(i.saldoactual, 0)
      FROM coi.stockinsumo i JOIN coi.stockinsumo p ON p.codigo = i.cod_insumo_padre
      WHERE (pbusqueda = '' OR i.codigo = pbusqueda) AND (i.activo OR NOT pactivo) ORDER BY i.codigo;
  ELSIF popciones = 8 THEN
    OPEN c FOR SELECT codigo, articulo, coalesce(cod_insumo_padre, ''), coalesce(cod_sap, ''), unidad, coalesce(saldoactual, 0)
      FROM coi.stockinsumo WHERE (pbusqueda = '' OR codigo = pbusqueda) AND (activo OR NOT pactivo) ORDER BY codigo;
  ELSE
    OPEN c FOR SELECT codigo, coalesce(cod_insumo_padre, ''), articulo, activo, precio, unidad, activo_detalle, coalesce(cod_sap, '')
      FROM coi.stockinsumo WHERE (pbusqueda = '' OR codigo = pbusqueda) AND (activo OR NOT pactivo) ORDER BY codigo;
  END IF;
  RETURN c;
END $$;

-- Balances of the supplies for the branch in field 2 of the filter ("1_date|2_branch|3_").
CREATE OR REPLACE FUNCTION coi.stockinsumosaldoactualconsultas(pbusqueda varchar, popciones integer, pactivo boolean)
RETURNS TABLE(familia varchar, cod_insumo varchar, articulo varchar, unidad varchar, cantidad numeric, cod_sap varchar,
  stock_maximo numeric, stock_minimo numeric, cod_sucursal varchar) LANGUAGE sql AS $$
  SELECT coalesce(p.articulo, ''), i.codigo, i.articulo, i.unidad, coalesce(i.saldoactual, 0), coalesce(i.cod_sap, ''), 0::numeric, 0::numeric,
    coi.sfe_filtro(pbusqueda, 2)
  FROM coi.stockinsumo i LEFT JOIN coi.stockinsumo p ON p.codigo = i.cod_insumo_padre
  WHERE (i.activo OR NOT pactivo) ORDER BY i.codigo $$;

CREATE TABLE IF NOT EXISTS coi.stockproducto (
  cod_producto varchar PRIMARY KEY, cod_producto_padre varchar, activo boolean, articulo varchar, precio numeric, cod_unidad varchar,
  cod_sap varchar, cantidad_referencia integer, extra boolean, refrigerio boolean, precio_detalle numeric, cod_unidad_detalle varchar,
  equivalencia_detalle numeric, activo_detalle boolean, cant_promocion numeric, precio_mayorista numeric, codigo_barra varchar);
CREATE TABLE IF NOT EXISTS coi.stockproductopackprecio (cod_producto varchar, cod_insumo varchar, precio numeric, PRIMARY KEY (cod_producto, cod_insumo));

CREATE OR REPLACE FUNCTION coi.sfe_stockproductoinsertupdate(pentidad varchar, popciones integer)
RETURNS TABLE(success integer, data varchar, mensajeerror varchar) LANGUAGE sql AS $$
  SELECT * FROM coi.sfe_guardar('coi.stockproducto', coi.sfe_entidad(pentidad), '{cod_producto}') $$;

-- 1 and 2 the products, 3 with their SAP code and unit (goods received).
CREATE OR REPLACE FUNCTION coi.stockproductoconsultas(pbusqueda varchar, popciones integer, pactivo boolean)
RETURNS refcursor LANGUAGE plpgsql AS $$
DECLARE c refcursor;
BEGIN
  IF popciones = 3 THEN
    OPEN c FOR SELECT cod_producto, articulo, coalesce(cod_sap, ''), coalesce(cod_unidad, '') FROM coi.stockproducto
      WHERE (pbusqueda = '' OR cod_producto = pbusqueda) AND (activo OR NOT pactivo) ORDER BY cod_producto;
  ELSE
    OPEN c FOR SELECT cod_producto, coalesce(cod_producto_padre, ''), activo, articulo FROM coi.stockproducto
      WHERE (pbusqueda = '' OR cod_producto = pbusqueda) AND (activo OR NOT pactivo) ORDER BY cod_producto;
  END IF;
  RETURN c;
END $$;

CREATE OR REPLACE FUNCTION coi.stockproductomasivoconsultas(pbusqueda varchar, popciones integer, pactivo boolean)
RETURNS TABLE(productocoi varchar, codigosap varchar, articulo varchar) LANGUAGE sql AS $$
  SELECT cod_producto, coalesce(cod_sap, ''), articulo FROM coi.stockproducto
  WHERE (pbusqueda = '' OR cod_producto = pbusqueda OR cod_sap = pbusqueda) AND (activo OR NOT pactivo) ORDER BY cod_producto $$;

-- Bulk loads from a spreadsheet: 1 products, 2 supplies, 3 prices, 4 active flag, 5 pack prices;
-- 6 to 9 check the sheet and answer Success 1 with the rows that fail.
CREATE OR REPLACE FUNCTION coi.stockproductomasivoinsertupdate(pentidad varchar, popciones integer, pusuario varchar)
RETURNS TABLE(success integer, data varchar, mensajeerror varchar) LANGUAGE plpgsql AS $$
DECLARE e jsonb := coi.sfe_lista(coi.sfe_entidad(pentidad)); fallas text;
BEGIN
  IF popciones = 1 THEN
    INSERT INTO coi.stockproducto (cod_producto, cod_producto_padre, activo, articulo, precio, precio_mayorista, cod_sap, equivalencia_detalle, codigo_barra)
    SELECT x->>'codigosap', x->>'familiaproductocoi', true, x->>'articulo', (x->>'preciounitario')::numeric, (x->>'preciomayorista')::numeric,
      x->>'codigosap', (x->>'equivalencia')::numeric, x->>'codigobarra' FROM jsonb_array_elements(e) AS x
    ON CONFLICT (cod_producto) DO NOTHING;
  ELSIF popciones = 2 THEN
    INSERT INTO coi.stockinsumo (codigo, activo, articulo, precio, cod_sap, saldoactual)
    SELECT x->>'codigoinsumo', true, x->>'nombreinsumo', (x->>'precioinsumo')::numeric, x->>'codigosapinsumo', 0 FROM jsonb_array_elements(e) AS x
    ON CONFLICT (codigo) DO NOTHING;
  ELSIF popciones = 3 THEN
    UPDATE coi.stockproducto p SET precio = (x->>'preciounitario')::numeric, precio_mayorista = (x->>'preciomayorista')::numeric
    FROM jsonb_array_elements(e) AS x WHERE p.cod_producto = x->>'productocoi';
  ELSIF popciones = 4 THEN
    UPDATE coi.stockproducto p SET activo = (x->>'activo')::boolean FROM jsonb_array_elements(e) AS x WHERE p.cod_producto = x->>'productocoi';
  ELSIF popciones = 5 THEN
    INSERT INTO coi.stockproductopackprecio AS t (cod_producto, cod_insumo, precio)
    SELECT x->>'productocoi', x->>'insumocoi', (x->>'precio')::numeric FROM jsonb_array_elements(e) AS x
    ON CONFLICT (cod_producto, cod_insumo) DO UPDATE SET precio = excluded.precio;
  ELSE
    SELECT string_agg(coalesce(x->>'codigosapinsumo', x->>'codigosap', ''), ', ') INTO fallas FROM jsonb_array_elements(e) AS x
    WHERE CASE popciones
      WHEN 6 THEN EXISTS (SELECT 1 FROM coi.stockinsumo WHERE cod_sap = x->>'codigosapinsumo')
      WHEN 7 THEN EXISTS (SELECT 1 FROM coi.stockproducto WHERE cod_sap = x->>'codigosap')
      WHEN 8 THEN coalesce((x->>'preciounitario')::numeric, 0) <= 0
      ELSE NOT EXISTS (SELECT 1 FROM coi.stockinsumo WHERE cod_sap = x->>'codigosapinsumo') END;
    IF fallas IS NOT NULL THEN
      RETURN QUERY SELECT 1, ''::varchar, ('Filas observadas: ' || fallas)::varchar;
      RETURN;
    END IF;
  END IF;
  RETURN QUERY SELECT 0, ''::varchar, ''::varchar;
END $$;

CREATE TABLE IF NOT EXISTS coi.stockproductoice (
  codproducto varchar PRIMARY KEY, codice varchar, cantidadice numeric, codunidad varchar, equivalencia numeric, activo boolean);

CREATE OR REPLACE FUNCTION dbo.sfe_stockproductoiceinsertupdate(pentidad varchar, popciones integer)
RETURNS TABLE(success integer, data varchar, mensajeerror varchar) LANGUAGE sql AS $$
  SELECT * FROM coi.sfe_guardar('coi.stockproductoice', coi.sfe_entidad(pentidad), '{codproducto}') $$;

-- 1 the ICE settings of the products, 2 the ICE each product carries (specific amount per litre, percentage).
CREATE OR REPLACE FUNCTION coi.sfe_stockproductoiceconsultas(pbusqueda varchar, popciones integer, pactivo boolean)
RETURNS refcursor LANGUAGE plpgsql AS $$
DECLARE c refcursor;
BEGIN
  IF popciones = 2 THEN
    OPEN c FOR SELECT codproducto, cantidadice, equivalencia, cantidadice * equivalencia, 0::numeric FROM coi.stockproductoice
      WHERE (pbusqueda = '' OR codproducto = pbusqueda) AND (activo OR NOT pactivo) ORDER BY codproducto;
  ELSE
    OPEN c FOR SELECT codproducto, codice, cantidadice, codunidad, equivalencia, activo FROM coi.stockproductoice
      WHERE (pbusqueda = '' OR codproducto = pbusqueda) AND (activo OR NOT pactivo) ORDER BY codproducto;
  END IF;
  RETURN c;
END $$;

-- ---------------------------------------------------------------- transfers between branches
CREATE TABLE IF NOT EXISTS coi.transferencia (
  num_operacion_transferencia integer, cod_insumo varchar, cantidad numeric, fecha timestamp, suc_recibe varchar, suc_sale varchar,
  cod_usuario_sale varchar, confirmado boolean, cod_motivo varchar, cod_usuario_recibe varchar, referencia varchar, saldo_actual numeric,
  recibido numeric, turno boolean, cod_seccion_invent varchar, fecha_recibe timestamp, PRIMARY KEY (num_operacion_transferencia, cod_insumo));

-- 1 a new transfer (numbered here when it comes with 0), 2 its update (reception).
CREATE OR REPLACE FUNCTION coi.transferenciainsertupdate(pentidad varchar, popciones integer)
RETURNS TABLE(success integer, data varchar, mensajeerror varchar) LANGUAGE plpgsql AS $$
DECLARE e jsonb := coi.sfe_lista(coi.sfe_entidad(pentidad)); n integer;
BEGIN
  IF popciones = 1 AND coalesce((e->0->>'num_operacion_transferencia')::int, 0) = 0 THEN
    n := (SELECT coalesce(max(num_operacion_transferencia), 0) + 1 FROM coi.transferencia);
    e := (SELECT jsonb_agg(x || jsonb_build_object('num_operacion_transferencia', n)) FROM jsonb_array_elements(e) AS x);
  END IF;
  RETURN QUERY SELECT g.success, coalesce((e->0->>'num_operacion_transferencia'), '')::varchar, g.mensajeerror
    FROM coi.sfe_guardar('coi.transferencia', e, '{num_operacion_transferencia,cod_insumo}') g;
END $$;

-- 1 the transfer lines (pbusqueda: transfer number), 2 the transfers still to be received by branch pbusqueda.
CREATE OR REPLACE FUNCTION coi.transferenciasconsultas(pbusqueda varchar, popciones integer, pactivo boolean)
RETURNS refcursor LANGUAGE plpgsql AS $$
DECLARE c refcursor;
BEGIN
  IF popciones = 2 THEN
    OPEN c FOR SELECT num_operacion_transferencia, max(suc_sale), to_char(min(fecha), 'DD/MM/YYYY')
      FROM coi.transferencia WHERE NOT coalesce(confirmado, false) AND (pbusqueda = '' OR suc_recibe = pbusqueda)
      GROUP BY num_operacion_transferencia ORDER BY 1;
  ELSE
    OPEN c FOR SELECT to_char(t.fecha, 'DD/MM/YYYY'), t.num_operacion_transferencia,
        CASE WHEN coalesce(t.confirmado, false) THEN 'RECIBIDA' ELSE 'ENVIADA' END::varchar, t.cod_insumo, coalesce(i.cod_sap, ''),
        coalesce(i.articulo, ''), coalesce(i.unidad, ''), coalesce(t.saldo_actual, 0), t.cantidad, coalesce(t.recibido, 0), coalesce(t.cod_motivo, ''),
        coalesce(to_char(t.fecha_recibe, 'DD/MM/YYYY'), ''), t.suc_sale, t.suc_recibe, coalesce(t.confirmado, false)
      FROM coi.transferencia t LEFT JOIN coi.stockinsumo i ON i.codigo = t.cod_insumo
      WHERE pbusqueda = '' OR t.num_operacion_transferencia::text = pbusqueda ORDER BY t.num_operacion_transferencia, t.cod_insumo;
  END IF;
  RETURN c;
END $$;

-- The transfers not yet confirmed, as a JSON list for the web API.
CREATE OR REPLACE FUNCTION dbo.passis_transferenciaswebapiconsultas(popciones integer)
RETURNS TABLE(success integer, data varchar, mensajeerror varchar) LANGUAGE sql AS $$
  SELECT * FROM coi.sfe_respuestalista((SELECT jsonb_agg(to_jsonb(t)) FROM coi.transferencia t WHERE NOT coalesce(t.confirmado, false))) $$;

-- ---------------------------------------------------------------- orders to the central warehouse
CREATE TABLE IF NOT EXISTS coi.pedidocentral (
  num_pedido integer, cod_insumo varchar, fecha timestamp, cantidad numeric, cantidad_recibida numeric, entregado boolean, cod_sucursal varchar,
  cod_usuario varchar, confirmado boolean, cod_proveedor varchar, saldo_actual numeric, fecha_confirmada timestamp, parcial numeric,
  referencia varchar, turno boolean, cod_seccion_invent varchar, cod_almacen varchar, pedido_sap varchar, observacion varchar,
  heladeria boolean DEFAULT false, PRIMARY KEY (num_pedido, cod_insumo));
CREATE TABLE IF NOT EXISTS coi.pedidocentralsucursal (
  numpedido integer, codinsumo varchar, codsucursal varchar, sucursal varchar, codalmacen varchar, almacen varchar, pedidosap varchar,
  fecha varchar, cantidadrequerida numeric, codusuario varchar, entregado boolean, heladeria boolean DEFAULT false,
  PRIMARY KEY (numpedido, codinsumo));

-- 1 order, 2 its update, 3 ice-cream shop order (OpcionesUpdate); numbered here when it comes with 0.
CREATE OR REPLACE FUNCTION coi.pedidocentralinsertupdate(pentidad varchar, popciones integer)
RETURNS TABLE(success integer, data varchar, mensajeerror varchar) LANGUAGE plpgsql AS $$
DECLARE e jsonb := coi.sfe_lista(coi.sfe_entidad(pentidad)); n integer;
BEGIN
  IF popciones <> 2 AND coalesce((e->0->>'num_pedido')::int, 0) = 0 THEN
    n := (SELECT coalesce(max(num_pedido), 0) + 1 FROM coi.pedidocentral);
    e := (SELECT jsonb_agg(x || jsonb_build_object('num_pedido', n)) FROM jsonb_array_elements(e) AS x);
  END IF;
  e := (SELECT jsonb_agg(x || jsonb_build_object('heladeria', popciones = 3)) FROM jsonb_array_elements(e) AS x);
  RETURN QUERY SELECT g.success, coalesce(e->0->>'num_pedido', '')::varchar, g.mensajeerror
    FROM coi.sfe_guardar('coi.pedidocentral', e, '{num_pedido,cod_insumo}') g;
END $$;

-- The branch's requirement (1, or 3 for an ice-cream shop), kept until it gets its SAP order number.
CREATE OR REPLACE FUNCTION coi.pedidocentralsucursalinsertupdate(pentidad varchar, popciones integer)
RETURNS TABLE(success integer, data varchar, mensajeerror varchar) LANGUAGE plpgsql AS $$
DECLARE e jsonb := coi.sfe_lista(coi.sfe_entidad(pentidad)); n integer;
BEGIN
  IF coalesce((e->0->>'numpedido')::int, 0) = 0 THEN
    n := (SELECT coalesce(max(numpedido), 0) + 1 FROM coi.pedidocentralsucursal);
    e := (SELECT jsonb_agg(x || jsonb_build_object('numpedido', n)) FROM jsonb_array_elements(e) AS x);
  END IF;
  e := (SELECT jsonb_agg(x || jsonb_build_object('heladeria', popciones = 3)) FROM jsonb_array_elements(e) AS x);
  RETURN QUERY SELECT g.success, coalesce(e->0->>'numpedido', '')::varchar, g.mensajeerror
    FROM coi.sfe_guardar('coi.pedidocentralsucursal', e, '{numpedido,codinsumo}') g;
END $$;

-- 1 supplies ordered per branch, 2 requirement lines, 3 requirements by date, 4 their SAP orders,
-- 6 / 7 the requirement still without SAP order (restaurant / ice-cream shop).
CREATE OR REPLACE FUNCTION coi.pedidocentralconsultas(pbusqueda varchar, popciones integer, pactivo boolean)
RETURNS refcursor LANGUAGE plpgsql AS $$
DECLARE c refcursor;
BEGIN
  IF popciones = 2 THEN
    OPEN c FOR SELECT p.fecha, p.numpedido, p.codinsumo, coalesce(i.cod_sap, ''), coalesce(i.articulo, ''), coalesce(i.unidad, ''),
        p.cantidadrequerida, p.codsucursal, coalesce(p.sucursal, ''), coalesce(p.codalmacen, ''), coalesce(p.pedidosap, ''),
        coalesce(i.saldoactual, 0), coalesce(p.almacen, '')
      FROM coi.pedidocentralsucursal p LEFT JOIN coi.stockinsumo i ON i.codigo = p.codinsumo
      WHERE pbusqueda = '' OR p.numpedido::text = pbusqueda ORDER BY p.numpedido, p.codinsumo;
  ELSIF popciones = 3 THEN
    OPEN c FOR SELECT DISTINCT fecha, codsucursal, coalesce(sucursal, ''), coalesce(codalmacen, ''), coalesce(almacen, ''), numpedido
      FROM coi.pedidocentralsucursal WHERE pbusqueda = '' OR fecha = pbusqueda ORDER BY numpedido;
  ELSIF popciones = 4 THEN
    OPEN c FOR SELECT DISTINCT numpedido, codsucursal, coalesce(codalmacen, ''), pedidosap
      FROM coi.pedidocentralsucursal WHERE coalesce(pedidosap, '') <> '' AND (pbusqueda = '' OR numpedido::text = pbusqueda) ORDER BY numpedido;
  ELSIF popciones IN (6, 7) THEN
    OPEN c FOR SELECT numpedido, codinsumo, codsucursal, cantidadrequerida, coalesce(codalmacen, '')
      FROM coi.pedidocentralsucursal WHERE coalesce(pedidosap, '') = '' AND heladeria = (popciones = 7) ORDER BY numpedido, codinsumo;
  ELSE
    OPEN c FOR SELECT DISTINCT cod_sucursal, cod_insumo FROM coi.pedidocentral
      WHERE (pbusqueda = '' OR cod_sucursal = pbusqueda) AND (NOT coalesce(entregado, false) OR NOT pactivo) ORDER BY 1, 2;
  END IF;
  RETURN c;
END $$;

-- ---------------------------------------------------------------- invoices (SFE header, detail, emission)
CREATE TABLE IF NOT EXISTS coi.sfe_facturacabecera (
  sucursalid integer, facturacabeceraid serial PRIMARY KEY, fecha timestamp, nitemisor varchar, razonsocialemisor varchar, municipio varchar,
  telefono varchar, numerofactura varchar, cuf varchar, cufd varchar, codigosucursal varchar, direccion varchar, codigopuntoventa varchar,
  fechaemision timestamp, nombrerazonsocial varchar, codigotipodocumentoidentidad varchar, numerodocumento varchar, complemento varchar,
  codigocliente varchar, codigometodopago varchar, numerotarjeta bigint, montototal numeric, montoiceespecifico numeric,
  montoiceporcentual numeric, montototalsujetoiva numeric, codigomoneda varchar, tipocambio varchar, montototalmoneda numeric,
  montogiftcard numeric, descuentoadicional numeric, codigoexcepcion varchar, cafc varchar, leyenda varchar, usuario varchar,
  codigodocumentosector varchar, nrohabilitacioncajero integer, anulado boolean DEFAULT false,
  comanda integer, numautorizacion varchar, xml text, codigorecepcion varchar, tipoemision smallint, enviadosin boolean DEFAULT false,
  impresion boolean DEFAULT false, eliminado boolean DEFAULT false, mesa integer, cuenta integer, procedimiento varchar,
  fechaanulacion timestamp, motivoanulacion varchar, codusuarioanulacion varchar, anulacionenviadasin boolean DEFAULT false);
CREATE TABLE IF NOT EXISTS coi.sfe_facturadetalle (
  facturacabeceraid integer, actividadeconomica varchar, codigoproductosin varchar, codigoproducto varchar, descripcion varchar,
  cantidad numeric, unidadmedida varchar, preciounitario numeric, montodescuento numeric, subtotal numeric, marcaice varchar,
  alicuotaiva numeric, precionetoventaice numeric, alicuotaespecifica numeric, alicuotaporcentual numeric, montoiceespecifico numeric,
  montoiceporcentual numeric, cantidadice numeric, orden integer);

-- The header with the types the mappers read (the first 37 columns are the invoice as the annulment
-- queries return it).
CREATE OR REPLACE VIEW coi.sfe_facturavista AS
SELECT sucursalid, facturacabeceraid, fecha, nullif(nitemisor, '')::bigint AS nitemisor, coalesce(razonsocialemisor, '') AS razonsocialemisor,
  coalesce(municipio, '') AS municipio, coalesce(telefono, '') AS telefono, nullif(numerofactura, '')::integer AS numerofactura,
  coalesce(cuf, '') AS cuf, coalesce(cufd, '') AS cufd, nullif(codigosucursal, '')::integer AS codigosucursal, coalesce(direccion, '') AS direccion,
  nullif(codigopuntoventa, '')::integer AS codigopuntoventa, fechaemision, coalesce(nombrerazonsocial, '') AS nombrerazonsocial,
  nullif(codigotipodocumentoidentidad, '')::integer AS codigotipodocumentoidentidad, coalesce(numerodocumento, '') AS numerodocumento,
  coalesce(complemento, '') AS complemento, coalesce(codigocliente, '') AS codigocliente, nullif(codigometodopago, '')::integer AS codigometodopago,
  coalesce(numerotarjeta, 0) AS numerotarjeta, montototal, coalesce(montoiceespecifico, 0) AS montoiceespecifico,
  coalesce(montoiceporcentual, 0) AS montoiceporcentual, montototalsujetoiva, nullif(codigomoneda, '')::integer AS codigomoneda,
  nullif(tipocambio, '')::numeric AS tipocambio, montototalmoneda, coalesce(montogiftcard, 0) AS montogiftcard,
  coalesce(descuentoadicional, 0) AS descuentoadicional, coalesce(nullif(codigoexcepcion, '')::integer, 0) AS codigoexcepcion,
  coalesce(cafc, '') AS cafc, coalesce(leyenda, '') AS leyenda, coalesce(usuario, '') AS usuario,
  nullif(codigodocumentosector, '')::integer AS codigodocumentosector, coalesce(nrohabilitacioncajero, 0) AS nrohabilitacioncajero, anulado,
  coalesce(numautorizacion, '') AS numautorizacion, coalesce(xml, '') AS xml, enviadosin AS validadosiat,
  comanda, coalesce(codigorecepcion, '') AS codigorecepcion, tipoemision, enviadosin, impresion, eliminado, anulacionenviadasin
FROM coi.sfe_facturacabecera;

-- Stores an invoice (header, detail and its emission data) as every invoice procedure receives it,
-- and answers with the stored invoice (GrabacionFacturaDto) in Data. A CUF already stored is refused.
-- The sale it carries (FacturDto, FacturDetalleDtos) is stored as [COI].[INSERTA_FACTUR] stores it
-- (coi.factur, 50_ventas.sql), under the invoice's number; the invoice takes its order number.
CREATE OR REPLACE FUNCTION coi.sfe_guardafactura(pentidad varchar, pprocedimiento varchar)
RETURNS TABLE(success integer, data varchar, mensajeerror varchar) LANGUAGE plpgsql AS $$
#variable_conflict use_column
DECLARE
  v jsonb := coi.sfe_entidad(pentidad);
  cab jsonb := coalesce(v->'sfe_facturaicecabeceradto', v#>'{sfefacturacionstandarddto,facturacompraventacabeceradto}');
  det jsonb := coi.sfe_lista(coalesce(v->'sfe_facturaicedetalledtos', v#>'{sfefacturacionstandarddto,facturacompraventadetalledto}'));
  em jsonb := coalesce(nullif(v->'facturaemitidadto', 'null'), '{}');
  fac jsonb := coalesce(nullif(v->'facturdto', 'null'), '{}');
  id integer;
  ncom integer;
BEGIN
  IF coalesce(cab->>'cuf', '') <> '' AND EXISTS (SELECT 1 FROM coi.sfe_facturacabecera WHERE cuf = cab->>'cuf' AND NOT eliminado) THEN
    RETURN QUERY SELECT 1, ''::varchar, ('La factura con CUF ' || (cab->>'cuf') || ' ya fue registrada')::varchar;
    RETURN;
  END IF;
  IF fac <> '{}' THEN
    SELECT r."COMANDA" INTO ncom FROM coi.inserta_factur(
      factur => jsonb_build_array(jsonb_build_object('COD_CLIENTE', fac->'codcliente', 'COD_CONTROL', fac->'codcontrol',
        'CAMBIO', fac->'cambio', 'EFECTIVO', fac->'efectivo', 'ANOTADO', fac->'anotado', 'COBRADO', fac->'cobrado',
        'CUENTAS_X_COBRAR', fac->'cuentasxcobrar', 'VALES', fac->'vales', 'TARJETA', fac->'tarjeta', 'DESCUENTO', fac->'descuento',
        'NOMBRE', fac->'nombre', 'TIPO_CONSUMO', fac->'tipoconsumo', 'NUM_CANJE', fac->'numcanje', 'COD_DESCUENTO', fac->'coddescuento',
        'COD_USUARIO', fac->'codusuario', 'COD_REFERENCIA', fac->'codreferencia', 'COD_VALE', fac->'codvale',
        'COD_PUNTO_DE_VENTA', fac->'codpuntodeventa', 'NRO_HABILITACION_CAJERO', fac->'nrohabilitacioncajero', 'MONEDA', fac->'moneda',
        'COBRADO_USD', fac->'cobradousd', 'ICE', fac->'ice'))::varchar,
      detalle => (SELECT jsonb_agg(jsonb_build_object('ID_RECETA', d->'idreceta', 'COD_PRODUCTO', d->'codproducto', 'CANTIDAD', d->'cantidad',
        'ANOTADO', d->'anotado', 'DESCUENTO', d->'descuento', 'COBRADO', d->'cobrado', 'ICE', d->'ice'))
        FROM jsonb_array_elements(coi.sfe_lista(v->'facturdetalledtos')) AS d)::varchar,
      numautorizacion => fac->>'numautorizacion', codsucursal => fac->>'codsucursal', total => (fac->>'cobrado')::double precision,
      nit => fac->>'nit', vale => coalesce((fac->>'vale')::boolean, false), materialuso => NULL, estadistica => NULL,
      numcomanda => coalesce((fac->>'comanda')::integer, 0), numpedidodelivery => coalesce((v->>'nropedidodelivery')::integer, 0),
      comboespecial => NULL, preciodetalle => NULL, pagoqr => coalesce((v->>'ventapagoqr')::boolean, false),
      pagodelivery => coalesce((v->>'ventapagodelivery')::boolean, false), codempleadoinstitucional => v->>'codempleadoinstitucional',
      mesa => NULL, sinfactura => false, numfacturamanual => nullif(cab->>'numerofactura', '')::integer) AS r;
  END IF;
  id := nextval(pg_get_serial_sequence('coi.sfe_facturacabecera', 'facturacabeceraid'));
  INSERT INTO coi.sfe_facturacabecera
  SELECT (jsonb_populate_record(NULL::coi.sfe_facturacabecera, cab || jsonb_build_object(
    'facturacabeceraid', id,
    'sucursalid', coalesce(nullif(em->>'sucursalid', '0'), nullif(cab->>'codigosucursal', ''), '0')::integer,
    'fecha', coalesce(fac->'fecha', to_jsonb(localtimestamp)), 'comanda', ncom,
    'nrohabilitacioncajero', fac->'nrohabilitacioncajero', 'numautorizacion', fac->'numautorizacion',
    'xml', em->'xml', 'codigorecepcion', em->'codigorecepcion', 'tipoemision', em->'tipoemision',
    'enviadosin', coalesce(em->'enviadosin', 'false'), 'impresion', coalesce(em->'impresion', 'false'),
    'anulado', false, 'eliminado', false, 'anulacionenviadasin', false, 'cuenta', v->'cuenta',
    'mesa', (SELECT min((m->>'mesa')::integer) FROM jsonb_array_elements(coi.sfe_lista(v->'mesasdtos')) AS m),
    'procedimiento', pprocedimiento))).*;
  INSERT INTO coi.sfe_facturadetalle
  SELECT (jsonb_populate_record(NULL::coi.sfe_facturadetalle, d || jsonb_build_object('facturacabeceraid', id, 'orden', n))).*
  FROM jsonb_array_elements(det) WITH ORDINALITY AS x(d, n);
  -- The number taken by the invoice is used up in its authorization ([COI].[OBTIENE_NUM_FACTURA] gives the next).
  UPDATE coi.dosificacion d SET ultima_factura = greatest(d.ultima_factura, nullif(cab->>'numerofactura', '')::integer)
  WHERE d.num_autorizacion = fac->>'numautorizacion';
  RETURN QUERY SELECT 0, jsonb_build_array(jsonb_build_object(
      'NitEmisor', f.nitemisor, 'RazonSocialEmisor', f.razonsocialemisor, 'Municipio', f.municipio, 'Telefono', f.telefono,
      'NumeroFactura', f.numerofactura, 'Comanda', f.comanda, 'Cuf', f.cuf, 'CodigoSucursal', f.codigosucursal, 'Direccion', f.direccion,
      'FechaEmision', f.fechaemision, 'NombreRazonSocial', f.nombrerazonsocial, 'CodigoTipoDocumentoIdentidad', f.codigotipodocumentoidentidad,
      'NumeroDocumento', f.numerodocumento, 'Complemento', f.complemento, 'MontoTotal', f.montototal,
      'MontoTotalSujetoIva', f.montototalsujetoiva, 'DescuentoAdicional', f.descuentoadicional, 'Leyenda', f.leyenda,
      'NroHabilitacionCajero', f.nrohabilitacioncajero, 'Fecha', f.fecha, 'SucursalId', f.sucursalid,
      'FacturaCabeceraId', f.facturacabeceraid, 'NroAutorizacion', f.numautorizacion))::varchar, ''::varchar
    FROM coi.sfe_facturavista f WHERE f.facturacabeceraid = id;
END $$;

-- Update (option 2): the invoice with the same CUF takes the header and emission data sent.
CREATE OR REPLACE FUNCTION coi.sfe_actualizafactura(pentidad varchar)
RETURNS TABLE(success integer, data varchar, mensajeerror varchar) LANGUAGE plpgsql AS $$
DECLARE
  v jsonb := coi.sfe_entidad(pentidad);
  cab jsonb := coalesce(nullif(v->'sfe_facturaicecabeceradto', 'null'), v#>'{sfefacturacionstandarddto,facturacompraventacabeceradto}');
  em jsonb := coalesce(nullif(v->'facturaemitidadto', 'null'), '{}');
BEGIN
  UPDATE coi.sfe_facturacabecera f SET montototal = n.montototal, montototalsujetoiva = n.montototalsujetoiva, nombrerazonsocial = n.nombrerazonsocial,
    numerodocumento = n.numerodocumento, xml = coalesce(em->>'xml', f.xml), enviadosin = coalesce((em->>'enviadosin')::boolean, f.enviadosin),
    cuenta = coalesce((v->>'cuenta')::integer, f.cuenta)
  FROM jsonb_populate_record(NULL::coi.sfe_facturacabecera, cab) n WHERE f.cuf = n.cuf AND NOT f.eliminado;
  IF NOT FOUND THEN
    RETURN QUERY SELECT 1, ''::varchar, ('No existe la factura con CUF ' || coalesce(cab->>'cuf', ''))::varchar;
  ELSE
    RETURN QUERY SELECT 0, ''::varchar, ''::varchar;
  END IF;
END $$;

DO $$
DECLARE n text;
BEGIN
  FOREACH n IN ARRAY ARRAY['sfe_facturasinsertupdate', 'sfe_facturasinsertupdate_temp', 'sfe_facturasinsertupdatesfe',
    'sfe_facturassecinvinsertupdate_temp', 'sfe_facturassecinvinsertupdatesfe', 'sfe_facturasmesainsertupdate_temp',
    'sfe_facturasmesainsertupdatesfe'] LOOP
    EXECUTE format('CREATE OR REPLACE FUNCTION coi.%1$s(pentidad varchar, popciones integer)
      RETURNS TABLE(success integer, data varchar, mensajeerror varchar) LANGUAGE plpgsql AS $f$
      BEGIN
        IF popciones = 2 THEN RETURN QUERY SELECT * FROM coi.sfe_actualizafactura(pentidad);
        ELSE RETURN QUERY SELECT * FROM coi.sfe_guardafactura(pentidad, %1$L); END IF;
      END $f$', n);
  END LOOP;
END $$;

-- ([COI].[Sfe_FacturasMesaUpdateRegMesa_TEMP], the table's invoice, is in 80_camareros.sql, after coi.registro_mesa.)

-- 1 the emission data (CUF, XML, reception code, sent to SIAT) of the invoice (an emission type left 0 keeps
-- the one stored); 2 it was printed.
CREATE OR REPLACE FUNCTION coi.sfe_actualizacuf(pentidad varchar, popciones integer)
RETURNS TABLE(success integer, data varchar, mensajeerror varchar) LANGUAGE plpgsql AS $$
DECLARE e jsonb := coi.sfe_entidad(pentidad);
BEGIN
  IF popciones = 2 THEN
    UPDATE coi.sfe_facturacabecera SET impresion = true WHERE facturacabeceraid = (e->>'facturacabeceraid')::integer;
  ELSE
    UPDATE coi.sfe_facturacabecera SET cuf = coalesce(nullif(e->>'cuf', ''), cuf), xml = coalesce(e->>'xml', xml),
      codigorecepcion = e->>'codigorecepcion', tipoemision = coalesce(nullif((e->>'tipoemision')::smallint, 0), tipoemision),
      enviadosin = (e->>'enviadosin')::boolean,
      codigoexcepcion = coalesce(nullif(e->>'codigoexcepcion', '0'), codigoexcepcion)
    WHERE facturacabeceraid = (e->>'facturacabeceraid')::integer;
  END IF;
  IF NOT FOUND THEN
    RETURN QUERY SELECT 1, ''::varchar, ('No existe la factura ' || coalesce(e->>'facturacabeceraid', ''))::varchar;
  ELSE
    RETURN QUERY SELECT 0, ''::varchar, ''::varchar;
  END IF;
END $$;

CREATE TABLE IF NOT EXISTS coi.sfe_facturasenviopaquete (
  facturasenviopaqueteid serial PRIMARY KEY, sucursalid integer, codigoevento integer, codigorecepcionenvio varchar,
  codigorecepcionvalidacion varchar, fechaenvio timestamp, enviomasivo boolean);

-- 1 the emission data of each invoice of the list, 3 a package sent to SIAT (its invoices marked as
-- sent), 4 the invoices never emitted (no XML, not sent) marked as deleted.
CREATE OR REPLACE FUNCTION coi.sfe_facturasemitidasinsertupdate(pentidad varchar, popciones integer)
RETURNS TABLE(success integer, data varchar, mensajeerror varchar) LANGUAGE plpgsql AS $$
DECLARE e jsonb := coi.sfe_entidad(pentidad); n integer;
BEGIN
  IF popciones = 3 THEN
    INSERT INTO coi.sfe_facturasenviopaquete (sucursalid, codigoevento, codigorecepcionenvio, codigorecepcionvalidacion, fechaenvio, enviomasivo)
    SELECT sucursalid, codigoevento, codigorecepcionenvio, codigorecepcionvalidacion, fechaenvio, enviomasivo
    FROM jsonb_populate_record(NULL::coi.sfe_facturasenviopaquete, e->'facturasenviopaquete');
    UPDATE coi.sfe_facturacabecera f SET enviadosin = true, codigorecepcion = coalesce(e#>>'{facturasenviopaquete,codigorecepcionenvio}', f.codigorecepcion)
    FROM jsonb_array_elements(coi.sfe_lista(e->'facturaemitida')) AS x WHERE f.facturacabeceraid = (x->>'facturacabeceraid')::integer;
  ELSIF popciones = 4 THEN
    UPDATE coi.sfe_facturacabecera SET eliminado = true WHERE coalesce(xml, '') = '' AND NOT enviadosin AND NOT eliminado;
  ELSE
    UPDATE coi.sfe_facturacabecera f SET xml = coalesce(x->>'xml', f.xml), codigorecepcion = x->>'codigorecepcion',
      tipoemision = (x->>'tipoemision')::smallint, enviadosin = (x->>'enviadosin')::boolean
    FROM jsonb_array_elements(coi.sfe_lista(e)) AS x WHERE f.facturacabeceraid = (x->>'facturacabeceraid')::integer;
  END IF;
  GET DIAGNOSTICS n = ROW_COUNT;
  RETURN QUERY SELECT 0, n::varchar, ''::varchar;
END $$;

-- SIAT's answers kept for each invoice.
CREATE TABLE IF NOT EXISTS coi.sfe_facturamensajelog (
  id serial PRIMARY KEY, fecha timestamp, sucursalid integer, numerofactura integer, proceso integer, cuf varchar, mensaje jsonb, seguimiento boolean);

CREATE OR REPLACE FUNCTION coi.sfe_facturamensajelog(pentidad varchar, popciones integer)
RETURNS TABLE(success integer, data varchar, mensajeerror varchar) LANGUAGE sql AS $$
  SELECT * FROM coi.sfe_guardar('coi.sfe_facturamensajelog', coi.sfe_entidad(pentidad) || '{"seguimiento": false}', '{}') $$;

CREATE OR REPLACE FUNCTION coi.sfe_facseguimientomensajelog(pentidad varchar, popciones integer)
RETURNS TABLE(success integer, data varchar, mensajeerror varchar) LANGUAGE sql AS $$
  SELECT * FROM coi.sfe_guardar('coi.sfe_facturamensajelog', coi.sfe_entidad(pentidad) || '{"seguimiento": true}', '{}') $$;

-- Invoices issued offline whose CUF/XML has to be generated again.
CREATE TABLE IF NOT EXISTS coi.sfe_facturamodificada (
  factmodifid serial PRIMARY KEY, cufanterior varchar, fecha varchar, numerofactura integer, sucursalid integer, facturacabeceraid integer,
  codusuario varchar, cufnuevo varchar, xmlnuevo text, cufdnuevo varchar, procesado boolean DEFAULT false);

-- (the caller's option) records the list; 2 the invoice takes the new CUF and XML; 4 also the new CUFD.
CREATE OR REPLACE FUNCTION coi.sfe_facturasonlineofflinemodifinsertupdate(pentidad varchar, popciones integer)
RETURNS TABLE(success integer, data varchar, mensajeerror varchar) LANGUAGE plpgsql AS $$
DECLARE e jsonb := coi.sfe_entidad(pentidad);
BEGIN
  IF popciones IN (2, 4) THEN
    UPDATE coi.sfe_facturacabecera SET cuf = e->>'cufnuevo', xml = e->>'xmlnuevo',
      cufd = CASE WHEN popciones = 4 THEN e->>'cufdnuevo' ELSE cufd END
    WHERE facturacabeceraid = (e->>'facturacabeceraid')::integer;
    UPDATE coi.sfe_facturamodificada SET procesado = true, cufnuevo = e->>'cufnuevo', xmlnuevo = e->>'xmlnuevo', cufdnuevo = e->>'cufdnuevo'
    WHERE facturacabeceraid = (e->>'facturacabeceraid')::integer;
    RETURN QUERY SELECT 0, ''::varchar, ''::varchar;
  ELSE
    RETURN QUERY SELECT * FROM coi.sfe_guardar('coi.sfe_facturamodificada',
      (SELECT coalesce(jsonb_agg(x - 'factmodifid'), '[]') FROM jsonb_array_elements(coi.sfe_lista(e)) AS x), '{}');
  END IF;
END $$;

-- (pbusqueda, popciones, pactivo): the invoices (CUF pbusqueda, or all) in the compra-venta layout;
-- pactivo leaves out the annulled ones.
CREATE OR REPLACE FUNCTION coi.sfe_facturasconsultas(pbusqueda varchar, popciones integer, pactivo boolean)
RETURNS TABLE(nitemisor bigint, razonsocialemisor varchar, municipio varchar, telefono varchar, numerofactura integer, cuf varchar, cufd varchar,
  codigosucursal integer, direccion varchar, codigopuntoventa integer, fechaemision varchar, nombrerazonsocial varchar,
  codigotipodocumentoidentidad integer, numerodocumento varchar, complemento varchar, codigocliente varchar, codigometodopago integer,
  numerotarjeta bigint, montototal numeric, montototalsujetoiva numeric, montogiftcard numeric, descuentoadicional numeric,
  codigoexcepcion integer, cafc varchar, codigomoneda integer, tipocambio integer, montototalmoneda numeric, leyenda varchar, usuario varchar,
  codigodocumentosector integer) LANGUAGE sql AS $$
  SELECT nitemisor, razonsocialemisor, municipio, telefono, numerofactura, cuf, cufd, codigosucursal, direccion, codigopuntoventa,
    to_char(fechaemision, 'YYYY-MM-DD"T"HH24:MI:SS.MS'), nombrerazonsocial, codigotipodocumentoidentidad, numerodocumento, complemento,
    codigocliente, codigometodopago, numerotarjeta, montototal, montototalsujetoiva, montogiftcard, descuentoadicional, codigoexcepcion, cafc,
    codigomoneda, tipocambio::integer, montototalmoneda, leyenda, usuario, codigodocumentosector
  FROM coi.sfe_facturavista WHERE NOT eliminado AND (pbusqueda = '' OR cuf = pbusqueda) AND (NOT anulado OR NOT pactivo)
  ORDER BY facturacabeceraid $$;

-- (pbusqueda, popciones, pfecha): the invoices of day pfecha (of branch pbusqueda) as a JSON list in Data.
CREATE OR REPLACE FUNCTION coi.sfe_facturasconsultas(pbusqueda varchar, popciones integer, pfecha timestamp)
RETURNS TABLE(success integer, data varchar, mensajeerror varchar) LANGUAGE sql AS $$
  SELECT * FROM coi.sfe_respuestalista((SELECT jsonb_agg(to_jsonb(f) - 'xml' ORDER BY f.facturacabeceraid) FROM coi.sfe_facturavista f
    WHERE NOT f.eliminado AND f.fecha::date = pfecha::date AND (pbusqueda = '' OR f.sucursalid::text = pbusqueda))) $$;

-- Reprint of invoice number pbusqueda: 1 header, 2 detail.
CREATE OR REPLACE FUNCTION coi.sfe_facturasreimprimeconsultas(pbusqueda integer, popciones integer)
RETURNS refcursor LANGUAGE plpgsql AS $$
DECLARE c refcursor; id integer := (SELECT max(facturacabeceraid) FROM coi.sfe_facturavista WHERE numerofactura = pbusqueda AND NOT eliminado);
BEGIN
  IF popciones = 2 THEN
    OPEN c FOR SELECT coalesce(descripcion, ''), coalesce(montoiceespecifico, 0), nullif(unidadmedida, '')::integer, cantidad,
        coalesce(codigoproducto, ''), preciounitario, coalesce(montodescuento, 0), subtotal, coalesce(alicuotaespecifica, 0), coalesce(montoiceporcentual, 0)
      FROM coi.sfe_facturadetalle WHERE facturacabeceraid = id ORDER BY orden;
  ELSE
    OPEN c FOR SELECT codigometodopago, coalesce(nitemisor::varchar, ''), numerodocumento, cuf, fechaemision, nombrerazonsocial, codigocliente,
        numerofactura, leyenda, usuario, montogiftcard
      FROM coi.sfe_facturavista WHERE facturacabeceraid = id;
  END IF;
  RETURN c;
END $$;

-- Data for the invoice XML: 1 header (by CUF, or branch and id), 2 detail lines (branch and id).
CREATE OR REPLACE FUNCTION coi.sfe_coi_xml_datos(cuf varchar, sucursalid integer, facturacabeceraid integer, opcion integer)
RETURNS refcursor LANGUAGE plpgsql AS $$
#variable_conflict use_variable
DECLARE c refcursor; id integer;
BEGIN
  id := (SELECT max(f.facturacabeceraid) FROM coi.sfe_facturacabecera f
         WHERE (cuf <> '' AND f.cuf = cuf) OR (f.sucursalid = sucursalid AND f.facturacabeceraid = facturacabeceraid));
  IF opcion = 2 THEN
    OPEN c FOR SELECT coalesce(d.actividadeconomica, ''), nullif(d.codigoproductosin, '')::integer, coalesce(d.codigoproducto, ''),
        coalesce(d.descripcion, ''), d.cantidad, nullif(d.unidadmedida, '')::integer, d.preciounitario, coalesce(d.montodescuento, 0), d.subtotal,
        coalesce(d.marcaice, ''), coalesce(d.alicuotaiva, 0), coalesce(d.precionetoventaice, 0), coalesce(d.alicuotaespecifica, 0),
        coalesce(d.alicuotaporcentual, 0), coalesce(d.montoiceespecifico, 0), coalesce(d.montoiceporcentual, 0), coalesce(d.cantidadice, 0)
      FROM coi.sfe_facturadetalle d WHERE d.facturacabeceraid = id ORDER BY d.orden;
  ELSE
    OPEN c FOR SELECT f.nitemisor, f.razonsocialemisor, f.municipio, f.telefono, f.numerofactura, f.cuf, f.cufd, f.codigosucursal, f.direccion,
        f.codigopuntoventa, f.fechaemision, f.nombrerazonsocial, f.codigotipodocumentoidentidad, f.numerodocumento, f.complemento, f.codigocliente,
        f.codigometodopago, f.numerotarjeta, f.montototal, f.montoiceespecifico, f.montoiceporcentual, f.montototalsujetoiva, f.codigomoneda,
        f.tipocambio, f.montototalmoneda, f.descuentoadicional, f.codigoexcepcion, f.cafc, f.leyenda, f.usuario, f.codigodocumentosector,
        f.montogiftcard
      FROM coi.sfe_facturavista f WHERE f.facturacabeceraid = id;
  END IF;
  RETURN c;
END $$;

-- ---------------------------------------------------------------- invoice annulment
-- 1 annuls the invoice (refused when it does not exist or is already annulled), 2 updates its reason.
-- Its counter sale (coi.factur, stored with it by coi.sfe_guardafactura) is annulled with it.
CREATE OR REPLACE FUNCTION coi.sfe_facturaanuladainsertupdate(pentidad varchar, popciones integer)
RETURNS TABLE(success integer, data varchar, mensajeerror varchar) LANGUAGE plpgsql AS $$
DECLARE e jsonb := coi.sfe_entidad(pentidad); anulada boolean;
BEGIN
  SELECT anulado INTO anulada FROM coi.sfe_facturacabecera
  WHERE facturacabeceraid = (e->>'facturacabeceraid')::integer AND sucursalid = (e->>'sucursalid')::integer;
  IF anulada IS NULL THEN
    RETURN QUERY SELECT 1, ''::varchar, ('No existe la factura ' || (e->>'facturacabeceraid') || ' de la sucursal ' || (e->>'sucursalid'))::varchar;
  ELSIF anulada AND popciones = 1 THEN
    RETURN QUERY SELECT 1, ''::varchar, ('La factura ' || (e->>'facturacabeceraid') || ' ya esta anulada')::varchar;
  ELSE
    UPDATE coi.sfe_facturacabecera SET anulado = true, fechaanulacion = (e->>'fechaanulacion')::timestamp, motivoanulacion = e->>'motivo',
      codusuarioanulacion = e->>'codusuario'
    WHERE facturacabeceraid = (e->>'facturacabeceraid')::integer;
    UPDATE coi.factur f SET anulado = true FROM coi.sfe_facturacabecera c
    WHERE c.facturacabeceraid = (e->>'facturacabeceraid')::integer AND f.num_autorizacion = c.numautorizacion AND f.factura::varchar = c.numerofactura;
    RETURN QUERY SELECT 0, ''::varchar, ''::varchar;
  END IF;
END $$;

-- Invoice pfactura of day pfecha: 1 the invoice (37 columns), 2 (and 6) the annulled invoices of the day
-- and branch psuc to check with SIAT, 3 its detail, 4 its XML (id pnumfacid), 5 the invoice with its
-- XML as a JSON list in Data (to e-mail it).
CREATE OR REPLACE FUNCTION coi.sfe_facturaanuladaconsultas(popciones integer, pactivo boolean, pfecha timestamp DEFAULT NULL,
  pfactura integer DEFAULT 0, pnumdoc varchar DEFAULT '', psuc varchar DEFAULT '', pnumfacid integer DEFAULT 0)
RETURNS refcursor LANGUAGE plpgsql AS $$
DECLARE c refcursor;
BEGIN
  IF popciones IN (2, 6) THEN
    OPEN c FOR SELECT facturacabeceraid, numerofactura, fechaemision, numerodocumento, nombrerazonsocial, cuf, codigodocumentosector,
        codigosucursal, montototal, descuentoadicional, montototalsujetoiva
      FROM coi.sfe_facturavista WHERE anulado AND fecha::date = pfecha::date AND (psuc = '' OR sucursalid::text = psuc)
        AND (NOT anulacionenviadasin OR NOT pactivo) ORDER BY facturacabeceraid;
  ELSIF popciones = 3 THEN
    OPEN c FOR SELECT d.facturacabeceraid, coalesce(d.actividadeconomica, ''), coalesce(d.codigoproducto, ''), coalesce(d.codigoproductosin, ''),
        coalesce(d.unidadmedida, ''), d.preciounitario, d.subtotal, coalesce(d.descripcion, ''), d.cantidad
      FROM coi.sfe_facturadetalle d JOIN coi.sfe_facturavista f ON f.facturacabeceraid = d.facturacabeceraid
      WHERE (pnumfacid <> 0 AND f.facturacabeceraid = pnumfacid) OR (pnumfacid = 0 AND f.numerofactura = pfactura AND f.fecha::date = pfecha::date)
      ORDER BY d.orden;
  ELSIF popciones = 4 THEN
    OPEN c FOR SELECT facturacabeceraid, xml FROM coi.sfe_facturavista WHERE facturacabeceraid = pnumfacid;
  ELSIF popciones = 5 THEN
    OPEN c FOR SELECT * FROM coi.sfe_respuestalista((SELECT jsonb_agg(to_jsonb(f)) FROM coi.sfe_facturavista f
      WHERE f.numerofactura = pfactura AND f.fecha::date = pfecha::date AND NOT f.eliminado));
  ELSE
    OPEN c FOR SELECT * FROM coi.sfe_facturavista
      WHERE numerofactura = pfactura AND fecha::date = pfecha::date AND (pnumdoc = '' OR numerodocumento = pnumdoc)
        AND NOT eliminado AND (NOT anulado OR NOT pactivo) ORDER BY facturacabeceraid;
  END IF;
  RETURN c;
END $$;

-- Invoice pfactura of day pfecha among the deleted ones (never emitted).
CREATE OR REPLACE FUNCTION coi.sfe_facturaeliminadaconsultas(pfecha timestamp, pfactura integer, popciones integer, pactivo boolean)
RETURNS SETOF coi.sfe_facturavista LANGUAGE sql AS $$
  SELECT * FROM coi.sfe_facturavista WHERE eliminado AND numerofactura = pfactura AND fecha::date = pfecha::date ORDER BY facturacabeceraid $$;

-- ---------------------------------------------------------------- credit/debit notes
CREATE TABLE IF NOT EXISTS coi.sfe_notacabecera (
  sucursalid integer, notacabeceraid serial PRIMARY KEY, fecha timestamp, notaid integer, anotado numeric, montodevuelto numeric,
  descuentocreddeb numeric, efectivocreddeb numeric, clienteid varchar, numerofactura integer, fechafactura varchar, nrohabilitacioncajero integer,
  moneda smallint, facturado boolean, anulado boolean DEFAULT false, fechahoraregistro varchar, usuarioid varchar,
  numeronotacreditodebito integer, fechaemision timestamp, cuf varchar, xml text, codigorecepcion varchar, tipoemision smallint,
  enviadosin boolean DEFAULT false, facturaporcontingencia boolean, eliminado boolean DEFAULT false, procedimiento varchar,
  fechaanulacion timestamp, motivoanulacion varchar, codusuarioanulacion varchar);
CREATE TABLE IF NOT EXISTS coi.sfe_notadetalle (
  notacabeceraid integer, sucursalid integer, notaid integer, stockproductoid varchar, cantidad numeric, anotado numeric, descuento numeric,
  cobrado numeric, codigodetalletransaccion integer);

-- The note as the annulment queries read it (AnulaNotaCVCabeceraDto), with the invoice it corrects.
CREATE OR REPLACE VIEW coi.sfe_notavista AS
SELECT n.sucursalid, n.notacabeceraid, n.fecha, coalesce(f.nitemisor, 0) AS nitemisor, coalesce(f.razonsocialemisor, '') AS razonsocialemisor,
  coalesce(f.municipio, '') AS municipio, coalesce(f.telefono, '') AS telefono, coalesce(n.numeronotacreditodebito, 0) AS numeronotacreditodebito,
  coalesce(n.cuf, '') AS cuf, coalesce(f.cufd, '') AS cufd, coalesce(f.codigosucursal, 0) AS codigosucursal, coalesce(f.direccion, '') AS direccion,
  coalesce(f.codigopuntoventa, 0) AS codigopuntoventa, coalesce(n.fechaemision, n.fecha) AS fechaemision,
  coalesce(f.nombrerazonsocial, '') AS nombrerazonsocial, coalesce(f.codigotipodocumentoidentidad, 0) AS codigotipodocumentoidentidad,
  coalesce(f.numerodocumento, '') AS numerodocumento, coalesce(f.complemento, '') AS complemento, coalesce(n.clienteid, '') AS codigocliente,
  n.numerofactura, coalesce(f.cuf, '') AS numeroautorizacioncuf, coalesce(n.fechafactura, '') AS fechaemisionfactura,
  coalesce(n.anotado, 0) AS montototaloriginal, coalesce(n.montodevuelto, 0) AS montototaldevuelto,
  coalesce(n.descuentocreddeb, 0) AS montodescuentocreditodebito, coalesce(n.efectivocreddeb, 0) AS montoefectivocreditodebito,
  coalesce(f.codigodocumentosector, 24) AS codigodocumentosector, n.anulado, coalesce(n.xml, '') AS xml, n.eliminado, n.enviadosin
FROM coi.sfe_notacabecera n
LEFT JOIN LATERAL (SELECT * FROM coi.sfe_facturavista v WHERE v.numerofactura = n.numerofactura AND v.sucursalid = n.sucursalid
                   ORDER BY v.facturacabeceraid DESC LIMIT 1) f ON true;

-- 1 a note with its detail (standard or, through _temp, ICE), 2 its update; option 2 with the
-- emission data (Sfe_NotaCredDebEmitidaDtos) records the note as emitted.
CREATE OR REPLACE FUNCTION coi.sfe_guardanota(pentidad varchar, popciones integer, pprocedimiento varchar)
RETURNS TABLE(success integer, data varchar, mensajeerror varchar) LANGUAGE plpgsql AS $$
DECLARE v jsonb := coi.sfe_entidad(pentidad); cab jsonb := v->'notascreddebcabecera'; id integer;
BEGIN
  IF cab IS NULL THEN
    UPDATE coi.sfe_notacabecera SET numeronotacreditodebito = (v->>'numeronotacreditodebito')::integer,
      fechaemision = nullif(v->>'fechaemision', '')::timestamp, cuf = v->>'cuf', xml = v->>'xml', codigorecepcion = v->>'codigorecepcion',
      tipoemision = (v->>'tipoemision')::smallint, enviadosin = (v->>'enviadosin')::boolean,
      facturaporcontingencia = (v->>'facturaporcontingencia')::boolean
    WHERE notacabeceraid = (v->>'notacabeceraid')::integer;
    id := (v->>'notacabeceraid')::integer;
  ELSIF popciones = 2 THEN
    UPDATE coi.sfe_notacabecera t SET anotado = n.anotado, montodevuelto = n.montodevuelto, descuentocreddeb = n.descuentocreddeb,
      efectivocreddeb = n.efectivocreddeb, anulado = n.anulado, facturado = n.facturado
    FROM jsonb_populate_record(NULL::coi.sfe_notacabecera, cab) n WHERE t.sucursalid = n.sucursalid AND t.notaid = n.notaid
    RETURNING t.notacabeceraid INTO id;
  ELSE
    INSERT INTO coi.sfe_notacabecera
    SELECT (jsonb_populate_record(NULL::coi.sfe_notacabecera, cab || jsonb_build_object(
      'notacabeceraid', nextval(pg_get_serial_sequence('coi.sfe_notacabecera', 'notacabeceraid')),
      'fecha', coalesce(nullif(cab->>'fecha', ''), localtimestamp::text), 'anulado', coalesce(cab->'anulado', 'false'),
      'enviadosin', false, 'eliminado', false, 'procedimiento', pprocedimiento))).*
    RETURNING notacabeceraid INTO id;
    INSERT INTO coi.sfe_notadetalle
    SELECT (jsonb_populate_record(NULL::coi.sfe_notadetalle, d || jsonb_build_object('notacabeceraid', id))).*
    FROM jsonb_array_elements(coi.sfe_lista(v->'notascreddebdetalle')) AS d;
  END IF;
  IF id IS NULL THEN
    RETURN QUERY SELECT 1, ''::varchar, 'No existe la nota'::varchar;
  ELSE
    RETURN QUERY SELECT 0, jsonb_build_array(jsonb_build_object('NotaCabeceraId', id))::varchar, ''::varchar;
  END IF;
END $$;

CREATE OR REPLACE FUNCTION coi.sfe_notacreddebinsertupdate(pentidad varchar, popciones integer)
RETURNS TABLE(success integer, data varchar, mensajeerror varchar) LANGUAGE sql AS $$
  SELECT * FROM coi.sfe_guardanota(pentidad, popciones, 'sfe_notacreddebinsertupdate') $$;

CREATE OR REPLACE FUNCTION coi.sfe_notacreddebinsertupdate_temp(pentidad varchar, popciones integer)
RETURNS TABLE(success integer, data varchar, mensajeerror varchar) LANGUAGE sql AS $$
  SELECT * FROM coi.sfe_guardanota(pentidad, popciones, 'sfe_notacreddebinsertupdate_temp') $$;

-- The notes of day pfecha (of branch pbusqueda) with their detail, as a JSON list in Data.
CREATE OR REPLACE FUNCTION coi.sfe_notascreddebconsultas(pbusqueda varchar, popciones integer, pfecha timestamp)
RETURNS TABLE(success integer, data varchar, mensajeerror varchar) LANGUAGE sql AS $$
  SELECT * FROM coi.sfe_respuestalista((SELECT jsonb_agg(to_jsonb(n) - 'xml' || jsonb_build_object('detalle',
      (SELECT coalesce(jsonb_agg(to_jsonb(d)), '[]') FROM coi.sfe_notadetalle d WHERE d.notacabeceraid = n.notacabeceraid))
      ORDER BY n.notacabeceraid)
    FROM coi.sfe_notacabecera n WHERE n.fecha::date = pfecha::date AND (pbusqueda = '' OR n.sucursalid::text = pbusqueda))) $$;

-- 1 annuls the note (refused when it does not exist or is already annulled), 2 updates its reason.
CREATE OR REPLACE FUNCTION coi.sfe_notaanuladainsertupdate(pentidad varchar, popciones integer)
RETURNS TABLE(success integer, data varchar, mensajeerror varchar) LANGUAGE plpgsql AS $$
DECLARE e jsonb := coi.sfe_entidad(pentidad); anulada boolean;
BEGIN
  SELECT anulado INTO anulada FROM coi.sfe_notacabecera WHERE notacabeceraid = (e->>'notacabeceraid')::integer;
  IF anulada IS NULL THEN
    RETURN QUERY SELECT 1, ''::varchar, ('No existe la nota ' || (e->>'notacabeceraid'))::varchar;
  ELSIF anulada AND popciones = 1 THEN
    RETURN QUERY SELECT 1, ''::varchar, ('La nota ' || (e->>'notacabeceraid') || ' ya esta anulada')::varchar;
  ELSE
    UPDATE coi.sfe_notacabecera SET anulado = true, fechaanulacion = (e->>'fechaanulacion')::timestamp, motivoanulacion = e->>'motivo',
      codusuarioanulacion = e->>'codusuario' WHERE notacabeceraid = (e->>'notacabeceraid')::integer;
    RETURN QUERY SELECT 0, ''::varchar, ''::varchar;
  END IF;
END $$;

-- Note pnota of day pfecha: 1 the note (26 columns), 2 the annulled notes of the day and branch psuc,
-- 6 the same with the amounts, 3 its detail, 4 its XML (id pnumfacid), 5 the note as a JSON list in Data.
CREATE OR REPLACE FUNCTION coi.sfe_notaanuladaconsultas(popciones integer, pactivo boolean, pfecha timestamp DEFAULT NULL,
  pnota integer DEFAULT 0, pnumdoc varchar DEFAULT '', psuc varchar DEFAULT '', pnumfacid integer DEFAULT 0)
RETURNS refcursor LANGUAGE plpgsql AS $$
DECLARE c refcursor;
BEGIN
  IF popciones = 2 THEN
    OPEN c FOR SELECT notacabeceraid, numerofactura, fechaemision, numerodocumento, nombrerazonsocial, cuf, codigodocumentosector, codigosucursal
      FROM coi.sfe_notavista WHERE anulado AND fecha::date = pfecha::date AND (psuc = '' OR sucursalid::text = psuc) ORDER BY notacabeceraid;
  ELSIF popciones = 6 THEN
    OPEN c FOR SELECT notacabeceraid, numerofactura, fechaemision, numerodocumento, nombrerazonsocial, cuf, codigodocumentosector, codigosucursal,
        montototaloriginal, montodescuentocreditodebito, montototaldevuelto
      FROM coi.sfe_notavista WHERE anulado AND fecha::date = pfecha::date AND (psuc = '' OR sucursalid::text = psuc) ORDER BY notacabeceraid;
  ELSIF popciones = 3 THEN
    OPEN c FOR SELECT d.notacabeceraid, d.sucursalid, d.notaid, coalesce(d.codigodetalletransaccion, 0), coalesce(d.stockproductoid, ''),
        coalesce(p.articulo, d.stockproductoid, ''), d.cantidad
      FROM coi.sfe_notadetalle d JOIN coi.sfe_notavista n ON n.notacabeceraid = d.notacabeceraid
      LEFT JOIN coi.stockproducto p ON p.cod_producto = d.stockproductoid
      WHERE (pnumfacid <> 0 AND n.notacabeceraid = pnumfacid) OR (pnumfacid = 0 AND n.numeronotacreditodebito = pnota AND n.fecha::date = pfecha::date);
  ELSIF popciones = 4 THEN
    OPEN c FOR SELECT notacabeceraid, xml FROM coi.sfe_notavista WHERE notacabeceraid = pnumfacid;
  ELSIF popciones = 5 THEN
    OPEN c FOR SELECT * FROM coi.sfe_respuestalista((SELECT jsonb_agg(to_jsonb(n)) FROM coi.sfe_notavista n
      WHERE n.numeronotacreditodebito = pnota AND n.fecha::date = pfecha::date));
  ELSE
    OPEN c FOR SELECT sucursalid, notacabeceraid, fecha, nitemisor, razonsocialemisor, municipio, telefono, numeronotacreditodebito, cuf, cufd,
        codigosucursal, direccion, codigopuntoventa, fechaemision, nombrerazonsocial, codigotipodocumentoidentidad, numerodocumento, complemento,
        codigocliente, numerofactura, numeroautorizacioncuf, fechaemisionfactura, montototaloriginal, montototaldevuelto,
        montodescuentocreditodebito, montoefectivocreditodebito
      FROM coi.sfe_notavista WHERE numeronotacreditodebito = pnota AND fecha::date = pfecha::date AND (pnumdoc = '' OR numerodocumento = pnumdoc)
        AND NOT eliminado AND (NOT anulado OR NOT pactivo) ORDER BY notacabeceraid;
  END IF;
  RETURN c;
END $$;

-- Note pnota of day pfecha among the annulled ones.
CREATE OR REPLACE FUNCTION coi.sfe_notaeliminadaconsultas(pfecha timestamp, pnota integer, popciones integer, pactivo boolean)
RETURNS TABLE(sucursalid integer, notacabeceraid integer, fecha timestamp, nitemisor bigint, razonsocialemisor varchar, municipio varchar,
  telefono varchar, numeronotacreditodebito integer, cuf varchar, cufd varchar, codigosucursal integer, direccion varchar, codigopuntoventa integer,
  fechaemision timestamp, nombrerazonsocial varchar, codigotipodocumentoidentidad integer, numerodocumento varchar, complemento varchar,
  codigocliente varchar, numerofactura integer, numeroautorizacioncuf varchar, fechaemisionfactura varchar, montototaloriginal numeric,
  montototaldevuelto numeric, montodescuentocreditodebito numeric, montoefectivocreditodebito numeric) LANGUAGE sql AS $$
  SELECT sucursalid, notacabeceraid, fecha, nitemisor, razonsocialemisor, municipio, telefono, numeronotacreditodebito, cuf, cufd,
    codigosucursal, direccion, codigopuntoventa, fechaemision, nombrerazonsocial, codigotipodocumentoidentidad, numerodocumento, complemento,
    codigocliente, numerofactura, numeroautorizacioncuf, fechaemisionfactura, montototaloriginal, montototaldevuelto,
    montodescuentocreditodebito, montoefectivocreditodebito
  FROM coi.sfe_notavista WHERE anulado AND numeronotacreditodebito = pnota AND fecha::date = pfecha::date ORDER BY notacabeceraid $$;

-- ---------------------------------------------------------------- contingency packages and checks against SIAT
-- Offline invoices of day pfecha and branch pbusqueda: 1 those not sent to SIAT, 2 those issued with a
-- CAFC (contingency), 5 online ones SIAT did not take; 3 the days that still have offline invoices unsent.
CREATE OR REPLACE FUNCTION coi.sfe_facturapaqueteconsultas(pfecha varchar, popciones integer, pbusqueda varchar)
RETURNS refcursor LANGUAGE plpgsql AS $$
DECLARE c refcursor;
BEGIN
  IF pfecha = '' THEN pfecha := '1900-01-01'; END IF;  -- SQL Server reads '' as the date 1900-01-01
  IF popciones IN (1, 2) THEN
    OPEN c FOR SELECT fechaemision, numerofactura, numerodocumento, nombrerazonsocial, montototal, sucursalid, facturacabeceraid, xml, cufd,
        nullif(cafc, ''), codigodocumentosector, montogiftcard, cuf
      FROM coi.sfe_facturavista WHERE NOT enviadosin AND NOT eliminado AND fecha::date = pfecha::date AND (pbusqueda = '' OR sucursalid::text = pbusqueda)
        AND (popciones = 1 OR cafc <> '') ORDER BY facturacabeceraid;
  ELSIF popciones = 5 THEN
    OPEN c FOR SELECT fechaemision, numerofactura, numerodocumento, nombrerazonsocial, montototal, sucursalid, facturacabeceraid, xml, cufd,
        nullif(cafc, ''), cuf
      FROM coi.sfe_facturavista WHERE NOT enviadosin AND NOT eliminado AND tipoemision = 1 AND fecha::date = pfecha::date
        AND (pbusqueda = '' OR sucursalid::text = pbusqueda) ORDER BY facturacabeceraid;
  ELSE
    OPEN c FOR SELECT DISTINCT fecha::date::timestamp FROM coi.sfe_facturavista
      WHERE NOT enviadosin AND NOT eliminado AND (pbusqueda = '' OR sucursalid::text = pbusqueda) ORDER BY 1;
  END IF;
  RETURN c;
END $$;

-- The invoices of the branch between two days: ptipo 1 only those not sent to SIAT, otherwise all.
CREATE OR REPLACE FUNCTION coi.sfe_facturapaqueteconsultasreporte(pfecha timestamp, pfecha2 timestamp, ptipo integer, psucursal varchar)
RETURNS TABLE(fechaemision timestamp, numerofactura integer, numerodocumento varchar, nombrerazonsocial varchar, montototal numeric,
  estado varchar, cuf varchar, sucursal varchar, facturacabeceraid integer, sucursalid integer, enviadosin boolean) LANGUAGE sql AS $$
  SELECT fechaemision, numerofactura, numerodocumento, nombrerazonsocial, montototal,
    (CASE WHEN anulado THEN 'ANULADA' WHEN enviadosin THEN 'ENVIADA' ELSE 'PENDIENTE' END)::varchar, cuf, sucursalid::varchar,
    facturacabeceraid, sucursalid, enviadosin
  FROM coi.sfe_facturavista WHERE NOT eliminado AND fecha::date BETWEEN pfecha::date AND pfecha2::date
    AND (psucursal = '' OR sucursalid::text = psucursal) AND (ptipo <> 1 OR NOT enviadosin) ORDER BY facturacabeceraid $$;

-- Checks of the branch's invoices between two days: 1 offline not sent, 2 not printed, 3 online not
-- sent, 4 CUF/XML still to regenerate, 5 annulled, 6 offline without XML, 7 offline sent, 8 annulled
-- and sent.
CREATE OR REPLACE FUNCTION coi.sfe_verificafacturasiatconsultas(popciones integer, pfecha1 timestamp, pfecha2 timestamp, pbusqueda varchar)
RETURNS refcursor LANGUAGE plpgsql AS $$
DECLARE c refcursor;
BEGIN
  IF popciones = 4 THEN
    OPEN c FOR SELECT factmodifid, coalesce(cufanterior, ''), nullif(fecha, '')::timestamp, numerofactura, sucursalid, facturacabeceraid
      FROM coi.sfe_facturamodificada WHERE NOT procesado AND nullif(fecha, '')::date BETWEEN pfecha1::date AND pfecha2::date
        AND (pbusqueda = '' OR sucursalid::text = pbusqueda) ORDER BY factmodifid;
  ELSIF popciones IN (2, 5) THEN
    OPEN c FOR SELECT fechaemision, numerofactura, numerodocumento, nombrerazonsocial, montototal,
        (CASE WHEN anulado THEN 'ANULADA' WHEN impresion THEN 'IMPRESA' ELSE 'NO IMPRESA' END)::varchar, cuf, sucursalid::varchar
      FROM coi.sfe_facturavista WHERE NOT eliminado AND fecha::date BETWEEN pfecha1::date AND pfecha2::date
        AND (pbusqueda = '' OR sucursalid::text = pbusqueda) AND CASE popciones WHEN 2 THEN NOT impresion ELSE anulado END
      ORDER BY facturacabeceraid;
  ELSE
    OPEN c FOR SELECT fechaemision, numerofactura, numerodocumento, nombrerazonsocial, montototal,
        (CASE WHEN anulado THEN 'ANULADA' WHEN enviadosin THEN 'ENVIADA' ELSE 'PENDIENTE' END)::varchar, cuf, sucursalid::varchar,
        facturacabeceraid, sucursalid, enviadosin
      FROM coi.sfe_facturavista WHERE NOT eliminado AND fecha::date BETWEEN pfecha1::date AND pfecha2::date
        AND (pbusqueda = '' OR sucursalid::text = pbusqueda)
        AND CASE popciones WHEN 1 THEN NOT enviadosin AND tipoemision <> 1 WHEN 3 THEN NOT enviadosin AND tipoemision = 1
          WHEN 6 THEN tipoemision <> 1 AND xml = '' WHEN 7 THEN enviadosin AND tipoemision <> 1 WHEN 8 THEN anulado AND anulacionenviadasin
          ELSE true END
      ORDER BY facturacabeceraid;
  END IF;
  RETURN c;
END $$;

-- ---------------------------------------------------------------- daily stock count
CREATE TABLE IF NOT EXISTS coi.existenciadiaria (
  fecha timestamp, cod_sucursal varchar, cod_insumo varchar, cod_plantilla varchar, inicial numeric, cant_ingreso numeric, cant_traspaso numeric,
  cant_desperdiciada numeric, cant_refrigerio numeric, cant_control_calidad numeric, inventario_final numeric, uso numeric, ventas numeric,
  diferencia numeric, cant_verificada numeric, observaciones varchar, procesado boolean, pendiente boolean, fecha_confirmacion timestamp,
  heladeria boolean DEFAULT false, PRIMARY KEY (fecha, cod_sucursal, cod_insumo));

-- Filter "1_date|2_branch|3_template". 1 the count sheet: each supply with its balance, transfers and
-- orders of the day; 2 Success 0 when the day's count is already recorded; 3 the recorded count.
CREATE OR REPLACE FUNCTION coi.sfe_existenciadiaria(pbusqueda varchar, popciones integer, pheladeria boolean)
RETURNS refcursor LANGUAGE plpgsql AS $$
DECLARE c refcursor; dia date := coalesce(nullif(coi.sfe_filtro(pbusqueda, 1), '')::date, current_date); suc varchar := coi.sfe_filtro(pbusqueda, 2);
BEGIN
  IF popciones = 2 THEN
    OPEN c FOR SELECT CASE WHEN count(*) > 0 THEN 0 ELSE 1 END, count(*)::varchar,
        CASE WHEN count(*) > 0 THEN '' ELSE 'No se registro la existencia diaria del ' || dia END::varchar
      FROM coi.existenciadiaria WHERE fecha::date = dia AND (suc = '' OR cod_sucursal = suc) AND heladeria = pheladeria;
  ELSIF popciones = 3 THEN
    OPEN c FOR SELECT coalesce(p.articulo, ''), e.fecha, e.cod_sucursal, e.cod_insumo, coalesce(i.unidad, ''), coalesce(i.articulo, ''),
        coalesce(e.cod_plantilla, ''), coalesce(e.inicial, 0), coalesce(e.cant_ingreso, 0), coalesce(e.cant_traspaso, 0), coalesce(e.cant_desperdiciada, 0),
        coalesce(e.cant_refrigerio, 0), coalesce(e.cant_control_calidad, 0), coalesce(e.inventario_final, 0), coalesce(e.uso, 0), coalesce(e.ventas, 0),
        coalesce(e.diferencia, 0), coalesce(e.cant_verificada, 0), coalesce(e.observaciones, ''), coalesce(e.procesado, false), e.pendiente,
        coalesce(e.fecha_confirmacion, e.fecha)
      FROM coi.existenciadiaria e LEFT JOIN coi.stockinsumo i ON i.codigo = e.cod_insumo LEFT JOIN coi.stockinsumo p ON p.codigo = i.cod_insumo_padre
      WHERE e.fecha::date = dia AND (suc = '' OR e.cod_sucursal = suc) AND e.heladeria = pheladeria ORDER BY e.cod_insumo;
  ELSE
    OPEN c FOR SELECT coalesce(p.articulo, ''), i.codigo, i.articulo, i.unidad, coalesce(i.cod_sap, ''), coalesce(i.saldoactual, 0),
        coalesce((SELECT sum(t.cantidad) FROM coi.transferencia t WHERE t.cod_insumo = i.codigo AND t.suc_recibe = suc AND t.fecha::date = dia), 0),
        coalesce((SELECT sum(q.cantidad) FROM coi.pedidocentral q WHERE q.cod_insumo = i.codigo AND q.cod_sucursal = suc AND q.fecha::date = dia), 0),
        coalesce((SELECT sum(t.cantidad) FROM coi.transferencia t WHERE t.cod_insumo = i.codigo AND t.suc_sale = suc AND t.fecha::date = dia), 0),
        0::numeric, 0::numeric, coalesce(i.saldoactual, 0), dia::timestamp
      FROM coi.stockinsumo i LEFT JOIN coi.stockinsumo p ON p.codigo = i.cod_insumo_padre WHERE i.activo ORDER BY i.codigo;
  END IF;
  RETURN c;
END $$;

CREATE OR REPLACE FUNCTION coi.existenciadiariaconsultas(pbusqueda varchar, popciones integer, pactivo boolean)
RETURNS refcursor LANGUAGE sql AS $$ SELECT coi.sfe_existenciadiaria(pbusqueda, popciones, false) $$;

CREATE OR REPLACE FUNCTION coi.existenciadiariaheladeriaconsultas(pbusqueda varchar, popciones integer, pactivo boolean)
RETURNS refcursor LANGUAGE sql AS $$ SELECT coi.sfe_existenciadiaria(pbusqueda, popciones, true) $$;

-- ---------------------------------------------------------------- sales reports by product (filter "1_from|2_to")
CREATE OR REPLACE FUNCTION coi.productoventaconsultas(pbusqueda varchar, popciones integer, pactivo boolean)
RETURNS TABLE(sucursal varchar, fecha varchar, factura varchar, producto varchar, cantidad numeric, total numeric, descuento numeric,
  subtotal numeric, tipo_precio varchar, equivalencia numeric, interpretacion varchar, cantidad_unidad numeric) LANGUAGE sql AS $$
  SELECT f.sucursalid::varchar, to_char(f.fecha, 'DD/MM/YYYY'), f.numerofactura::varchar, coalesce(d.descripcion, d.codigoproducto, ''), d.cantidad,
    d.cantidad * d.preciounitario, coalesce(d.montodescuento, 0), d.subtotal, 'NORMAL'::varchar, coalesce(p.equivalencia_detalle, 1),
    coalesce(p.cod_unidad, '')::varchar, d.cantidad * coalesce(p.equivalencia_detalle, 1)
  FROM coi.sfe_facturadetalle d JOIN coi.sfe_facturavista f ON f.facturacabeceraid = d.facturacabeceraid
  LEFT JOIN coi.stockproducto p ON p.cod_producto = d.codigoproducto
  WHERE NOT f.anulado AND NOT f.eliminado
    AND f.fecha::date BETWEEN coalesce(nullif(coi.sfe_filtro(pbusqueda, 1), '')::date, '-infinity') AND coalesce(nullif(coi.sfe_filtro(pbusqueda, 2), '')::date, 'infinity')
  ORDER BY f.facturacabeceraid, d.orden $$;

CREATE OR REPLACE FUNCTION coi.productoheladeriaconsultas(pbusqueda varchar, popciones integer, pactivo boolean)
RETURNS TABLE(fecha varchar, cod_sap varchar, nombre varchar, cantidad numeric, cobrado numeric) LANGUAGE sql AS $$
  SELECT to_char(f.fecha, 'DD/MM/YYYY'), coalesce(p.cod_sap, ''), coalesce(d.descripcion, ''), sum(d.cantidad), sum(d.subtotal)
  FROM coi.sfe_facturadetalle d JOIN coi.sfe_facturavista f ON f.facturacabeceraid = d.facturacabeceraid
  LEFT JOIN coi.stockproducto p ON p.cod_producto = d.codigoproducto
  WHERE NOT f.anulado AND NOT f.eliminado
    AND f.fecha::date BETWEEN coalesce(nullif(coi.sfe_filtro(pbusqueda, 1), '')::date, '-infinity') AND coalesce(nullif(coi.sfe_filtro(pbusqueda, 2), '')::date, 'infinity')
  GROUP BY 1, 2, 3 ORDER BY 1, 3 $$;

-- ---------------------------------------------------------------- product homologation (GestorHomologacionProductos)
CREATE TABLE IF NOT EXISTS coi.sfe_homologacionproducto (
  codigoactividadid varchar, productoidsin varchar, productoid varchar PRIMARY KEY, activo boolean);

-- 1 the products on sale (those in coi.stockproducto), 2 every homologated product or service.
CREATE OR REPLACE FUNCTION coi.sfe_homologacionproductosconsultas(pbusqueda varchar, popciones integer, pactivo boolean)
RETURNS TABLE(codigoactividadid varchar, productoidsin varchar, productoid varchar, activo boolean) LANGUAGE sql AS $$
  SELECT h.codigoactividadid, h.productoidsin, h.productoid, h.activo FROM coi.sfe_homologacionproducto h
  WHERE (pbusqueda = '' OR h.productoid = pbusqueda) AND (h.activo OR NOT pactivo)
    AND (popciones = 2 OR EXISTS (SELECT 1 FROM coi.stockproducto p WHERE p.cod_producto = h.productoid))
  ORDER BY h.productoid $$;
