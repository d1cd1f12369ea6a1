-- Counter sale (Facturacion / Facturar): the sales menu, products with prices, the legacy
-- invoicing authorization (dosificación), the cashier's open enablement, the dollar rate, and
-- the invoice tables the sale writes (FACTUR and its details). [COI].[X] with @pA runs as
-- coi.x(pa => ...). Products live in coi.stockproducto (20_repository.sql). Re-runnable.
SET client_min_messages = warning;

-- ------------------------------------------------------------------ sales menu and products
-- One row per menu button: text, parent (0 = main menu), own code, active, the product sold
-- from it (eat-in / take-away) and whether it opens a combo. Columns are read by position.
CREATE TABLE IF NOT EXISTS coi.menu_ventas (
    descripcion         varchar(40) NOT NULL,
    cod_padre           varchar(10) NOT NULL,
    cod_hijo            varchar(10) PRIMARY KEY,
    nivel               integer NOT NULL DEFAULT 1,
    activo              integer NOT NULL DEFAULT 1,
    orden               integer NOT NULL DEFAULT 0,
    combo               boolean NOT NULL DEFAULT false,
    combo_especial      integer NOT NULL DEFAULT 0,
    cod_producto        varchar(10) NOT NULL DEFAULT '',
    combo_sabor         integer NOT NULL DEFAULT 0,
    ruta_imagen         varchar(250) NOT NULL DEFAULT '',
    cod_producto_llevar varchar(10) NOT NULL DEFAULT '',
    combo_nivel         integer NOT NULL DEFAULT 0,
    heladeria           boolean NOT NULL DEFAULT false
);

INSERT INTO coi.stockproducto (cod_producto, cod_producto_padre, activo, articulo, precio, cod_unidad, precio_detalle,
    cod_unidad_detalle, equivalencia_detalle, activo_detalle, cant_promocion) VALUES
    ('P001', '', true, 'POLLO 1/4', 25.00, 'UNIDAD', 25.00, 'UNIDAD', 1, false, 0),
    ('P002', '', true, 'POLLO 1/2', 45.00, 'UNIDAD', 45.00, 'UNIDAD', 1, false, 0),
    ('B001', '', true, 'COCA COLA 500ML', 8.00, 'UNIDAD', 8.00, 'UNIDAD', 1, false, 0),
    ('B002', '', true, 'AGUA 500ML', 5.00, 'UNIDAD', 5.00, 'UNIDAD', 1, false, 0)
ON CONFLICT DO NOTHING;

INSERT INTO coi.menu_ventas (descripcion, cod_padre, cod_hijo, nivel, orden, cod_producto, cod_producto_llevar) VALUES
    ('POLLOS', '0', '01', 1, 1, '', ''),
    ('BEBIDAS', '0', '03', 1, 2, '', ''),
    ('POLLO 1/4', '01', '0101', 2, 1, 'P001', 'P001'),
    ('POLLO 1/2', '01', '0102', 2, 2, 'P002', 'P002'),
    ('COCA COLA 500ML', '03', '0301', 2, 1, 'B001', 'B001'),
    ('AGUA 500ML', '03', '0302', 2, 2, 'B002', 'B002')
ON CONFLICT DO NOTHING;

-- Companies that invoice products of other companies (third-party invoicing); a product
-- without a row here is invoiced by the branch's own company (WC_TITULO1 / WC_NIT).
CREATE TABLE IF NOT EXISTS coi.empresa_producto (
    cod_producto varchar(10) PRIMARY KEY,
    empresa      varchar(100) NOT NULL,
    nit          varchar(20) NOT NULL,
    activa       boolean NOT NULL DEFAULT true
);

-- [COI].[OBTIENE_TABLA_MENU_VENTAS] @Heladeria
-- The waiter screens (Alratia) read the button colour at [14] (main menu of a table) and [17]
-- (positions 15 and 16 are read by no screen), filter by COD_MENUS_PADRE, and keep a main-menu
-- button only when the next row is one of its buttons: rows come in tree order, each button
-- followed by its own buttons, siblings by ORDEN.
ALTER TABLE coi.menu_ventas ADD COLUMN IF NOT EXISTS color varchar(10) NOT NULL DEFAULT '';
DO $$ BEGIN
    IF NOT EXISTS (SELECT 1 FROM pg_proc WHERE proname = 'obtiene_tabla_menu_ventas' AND 'COD_MENUS_PADRE' = ANY (proargnames)) THEN
        DROP FUNCTION IF EXISTS coi.obtiene_tabla_menu_ventas(boolean);
    END IF;
END $$;
CREATE OR REPLACE FUNCTION coi.obtiene_tabla_menu_ventas(heladeria boolean)
RETURNS TABLE ("DESCRIPCION" varchar, "COD_MENUS_PADRE" varchar, "COD_HIJO" varchar, "NIVEL" integer, "ACTIVO" integer,
    "ORDEN" integer, "COMBO" boolean, "COMBO_ESPECIAL" integer, "COD_PRODUCTO" varchar, "COMBO_SABOR" integer,
    "RUTA_IMAGEN" varchar, "COD_PRODUCTO_LLEVAR" varchar, "COMBO_NIVEL" integer, "HELADERIA" boolean,
    "COLOR_MENU" varchar, "LIBRE_15" varchar, "LIBRE_16" varchar, "COLOR" varchar)
LANGUAGE sql STABLE AS $$
    WITH RECURSIVE arbol AS (
        SELECT m.cod_hijo, ARRAY[lpad(m.orden::text, 6, '0') || m.cod_hijo] AS ruta
        FROM coi.menu_ventas m WHERE m.cod_padre = '0' AND m.heladeria = obtiene_tabla_menu_ventas.heladeria
        UNION ALL
        SELECT h.cod_hijo, a.ruta || (lpad(h.orden::text, 6, '0') || h.cod_hijo)
        FROM coi.menu_ventas h JOIN arbol a ON h.cod_padre = a.cod_hijo
        WHERE h.heladeria = obtiene_tabla_menu_ventas.heladeria AND array_length(a.ruta, 1) < 10)
    SELECT m.descripcion, m.cod_padre, m.cod_hijo, m.nivel, m.activo, m.orden, m.combo, m.combo_especial, m.cod_producto,
           m.combo_sabor, m.ruta_imagen, m.cod_producto_llevar, m.combo_nivel, m.heladeria, m.color, ''::varchar, ''::varchar, m.color
    FROM coi.menu_ventas m LEFT JOIN arbol a ON a.cod_hijo = m.cod_hijo
    WHERE m.heladeria = obtiene_tabla_menu_ventas.heladeria
    ORDER BY a.ruta, m.cod_padre, m.orden, m.cod_hijo;
$$;

-- [COI].[OBTIENE_SERVIDOR]: where the menu images are kept (paths in RUTA_IMAGEN are full).
CREATE OR REPLACE FUNCTION coi.obtiene_servidor()
RETURNS TABLE ("SERVIDOR" varchar) LANGUAGE sql STABLE AS $$ SELECT ''::varchar; $$;

-- [COI].[OBTIENE_COMBO_MENU_VENTAS] @CodHijo, @Heladeria and the other combo flags of a button
-- (the table screens read [1]: 1 marks a special combo).
DO $$ BEGIN
    IF NOT EXISTS (SELECT 1 FROM pg_proc WHERE proname = 'obtiene_combo_menu_ventas' AND 'COMBO_ESPECIAL' = ANY (proargnames)) THEN
        DROP FUNCTION IF EXISTS coi.obtiene_combo_menu_ventas(varchar, boolean);
    END IF;
END $$;
CREATE OR REPLACE FUNCTION coi.obtiene_combo_menu_ventas(codhijo varchar, heladeria boolean)
RETURNS TABLE ("COMBO" boolean, "COMBO_ESPECIAL" integer) LANGUAGE sql STABLE AS $$
    SELECT m.combo, m.combo_especial FROM coi.menu_ventas m WHERE m.cod_hijo = codhijo AND m.heladeria = obtiene_combo_menu_ventas.heladeria;
$$;
CREATE OR REPLACE FUNCTION coi.obtiene_combo_especial_menu_ventas(codhijo varchar)
RETURNS TABLE ("COMBO_ESPECIAL" integer) LANGUAGE sql STABLE AS $$
    SELECT m.combo_especial FROM coi.menu_ventas m WHERE m.cod_hijo = codhijo;
$$;
CREATE OR REPLACE FUNCTION coi.obtiene_combo_nivel_menu_ventas(codhijo varchar)
RETURNS TABLE ("COMBO_NIVEL" integer) LANGUAGE sql STABLE AS $$
    SELECT m.combo_nivel FROM coi.menu_ventas m WHERE m.cod_hijo = codhijo;
$$;
CREATE OR REPLACE FUNCTION coi.obtiene_combo_sabores_menu_ventas(codhijo varchar)
RETURNS TABLE ("COMBO_SABOR" integer) LANGUAGE sql STABLE AS $$
    SELECT m.combo_sabor FROM coi.menu_ventas m WHERE m.cod_hijo = codhijo;
$$;

-- [COI].[OBTIENE_CANTIDAD_SABORES_MENU_VENTAS] @CodProducto: how many flavours a combo takes.
CREATE OR REPLACE FUNCTION coi.obtiene_cantidad_sabores_menu_ventas(codproducto varchar)
RETURNS TABLE ("CANTIDAD" integer) LANGUAGE sql STABLE AS $$
    SELECT count(*)::integer FROM coi.menu_ventas m WHERE m.cod_padre = codproducto AND m.activo = 1;
$$;

-- [COI].[CONSULTA_PRODUCTOS] @CodProducto, @CodCliente: the product with its price, excise tax
-- per unit and the company that invoices it.
CREATE OR REPLACE FUNCTION coi.consulta_productos(codproducto varchar, codcliente varchar)
RETURNS TABLE ("ARTICULO" varchar, "PRECIO" numeric, "UNIDAD" varchar, "ICE" numeric, "NIT" varchar,
    "EQUIVALENCIA_DETALLE" numeric, "PRECIO_DETALLE" numeric, "PRECIO_UNIT_DETALLE" numeric, "UNIDAD_DETALLE" varchar,
    "CANT_PROMOCION" numeric)
LANGUAGE sql STABLE AS $$
    SELECT p.articulo, p.precio, coalesce(p.cod_unidad, ''), coalesce(i.cantidadice, 0),
           coalesce(e.nit, coi.getvalorconfig('WC_NIT')), coalesce(p.equivalencia_detalle, 1),
           coalesce(p.precio_detalle, p.precio), round(coalesce(p.precio_detalle, p.precio) / coalesce(nullif(p.equivalencia_detalle, 0), 1), 2),
           coalesce(p.cod_unidad_detalle, ''), coalesce(p.cant_promocion, 0)
    FROM coi.stockproducto p
    LEFT JOIN coi.stockproductoice i ON i.codproducto = p.cod_producto AND i.activo
    LEFT JOIN coi.empresa_producto e ON e.cod_producto = p.cod_producto
    WHERE p.cod_producto = consulta_productos.codproducto;
$$;

-- [COI].[CONSULTA_PRODUCTO_SERVICIOS] @CodProducto, @Servicios
CREATE OR REPLACE FUNCTION coi.consulta_producto_servicios(codproducto varchar, servicios boolean)
RETURNS TABLE ("ARTICULO" varchar, "PRECIO" numeric, "UNIDAD" varchar, "ICE" numeric, "NIT" varchar,
    "EQUIVALENCIA_DETALLE" numeric, "PRECIO_DETALLE" numeric, "PRECIO_UNIT_DETALLE" numeric, "UNIDAD_DETALLE" varchar,
    "CANT_PROMOCION" numeric)
LANGUAGE sql STABLE AS $$ SELECT * FROM coi.consulta_productos(codproducto, ''); $$;

-- [COI].[OBTIENE_DETALLE_PRODUCTO] @CodProducto: wholesale and unit presentations.
CREATE OR REPLACE FUNCTION coi.obtiene_detalle_producto(codproducto varchar)
RETURNS TABLE ("CANT1" numeric, "UNI1" varchar, "CANT2" numeric, "UNI2" varchar, "PRECIO" numeric, "PRECIO_DETALLE" numeric, "ICE" numeric)
LANGUAGE sql STABLE AS $$
    SELECT 1::numeric, coalesce(p.cod_unidad_detalle, ''), coalesce(p.equivalencia_detalle, 1), coalesce(p.cod_unidad, ''),
           p.precio, p.precio_detalle, coalesce(i.cantidadice, 0)
    FROM coi.stockproducto p LEFT JOIN coi.stockproductoice i ON i.codproducto = p.cod_producto AND i.activo
    WHERE p.cod_producto = obtiene_detalle_producto.codproducto;
$$;

-- [COI].[OBTIENE_CODIGO_DE_PRODUCTO] @Articulo and [COI].[OBTIENE_CODIGO_BARRA] @CodigoBarra, @CodSucursal
CREATE OR REPLACE FUNCTION coi.obtiene_codigo_de_producto(articulo varchar)
RETURNS TABLE ("COD_PRODUCTO" varchar) LANGUAGE sql STABLE AS $$
    SELECT p.cod_producto FROM coi.stockproducto p WHERE upper(trim(p.articulo)) = upper(trim(obtiene_codigo_de_producto.articulo));
$$;
CREATE OR REPLACE FUNCTION coi.obtiene_codigo_barra(codigobarra varchar, codsucursal varchar)
RETURNS TABLE ("COD_PRODUCTO" varchar) LANGUAGE sql STABLE AS $$
    SELECT p.cod_producto FROM coi.stockproducto p WHERE p.codigo_barra = codigobarra;
$$;

-- Product checks: VALIDO plus the product's name for the refusal message.
CREATE OR REPLACE FUNCTION coi.verifica_producto_existe(codproducto varchar)
RETURNS TABLE ("EXISTE" varchar) LANGUAGE sql STABLE AS $$
    SELECT CASE WHEN EXISTS (SELECT 1 FROM coi.stockproducto p WHERE p.cod_producto = codproducto) THEN '1' ELSE '0' END::varchar;
$$;
CREATE OR REPLACE FUNCTION coi.verifica_producto_activo(codproducto varchar)
RETURNS TABLE ("VALIDO" boolean, "ARTICULO" varchar) LANGUAGE sql STABLE AS $$
    SELECT coalesce(p.activo, false), p.articulo FROM coi.stockproducto p WHERE p.cod_producto = codproducto;
$$;
CREATE OR REPLACE FUNCTION coi.verifica_producto_sin_precio(codproducto varchar)
RETURNS TABLE ("VALIDO" boolean, "ARTICULO" varchar) LANGUAGE sql STABLE AS $$
    SELECT coalesce(p.precio, 0) > 0, p.articulo FROM coi.stockproducto p WHERE p.cod_producto = codproducto;
$$;
CREATE OR REPLACE FUNCTION coi.verifica_activo_precio_detalle(codproducto varchar)
RETURNS TABLE ("VALIDO" boolean, "ARTICULO" varchar) LANGUAGE sql STABLE AS $$
    SELECT coalesce(p.activo_detalle, false), p.articulo FROM coi.stockproducto p WHERE p.cod_producto = codproducto;
$$;

-- [COI].[VERIFICA_EMPRESA_ACTIVA_PRODUCTO] / [COI].[VERIFICA_DOSIFI_PRODUCTO] @CodProducto:
-- [0] whether the invoicing company is active / has an active authorization, [1] the company.
CREATE OR REPLACE FUNCTION coi.verifica_empresa_activa_producto(codproducto varchar)
RETURNS TABLE ("ACTIVA" boolean, "EMPRESA" varchar) LANGUAGE sql STABLE AS $$
    SELECT coalesce(e.activa, true), coalesce(e.empresa, coi.getvalorconfig('WC_TITULO1'))
    FROM (SELECT codproducto AS cod) x LEFT JOIN coi.empresa_producto e ON e.cod_producto = x.cod;
$$;

-- ------------------------------------------------------------------ legacy invoicing authorization
CREATE TABLE IF NOT EXISTS coi.dosificacion (
    num_autorizacion     varchar(20) PRIMARY KEY,
    cod_sucursal         varchar(10) NOT NULL,
    empresa              varchar(100) NOT NULL,
    nit                  varchar(20) NOT NULL,
    actividad_economica  varchar(100) NOT NULL DEFAULT '',
    sfc                  varchar(40) NOT NULL DEFAULT '',
    fecha_limite_emision timestamp NOT NULL,
    leyenda              varchar(250) NOT NULL DEFAULT '',
    ultima_factura       integer NOT NULL DEFAULT 0,
    cafc                 boolean NOT NULL DEFAULT false,
    activo               boolean NOT NULL DEFAULT true
);
INSERT INTO coi.dosificacion (num_autorizacion, cod_sucursal, empresa, nit, actividad_economica, sfc, fecha_limite_emision, leyenda) VALUES
    ('1000000000001', '01', 'VELLELIO S.R.L.', '1020304050', 'RESTAURANTES', 'SFC-001', '2099-12-31',
     'Ley N° 453: Tienes derecho a recibir información sobre las características y contenidos de los servicios que utilices.')
ON CONFLICT DO NOTHING;

CREATE OR REPLACE FUNCTION coi.verifica_dosifi_producto(codproducto varchar)
RETURNS TABLE ("DOSIFICADA" boolean, "EMPRESA" varchar) LANGUAGE sql STABLE AS $$
    SELECT EXISTS (SELECT 1 FROM coi.dosificacion d WHERE d.activo AND d.nit = coalesce(e.nit, coi.getvalorconfig('WC_NIT'))
                   AND d.fecha_limite_emision >= LOCALTIMESTAMP),
           coalesce(e.empresa, coi.getvalorconfig('WC_TITULO1'))
    FROM (SELECT codproducto AS cod) x LEFT JOIN coi.empresa_producto e ON e.cod_producto = x.cod;
$$;

-- [COI].[OBTIENE_EMPRESA_PRODUCTO] @CodProducto and [COI].[VALIDA_PRODUCTO_TERCEROS] @CodProducto
CREATE OR REPLACE FUNCTION coi.obtiene_empresa_producto(codproducto varchar)
RETURNS TABLE ("EMPRESA" varchar, "NIT" varchar) LANGUAGE sql STABLE AS $$
    SELECT coalesce(e.empresa, coi.getvalorconfig('WC_TITULO1')), coalesce(e.nit, coi.getvalorconfig('WC_NIT'))
    FROM (SELECT codproducto AS cod) x LEFT JOIN coi.empresa_producto e ON e.cod_producto = x.cod;
$$;
CREATE OR REPLACE FUNCTION coi.valida_producto_terceros(codproducto varchar)
RETURNS TABLE ("VALIDO" boolean) LANGUAGE sql STABLE AS $$
    SELECT e.nit IS NULL OR e.nit = coi.getvalorconfig('WC_NIT') OR coi.getvalorconfig('WL_FACT_TERCERO') = 'True'
    FROM (SELECT codproducto AS cod) x LEFT JOIN coi.empresa_producto e ON e.cod_producto = x.cod;
$$;

-- [COI].[OBTIENE_DOSIFICACION] @CodSucursal, @Cafc: the branch's authorizations in force, with
-- the number the next invoice will take.
-- FECHA_ACTUAL and EXPIRACION (yyyymmdd): FacturarMesas warns when the deadline is near.
DROP FUNCTION IF EXISTS coi.obtiene_dosificacion(varchar, boolean);
CREATE OR REPLACE FUNCTION coi.obtiene_dosificacion(codsucursal varchar, cafc boolean)
RETURNS TABLE ("NUM_AUTORIZACION" varchar, "EMPRESA" varchar, "NIT" varchar, "FACTURA" varchar, "ACTECONOM" varchar,
    "SFC" varchar, "FECHA_LIMITE_EMISION" timestamp, "LEYENDA" varchar, "FECHA_ACTUAL" varchar, "EXPIRACION" varchar)
LANGUAGE sql STABLE AS $$
    SELECT d.num_autorizacion, d.empresa, d.nit, 'FACTURA Nº ' || (d.ultima_factura + 1), d.actividad_economica, d.sfc,
           d.fecha_limite_emision, d.leyenda, to_char(LOCALTIMESTAMP, 'YYYYMMDD')::varchar, to_char(d.fecha_limite_emision, 'YYYYMMDD')::varchar
    FROM coi.dosificacion d
    WHERE d.cod_sucursal = codsucursal AND d.activo AND d.cafc = obtiene_dosificacion.cafc AND d.fecha_limite_emision >= LOCALTIMESTAMP
    ORDER BY d.nit = coi.getvalorconfig('WC_NIT') DESC, d.num_autorizacion;
$$;

-- [COI].[OBTIENE_DOSIFICACION_AUTORIZACION] @CodSucursal, @NumAutorizacion: [0] SFC, [1] deadline,
-- [2] company, [3] legend printed on the invoice.
CREATE OR REPLACE FUNCTION coi.obtiene_dosificacion_autorizacion(codsucursal varchar, numautorizacion varchar)
RETURNS TABLE ("SFC" varchar, "FECHA_LIMITE_EMISION" timestamp, "EMPRESA" varchar, "LEYENDA" varchar)
LANGUAGE sql STABLE AS $$
    SELECT d.sfc, d.fecha_limite_emision, d.empresa, d.leyenda FROM coi.dosificacion d
    WHERE d.num_autorizacion = numautorizacion;
$$;

-- [COI].[OBTIENE_NUM_FACTURA] @CodSucursal, @NumAutorizacion, @Consulta: the next number.
CREATE OR REPLACE FUNCTION coi.obtiene_num_factura(codsucursal varchar, numautorizacion varchar, consulta boolean)
RETURNS TABLE ("FACTURA" varchar) LANGUAGE sql STABLE AS $$
    SELECT (d.ultima_factura + 1)::varchar FROM coi.dosificacion d WHERE d.num_autorizacion = numautorizacion;
$$;

-- [COI].[OBTIENE_SUC_II] @CodSucursal, @Nit: [0] branch number (Num_Suc_Renta of the printed invoice,
-- read with Convert.ToInt32; 0 is the head office), [1] address, [2] phones.
DROP FUNCTION IF EXISTS coi.obtiene_suc_ii(varchar, varchar);
CREATE OR REPLACE FUNCTION coi.obtiene_suc_ii(codsucursal varchar, nit varchar)
RETURNS TABLE ("NUM_SUCURSAL" varchar, "DIRECCION" varchar, "TELEFONOS" varchar) LANGUAGE sql STABLE AS $$
    SELECT coalesce(nullif(regexp_replace(codsucursal, '\D', '', 'g'), '')::int, 0)::varchar,
           coalesce(coi.getvalorconfig('WC_DIR_SUCURSAL'), '')::varchar, coalesce(coi.getvalorconfig('WC_TEL_EMPRESA'), '')::varchar;
$$;

-- ------------------------------------------------------------------ cashier and dollar rate
CREATE TABLE IF NOT EXISTS coi.cotizacion_dolar (
    fecha  timestamp PRIMARY KEY,
    compra numeric(10, 4) NOT NULL,
    venta  numeric(10, 4) NOT NULL
);
INSERT INTO coi.cotizacion_dolar VALUES ('2024-01-01', 6.86, 6.96) ON CONFLICT DO NOTHING;

-- [COI].[OBTIENE_ULTIMA_COTIZACION_DOLAR]: [0] date, [1] buying, [2] selling (the rate used).
CREATE OR REPLACE FUNCTION coi.obtiene_ultima_cotizacion_dolar()
RETURNS TABLE ("FECHA" timestamp, "COMPRA" numeric, "VENTA" numeric) LANGUAGE sql STABLE AS $$
    SELECT c.fecha, c.compra, c.venta FROM coi.cotizacion_dolar c ORDER BY c.fecha DESC LIMIT 1;
$$;

-- The branch's point of sale and user 0001's open enablement, so the counter can sell.
INSERT INTO coi.sfe_puntoventa (puntoventaid, descripcion, tipopuntoventaid, activo) VALUES (0, 'CAJA 1', 1, true) ON CONFLICT DO NOTHING;
INSERT INTO coi.sfe_cajero (nrohablitacioncajero, codusuariocajero, activo, terminal, fechahora, montoinicio, codusuario, cerrado,
    declaradobs, declaradous, turno, cotizcompra, diferencia, atencionmesa, gastobs, tarjeta, puntoventaid)
VALUES (1, '0001', true, '', LOCALTIMESTAMP, 0, '0001', false, 0, 0, true, 6.86, 0, false, 0, 0, 0)
ON CONFLICT DO NOTHING;

-- The user's open enablement (LOGIN name, point of sale).
CREATE OR REPLACE FUNCTION coi.habilitacion_abierta(codusuario varchar)
RETURNS TABLE (nro integer, terminal varchar, fechahora timestamp, puntoventaid integer, puntoventa varchar)
LANGUAGE sql STABLE AS $$
    SELECT j.nrohablitacioncajero, coalesce(j.terminal, ''), j.fechahora, coalesce(j.puntoventaid, 0), coalesce(p.descripcion, '')
    FROM coi.sfe_cajero j LEFT JOIN coi.sfe_puntoventa p ON p.puntoventaid = j.puntoventaid
    WHERE j.codusuariocajero = habilitacion_abierta.codusuario AND j.activo AND NOT j.cerrado
    ORDER BY j.nrohablitacioncajero DESC LIMIT 1;
$$;

-- [COI].[OBTIENE_DATOS_CAJEROS] @CodUsuario, @CodSucursal: [0] point of sale, [1] enablement
-- number, [2] point of sale name, [3] shift (coi.sfe_cajero.turno; the account-charge slips read it).
-- (the waiter's table charge reads [4], the server's date and time, as the invoice date)
DO $$ BEGIN
    IF NOT EXISTS (SELECT 1 FROM pg_proc WHERE proname = 'obtiene_datos_cajeros' AND 'TURNO' = ANY (proargnames)) THEN
        DROP FUNCTION IF EXISTS coi.obtiene_datos_cajeros(varchar, varchar);
    END IF;
END $$;
CREATE OR REPLACE FUNCTION coi.obtiene_datos_cajeros(codusuario varchar, codsucursal varchar)
RETURNS TABLE ("COD_PUNTO_DE_VENTA" varchar, "NRO_HABILITACION_CAJERO" integer, "PUNTO_VENTA" varchar, "TURNO" boolean,
    "FECHA_HORA_SERVIDOR" timestamp)
LANGUAGE sql STABLE AS $$
    SELECT lpad(h.puntoventaid::text, 2, '0')::varchar, h.nro, h.puntoventa,
           (SELECT coalesce(j.turno, false) FROM coi.sfe_cajero j WHERE j.nrohablitacioncajero = h.nro), LOCALTIMESTAMP(0)
    FROM coi.habilitacion_abierta(codusuario) h;
$$;

-- [COI].[OBTIENE_CAJERO_NRO_HABILITACION] @CodUsuario, @CodSucursal: [0] enablement number.
CREATE OR REPLACE FUNCTION coi.obtiene_cajero_nro_habilitacion(codusuario varchar, codsucursal varchar)
RETURNS TABLE ("NRO_HABILITACION_CAJERO" integer) LANGUAGE sql STABLE AS $$
    SELECT h.nro FROM coi.habilitacion_abierta(codusuario) h;
$$;

-- [COI].[OBTIENE_COD_PUNTO_DE_VENTA] @CodUsuario
CREATE OR REPLACE FUNCTION coi.obtiene_cod_punto_de_venta(codusuario varchar)
RETURNS TABLE ("COD_PUNTO_DE_VENTA" varchar) LANGUAGE sql STABLE AS $$
    SELECT lpad(h.puntoventaid::text, 2, '0')::varchar FROM coi.habilitacion_abierta(codusuario) h;
$$;

-- [COI].[OBTIENE_INICIO_FACTURACION] @CodUsuario, @AtencionMesa: the open enablement, if any.
CREATE OR REPLACE FUNCTION coi.obtiene_inicio_facturacion(codusuario varchar, atencionmesa boolean)
RETURNS TABLE ("NRO_HABILITACION_CAJERO" integer, "FECHA_HORA" timestamp, "TERMINAL" varchar)
LANGUAGE sql STABLE AS $$
    SELECT h.nro, h.fechahora, h.terminal FROM coi.habilitacion_abierta(codusuario) h;
$$;

-- [COI].[VERIFICA_TERMINAL_CAJEROS] / [COI].[INSERTA_TERMINAL_CAJEROS]: the machine on which the
-- open enablement sells ('' until the first sale screen opens).
CREATE OR REPLACE FUNCTION coi.verifica_terminal_cajeros(codusuario varchar, codsucursal varchar)
RETURNS TABLE ("TERMINAL" varchar) LANGUAGE sql STABLE AS $$
    SELECT h.terminal FROM coi.habilitacion_abierta(codusuario) h;
$$;
CREATE OR REPLACE FUNCTION coi.inserta_terminal_cajeros(codusuario varchar, codsucursal varchar, terminal varchar)
RETURNS void LANGUAGE sql AS $$
    UPDATE coi.sfe_cajero SET terminal = inserta_terminal_cajeros.terminal
    WHERE nrohablitacioncajero = (SELECT h.nro FROM coi.habilitacion_abierta(inserta_terminal_cajeros.codusuario) h);
$$;

-- [COI].[OBTIENE_NOMBRE] @CodUsuario: [0] the user's name.
CREATE OR REPLACE FUNCTION coi.obtiene_nombre(codusuario varchar)
RETURNS TABLE ("NOMBRE" varchar, "COD_USUARIO" varchar) LANGUAGE sql STABLE AS $$
    SELECT l.nombre, l.cod_usuario FROM coi.login l WHERE l.cod_usuario = codusuario;
$$;

-- ------------------------------------------------------------------ the sale in progress
CREATE TABLE IF NOT EXISTS coi.productos_acumulados (
    cod_usuario  varchar(10) NOT NULL,
    linea        integer NOT NULL,
    cod_producto varchar(10) NOT NULL,
    cantidad     numeric(12, 2) NOT NULL,
    descripcion  varchar(250) NOT NULL,
    precio       numeric(12, 2) NOT NULL,
    subtotal     numeric(12, 2) NOT NULL,
    PRIMARY KEY (cod_usuario, linea)
);
CREATE OR REPLACE FUNCTION coi.limpia_productos_acumulados(codusuario varchar)
RETURNS void LANGUAGE sql AS $$ DELETE FROM coi.productos_acumulados WHERE cod_usuario = codusuario; $$;
CREATE OR REPLACE FUNCTION coi.inserta_productos_acumulados(codusuario varchar, productos varchar)
RETURNS void LANGUAGE sql AS $$
    INSERT INTO coi.productos_acumulados
    SELECT codusuario, r.n::integer, r.p->>'COD_PRODUCTO', (r.p->>'CANTIDAD')::numeric, r.p->>'DESCRIPCION',
           (r.p->>'PRECIO')::numeric, (r.p->>'SUBTOTAL')::numeric
    FROM jsonb_array_elements(productos::jsonb) WITH ORDINALITY AS r(p, n);
$$;

-- ------------------------------------------------------------------ the invoice
CREATE TABLE IF NOT EXISTS coi.factur (
    id_factur                integer GENERATED BY DEFAULT AS IDENTITY PRIMARY KEY,
    num_autorizacion         varchar(20) NOT NULL,
    factura                  integer NOT NULL,
    comanda                  integer NOT NULL,
    fecha                    timestamp NOT NULL,
    cod_sucursal             varchar(10) NOT NULL,
    cod_cliente              varchar(20),
    cod_control              varchar(20) NOT NULL DEFAULT '',
    cambio                   numeric(12, 2) NOT NULL DEFAULT 0,
    efectivo                 numeric(12, 2) NOT NULL DEFAULT 0,
    anotado                  numeric(12, 2) NOT NULL DEFAULT 0,
    cobrado                  numeric(12, 2) NOT NULL DEFAULT 0,
    cuentas_x_cobrar         numeric(12, 2) NOT NULL DEFAULT 0,
    vales                    numeric(12, 2) NOT NULL DEFAULT 0,
    tarjeta                  numeric(12, 2) NOT NULL DEFAULT 0,
    descuento                numeric(12, 2) NOT NULL DEFAULT 0,
    total                    numeric(12, 2) NOT NULL DEFAULT 0,
    nombre                   varchar(250) NOT NULL DEFAULT '',
    tipo_consumo             varchar(1) NOT NULL DEFAULT 'L',
    vale                     boolean NOT NULL DEFAULT false,
    num_canje                integer NOT NULL DEFAULT 0,
    cod_descuento            varchar(10),
    cod_usuario              varchar(10) NOT NULL,
    nit                      varchar(20) NOT NULL DEFAULT '',
    cod_referencia           varchar(40),
    cod_vale                 numeric(18, 0),
    cod_punto_de_venta       varchar(10),
    nro_habilitacion_cajero  integer,
    moneda                   boolean NOT NULL DEFAULT false,
    cobrado_usd              numeric(12, 2) NOT NULL DEFAULT 0,
    ice                      numeric(12, 2) NOT NULL DEFAULT 0,
    pago_qr                  boolean NOT NULL DEFAULT false,
    pago_delivery            boolean NOT NULL DEFAULT false,
    num_pedido_delivery      integer NOT NULL DEFAULT 0,
    cod_empleado_institucional varchar(20) NOT NULL DEFAULT '',
    anulado                  boolean NOT NULL DEFAULT false,
    fecha_hora_registro      timestamp NOT NULL DEFAULT LOCALTIMESTAMP
);
CREATE TABLE IF NOT EXISTS coi.factur_detalle (
    id_factur    integer NOT NULL REFERENCES coi.factur,
    linea        integer NOT NULL,
    id_receta    integer NOT NULL DEFAULT 0,
    cod_producto varchar(10) NOT NULL,
    cantidad     numeric(12, 4) NOT NULL,
    anotado      numeric(12, 4) NOT NULL DEFAULT 0,
    descuento    numeric(12, 4) NOT NULL DEFAULT 0,
    cobrado      numeric(12, 4) NOT NULL DEFAULT 0,
    ice          numeric(12, 4) NOT NULL DEFAULT 0,
    PRIMARY KEY (id_factur, linea)
);
CREATE TABLE IF NOT EXISTS coi.factur_detalle_combo_especial (
    id_factur integer NOT NULL REFERENCES coi.factur, linea integer NOT NULL, cod_producto_combo varchar(10), id_receta integer,
    cod_producto varchar(10), cantidad_combo numeric(12, 4), cantidad numeric(12, 4), PRIMARY KEY (id_factur, linea));
CREATE TABLE IF NOT EXISTS coi.factur_detalle_precio_detalle (
    id_factur integer NOT NULL REFERENCES coi.factur, linea integer NOT NULL, id_receta integer, cod_producto varchar(10),
    cantidad numeric(12, 4), anotado numeric(12, 4), cobrado numeric(12, 4), tipo_precio varchar(20), equivalencia numeric(12, 4),
    PRIMARY KEY (id_factur, linea));
CREATE TABLE IF NOT EXISTS coi.material_uso_produccion (
    id_factur integer NOT NULL REFERENCES coi.factur, linea integer NOT NULL, nro_habilitacion_cajero integer, cod_producto varchar(10),
    cod_insumo varchar(10), cantidad numeric(12, 4), cod_tipo_produccion varchar(1), PRIMARY KEY (id_factur, linea));
CREATE TABLE IF NOT EXISTS coi.estadistica_presas_sabores (
    id_factur integer NOT NULL REFERENCES coi.factur, linea integer NOT NULL, cod_producto varchar(10), cantidad integer,
    cantidad_presas integer, cod_presa_sabor varchar(10), PRIMARY KEY (id_factur, linea));
CREATE TABLE IF NOT EXISTS coi.comanda_dia (
    cod_sucursal varchar(10) NOT NULL, fecha date NOT NULL, ultima integer NOT NULL, PRIMARY KEY (cod_sucursal, fecha));

-- [COI].[INSERTA_FACTUR]: saves the sale of one company in one transaction. The tables come as
-- JSON arrays of rows (TransferenciaControlador's columns). The invoice takes the next number of
-- its authorization (none for a sale without invoice, the printed one for a manual invoice) and
-- the next order number of the day. Returns [0] control code, [1] order, [2] invoice, [3] date,
-- [4] authorization, [5] branch, [6] total, [7] NIT, [8] time, [9] promotion message, NUMCANJE.
CREATE OR REPLACE FUNCTION coi.inserta_factur(factur varchar, detalle varchar, numautorizacion varchar, codsucursal varchar,
    total double precision, nit varchar, vale boolean, materialuso varchar, estadistica varchar, numcomanda integer,
    numpedidodelivery integer, comboespecial varchar, preciodetalle varchar, pagoqr boolean, pagodelivery boolean,
    codempleadoinstitucional varchar, mesa varchar, sinfactura boolean, numfacturamanual integer)
RETURNS TABLE ("COD_CONTROL" varchar, "COMANDA" integer, "FACTURA" integer, "FECHA" timestamp, "NUM_AUTORIZACION" varchar,
    "COD_SUCURSAL" varchar, "TOTAL" numeric, "NIT" varchar, "HORA" timestamp, "MENSAJE_PROMO" boolean, "NUMCANJE" integer)
LANGUAGE plpgsql AS $$
DECLARE
    h jsonb := (factur::jsonb)->0;
    suc varchar := coalesce(nullif(codsucursal, ''), h->>'COD_SUCURSAL', coi.getvalorconfig('WC_SUC'));
    aut varchar := coalesce(nullif(numautorizacion, ''), h->>'NUM_AUTORIZACION', '');
    ahora timestamp := LOCALTIMESTAMP(0);
    nfac integer := 0;
    ncom integer;
    id integer;
    promo integer := coalesce(nullif(coi.getvalorconfig('WN_NUM_PROMO'), '')::integer, 0);
BEGIN
    IF numfacturamanual > 0 THEN
        nfac := numfacturamanual;
    ELSIF NOT sinfactura AND NOT (vale AND aut = '') THEN
        UPDATE coi.dosificacion d SET ultima_factura = d.ultima_factura + 1 WHERE d.num_autorizacion = aut
        RETURNING d.ultima_factura INTO nfac;
        IF nfac IS NULL THEN
            RAISE EXCEPTION 'No existe la dosificacion %', aut;
        END IF;
    END IF;
    IF numcomanda > 0 THEN
        ncom := numcomanda;
    ELSE
        INSERT INTO coi.comanda_dia AS c VALUES (suc, ahora::date, 1)
        ON CONFLICT (cod_sucursal, fecha) DO UPDATE SET ultima = c.ultima + 1 RETURNING c.ultima INTO ncom;
    END IF;
    INSERT INTO coi.factur (num_autorizacion, factura, comanda, fecha, cod_sucursal, cod_cliente, cod_control, cambio, efectivo,
        anotado, cobrado, cuentas_x_cobrar, vales, tarjeta, descuento, total, nombre, tipo_consumo, vale, num_canje, cod_descuento,
        cod_usuario, nit, cod_referencia, cod_vale, cod_punto_de_venta, nro_habilitacion_cajero, moneda, cobrado_usd, ice, pago_qr,
        pago_delivery, num_pedido_delivery, cod_empleado_institucional, cod_delivery, n_direccion)
    VALUES (aut, nfac, ncom, ahora, suc, h->>'COD_CLIENTE', coalesce(h->>'COD_CONTROL', ''),
        coalesce((h->>'CAMBIO')::numeric, 0), coalesce((h->>'EFECTIVO')::numeric, 0), coalesce((h->>'ANOTADO')::numeric, 0),
        coalesce((h->>'COBRADO')::numeric, 0), coalesce((h->>'CUENTAS_X_COBRAR')::numeric, 0), coalesce((h->>'VALES')::numeric, 0),
        coalesce((h->>'TARJETA')::numeric, 0), coalesce((h->>'DESCUENTO')::numeric, 0), round(total::numeric, 2),
        coalesce(h->>'NOMBRE', ''), coalesce(nullif(h->>'TIPO_CONSUMO', ''), 'L'), vale, coalesce((h->>'NUM_CANJE')::integer, 0),
        h->>'COD_DESCUENTO', coalesce(h->>'COD_USUARIO', ''), coalesce(nullif(nit, ''), h->>'NIT', ''), h->>'COD_REFERENCIA',
        nullif(h->>'COD_VALE', '')::numeric, h->>'COD_PUNTO_DE_VENTA', (h->>'NRO_HABILITACION_CAJERO')::integer,
        coalesce((h->>'MONEDA')::boolean, false), coalesce((h->>'COBRADO_USD')::numeric, 0), coalesce((h->>'ICE')::numeric, 0),
        pagoqr, pagodelivery, numpedidodelivery, coalesce(codempleadoinstitucional, ''), coalesce(h->>'COD_DELIVERY', ''),
        coalesce(nullif(h->>'N_DIRECCION', '')::integer, 0))
    RETURNING id_factur INTO id;
    INSERT INTO coi.factur_detalle
    SELECT id, r.n, coalesce((r.d->>'ID_RECETA')::integer, 0), r.d->>'COD_PRODUCTO', (r.d->>'CANTIDAD')::numeric,
           coalesce((r.d->>'ANOTADO')::numeric, 0), coalesce((r.d->>'DESCUENTO')::numeric, 0), coalesce((r.d->>'COBRADO')::numeric, 0),
           coalesce((r.d->>'ICE')::numeric, 0)
    FROM jsonb_array_elements(coalesce(detalle, '[]')::jsonb) WITH ORDINALITY AS r(d, n);
    INSERT INTO coi.factur_detalle_combo_especial
    SELECT id, r.n, r.d->>'COD_PRODUCTO_COMBO', (r.d->>'ID_RECETA')::integer, r.d->>'COD_PRODUCTO',
           (r.d->>'CANTIDAD_COMBO')::numeric, (r.d->>'CANTIDAD')::numeric
    FROM jsonb_array_elements(coalesce(comboespecial, '[]')::jsonb) WITH ORDINALITY AS r(d, n);
    INSERT INTO coi.factur_detalle_precio_detalle
    SELECT id, r.n, (r.d->>'ID_RECETA')::integer, r.d->>'COD_PRODUCTO', (r.d->>'CANTIDAD')::numeric, (r.d->>'ANOTADO')::numeric,
           (r.d->>'COBRADO')::numeric, r.d->>'TIPO_PRECIO', nullif(r.d->>'EQUIVALENCIA', '')::numeric
    FROM jsonb_array_elements(coalesce(preciodetalle, '[]')::jsonb) WITH ORDINALITY AS r(d, n);
    INSERT INTO coi.material_uso_produccion
    SELECT id, r.n, (r.d->>'NRO_HABILITACION_CAJERO')::integer, r.d->>'COD_PRODUCTO', r.d->>'COD_INSUMO',
           (r.d->>'CANTIDAD')::numeric, r.d->>'COD_TIPO_PRODUCCION'
    FROM jsonb_array_elements(coalesce(materialuso, '[]')::jsonb) WITH ORDINALITY AS r(d, n);
    INSERT INTO coi.estadistica_presas_sabores
    SELECT id, r.n, r.d->>'COD_PRODUCTO', (r.d->>'CANTIDAD')::integer, (r.d->>'CANTIDAD_PRESAS')::integer, r.d->>'COD_PRESA_SABOR'
    FROM jsonb_array_elements(coalesce(estadistica, '[]')::jsonb) WITH ORDINALITY AS r(d, n);
    RETURN QUERY SELECT f.cod_control, f.comanda, f.factura, f.fecha, f.num_autorizacion, f.cod_sucursal, f.total, f.nit,
        f.fecha_hora_registro, promo > 0 AND nfac > 0 AND nfac % promo = 0, f.num_canje
    FROM coi.factur f WHERE f.id_factur = id;
END $$;

-- ------------------------------------------------------------------ customers, printers, kitchen
CREATE TABLE IF NOT EXISTS coi.clientes_eventuales (
    nit          varchar(20) PRIMARY KEY,
    ci           varchar(20) NOT NULL DEFAULT '',
    cod_cliente  varchar(20) NOT NULL DEFAULT '',
    nombre       varchar(250) NOT NULL,
    razon_social varchar(250) NOT NULL DEFAULT '',
    email        varchar(100) NOT NULL DEFAULT ''
);
-- [COI].[OBTIENE_CLIENTE_EVENTUAL] @Nit
CREATE OR REPLACE FUNCTION coi.obtiene_cliente_eventual(nit varchar)
RETURNS TABLE ("NOMBRE" varchar, "RAZON_SOCIAL" varchar, "EMAIL" varchar) LANGUAGE sql STABLE AS $$
    SELECT c.nombre, c.razon_social, c.email FROM coi.clientes_eventuales c WHERE c.nit = obtiene_cliente_eventual.nit;
$$;

-- Printers of each point of sale and the products each one prints (kitchen tickets).
CREATE TABLE IF NOT EXISTS coi.impresora_punto_venta (
    cod_punto_de_venta varchar(10) NOT NULL, nro integer NOT NULL, alias varchar(40) NOT NULL, nombre varchar(100) NOT NULL,
    PRIMARY KEY (cod_punto_de_venta, nro));
CREATE TABLE IF NOT EXISTS coi.impresora_producto (nro integer NOT NULL, cod_producto varchar(10) NOT NULL, PRIMARY KEY (nro, cod_producto));
CREATE OR REPLACE FUNCTION coi.obtiene_impresoras_a_utilizar(codpuntoventa varchar)
RETURNS TABLE ("NRO" integer, "ALIAS" varchar, "NOMBRE" varchar) LANGUAGE sql STABLE AS $$
    SELECT i.nro, i.alias, i.nombre FROM coi.impresora_punto_venta i WHERE i.cod_punto_de_venta = codpuntoventa ORDER BY i.nro;
$$;
CREATE OR REPLACE FUNCTION coi.obtiene_producto_valido(impresora integer, codproducto varchar)
RETURNS TABLE ("COD_PRODUCTO" varchar) LANGUAGE sql STABLE AS $$
    SELECT p.cod_producto FROM coi.impresora_producto p WHERE p.nro = impresora AND p.cod_producto = codproducto;
$$;

-- Orders sent to the kitchen screens of a point of sale.
CREATE TABLE IF NOT EXISTS coi.comandas_pantalla (
    id integer GENERATED BY DEFAULT AS IDENTITY PRIMARY KEY, cod_punto_de_venta varchar(10), llevar boolean,
    comandas jsonb NOT NULL, fecha timestamp NOT NULL DEFAULT LOCALTIMESTAMP);
CREATE OR REPLACE FUNCTION coi.inserta_comandas_en_pantalla(comandas varchar, codpuntoventa varchar, llevar boolean)
RETURNS void LANGUAGE sql AS $$
    INSERT INTO coi.comandas_pantalla (cod_punto_de_venta, llevar, comandas) VALUES (codpuntoventa, llevar, coalesce(comandas, '[]')::jsonb);
$$;
CREATE TABLE IF NOT EXISTS coi.pantalla_producto (cod_producto varchar(10), cod_punto_de_venta varchar(10), pantalla varchar(40),
    PRIMARY KEY (cod_producto, cod_punto_de_venta, pantalla));
CREATE OR REPLACE FUNCTION coi.obtiene_pantallas_de_producto(codproducto varchar, codpuntoventa varchar)
RETURNS TABLE ("PANTALLA" varchar) LANGUAGE sql STABLE AS $$
    SELECT p.pantalla FROM coi.pantalla_producto p WHERE p.cod_producto = codproducto AND p.cod_punto_de_venta = codpuntoventa;
$$;

-- Chicken pieces and flavours chosen as extras of a line, and products that come with sodas.
CREATE TABLE IF NOT EXISTS coi.presas (codigo varchar(10) PRIMARY KEY, descripcion varchar(40) NOT NULL);
CREATE TABLE IF NOT EXISTS coi.sabores (codigo varchar(10) PRIMARY KEY, descripcion varchar(40) NOT NULL);
CREATE TABLE IF NOT EXISTS coi.producto_sodas (cod_producto varchar(10) PRIMARY KEY, nro_sodas integer NOT NULL, activo boolean NOT NULL DEFAULT true);
CREATE OR REPLACE FUNCTION coi.obtiene_codigo_presas(descripcion varchar)
RETURNS TABLE ("CODIGO" varchar) LANGUAGE sql STABLE AS $$
    SELECT p.codigo FROM coi.presas p WHERE upper(p.descripcion) = upper(trim(obtiene_codigo_presas.descripcion));
$$;
CREATE OR REPLACE FUNCTION coi.obtiene_codigo_sabores(descripcion varchar)
RETURNS TABLE ("CODIGO" varchar) LANGUAGE sql STABLE AS $$
    SELECT s.codigo FROM coi.sabores s WHERE upper(s.descripcion) = upper(trim(obtiene_codigo_sabores.descripcion));
$$;
CREATE OR REPLACE FUNCTION coi.productos_nro_sodas(activos boolean)
RETURNS TABLE ("COD_PRODUCTO" varchar, "NRO_SODAS" integer) LANGUAGE sql STABLE AS $$
    SELECT s.cod_producto, s.nro_sodas FROM coi.producto_sodas s WHERE s.activo OR NOT activos;
$$;

-- ------------------------------------------------------------------ recipes and ingredient stock
-- A product's recipe: the ingredients (coi.stockinsumo, with SALDOACTUAL) one unit uses.
CREATE TABLE IF NOT EXISTS coi.receta (id_receta integer PRIMARY KEY, cod_producto varchar(10) UNIQUE NOT NULL);
CREATE TABLE IF NOT EXISTS coi.receta_insumo (
    id_receta integer NOT NULL REFERENCES coi.receta, cod_insumo varchar(10) NOT NULL, cantidad numeric(12, 4) NOT NULL,
    PRIMARY KEY (id_receta, cod_insumo));

CREATE OR REPLACE FUNCTION coi.obtiene_id_receta(codproducto varchar)
RETURNS TABLE ("ID_RECETA" integer) LANGUAGE sql STABLE AS $$
    SELECT r.id_receta FROM coi.receta r WHERE r.cod_producto = codproducto;
$$;

-- [COI].[OBTIENE_INSUMOS_NECESARIOS_SIN_CONDICION] @Cantidad, @CodProducto: [1] ingredient, [2] quantity.
CREATE OR REPLACE FUNCTION coi.obtiene_insumos_necesarios_sin_condicion(cantidad double precision, codproducto varchar)
RETURNS TABLE ("COD_PRODUCTO" varchar, "COD_INSUMO" varchar, "CANTIDAD" numeric, "CANTSALDO" numeric)
LANGUAGE sql STABLE AS $$
    SELECT r.cod_producto, i.cod_insumo, i.cantidad * obtiene_insumos_necesarios_sin_condicion.cantidad::numeric, coalesce(s.saldoactual, 0)
    FROM coi.receta r JOIN coi.receta_insumo i ON i.id_receta = r.id_receta
    LEFT JOIN coi.stockinsumo s ON s.codigo = i.cod_insumo
    WHERE r.cod_producto = codproducto ORDER BY i.cod_insumo;
$$;
-- [COI].[OBTIENE_INSUMOS_NECESARIOS]: the same rows, only when every ingredient is in stock.
CREATE OR REPLACE FUNCTION coi.obtiene_insumos_necesarios(cantidad double precision, codproducto varchar, codsucursal varchar)
RETURNS TABLE ("COD_PRODUCTO" varchar, "COD_INSUMO" varchar, "CANTIDAD" numeric, "CANTSALDO" numeric)
LANGUAGE sql STABLE AS $$
    SELECT * FROM coi.obtiene_insumos_necesarios_sin_condicion(cantidad, codproducto) n
    WHERE NOT EXISTS (SELECT 1 FROM coi.obtiene_insumos_necesarios_sin_condicion(cantidad, codproducto) x WHERE x."CANTIDAD" > x."CANTSALDO");
$$;
-- [COI].[OBTIENE_INSUMOS_FALTANTES]: the ingredients that are short ([2] ingredient).
CREATE OR REPLACE FUNCTION coi.obtiene_insumos_faltantes(cantidad double precision, codproducto varchar, codsucursal varchar)
RETURNS TABLE ("COD_PRODUCTO" varchar, "ARTICULO" varchar, "COD_INSUMO" varchar, "CANTIDAD" numeric, "CANTSALDO" numeric)
LANGUAGE sql STABLE AS $$
    SELECT n."COD_PRODUCTO", coalesce(s.articulo, n."COD_INSUMO"), n."COD_INSUMO", n."CANTIDAD", n."CANTSALDO"
    FROM coi.obtiene_insumos_necesarios_sin_condicion(cantidad, codproducto) n
    LEFT JOIN coi.stockinsumo s ON s.codigo = n."COD_INSUMO" WHERE n."CANTIDAD" > n."CANTSALDO";
$$;
-- The same two queries for several products at once: @Json is [{"COD_PRODUCTO":..,"CANTIDAD":..}].
CREATE OR REPLACE FUNCTION coi.obtiene_insumos_necesarios2(json varchar, codsucursal varchar)
RETURNS TABLE ("COD_PRODUCTO" varchar, "COD_INSUMO" varchar, "CANTIDAD" numeric, "CANTSALDO" numeric)
LANGUAGE sql STABLE AS $$
    SELECT n.* FROM jsonb_array_elements(json::jsonb) p,
        coi.obtiene_insumos_necesarios((p->>'CANTIDAD')::double precision, p->>'COD_PRODUCTO', codsucursal) n;
$$;
CREATE OR REPLACE FUNCTION coi.obtiene_insumos_faltantes2(json varchar, codsucursal varchar)
RETURNS TABLE ("COD_PRODUCTO" varchar, "ARTICULO" varchar, "COD_INSUMO" varchar, "CANTIDAD" numeric, "CANTSALDO" numeric)
LANGUAGE sql STABLE AS $$
    SELECT n.* FROM jsonb_array_elements(json::jsonb) p,
        coi.obtiene_insumos_faltantes((p->>'CANTIDAD')::double precision, p->>'COD_PRODUCTO', codsucursal) n;
$$;
-- [COI].[INCREMENTA_INSUMOS_SALDO_ACTUAL]: gives back to stock what the recipe used.
CREATE OR REPLACE FUNCTION coi.incrementa_insumos_saldo_actual(cantidad double precision, codproducto varchar)
RETURNS void LANGUAGE sql AS $$
    UPDATE coi.stockinsumo s SET saldoactual = coalesce(s.saldoactual, 0) + n."CANTIDAD"
    FROM coi.obtiene_insumos_necesarios_sin_condicion(cantidad, codproducto) n WHERE s.codigo = n."COD_INSUMO";
$$;
-- [COI].[OBTIENE_INSUMOS_PRECIO_PACK]: the pack's parts with their price ([1] part, [2] quantity,
-- [4] price, [5] charged, [6] SAP code).
CREATE OR REPLACE FUNCTION coi.obtiene_insumos_precio_pack(cantidad double precision, codproducto varchar)
RETURNS TABLE ("COD_PRODUCTO" varchar, "COD_INSUMO" varchar, "CANTIDAD" numeric, "ARTICULO" varchar, "PRECIO" numeric,
    "COBRADO" numeric, "COD_SAP" varchar)
LANGUAGE sql STABLE AS $$
    SELECT k.cod_producto, k.cod_insumo, cantidad::numeric, coalesce(s.articulo, ''), k.precio, k.precio * cantidad::numeric,
           coalesce(s.cod_sap, '')
    FROM coi.stockproductopackprecio k LEFT JOIN coi.stockinsumo s ON s.codigo = k.cod_insumo
    WHERE k.cod_producto = codproducto;
$$;

-- ------------------------------------------------------------------ rest of the sale's calls
-- [COI].[ARQUEO_RAPIDO] @CodUsuario, @CodSucursal: sales, number of invoices and average sale of
-- the open enablement (b2_Click prints them in that order).
DROP FUNCTION IF EXISTS coi.arqueo_rapido(varchar, varchar);
CREATE FUNCTION coi.arqueo_rapido(codusuario varchar, codsucursal varchar)
RETURNS TABLE ("VENTA" numeric, "TRANSACCIONES" bigint, "PROMEDIO" numeric) LANGUAGE sql STABLE AS $$
    SELECT coalesce(sum(f.total), 0), count(*), coalesce(round(avg(f.total), 2), 0)
    FROM coi.factur f WHERE NOT f.anulado AND f.nro_habilitacion_cajero = (SELECT h.nro FROM coi.habilitacion_abierta(arqueo_rapido.codusuario) h);
$$;

CREATE TABLE IF NOT EXISTS coi.promocion (id integer PRIMARY KEY, descripcion varchar(100) NOT NULL, activa boolean NOT NULL DEFAULT true);
CREATE OR REPLACE FUNCTION coi.obtiene_promociones()
RETURNS TABLE ("DESCRIPCION" varchar) LANGUAGE sql STABLE AS $$
    SELECT p.descripcion FROM coi.promocion p WHERE p.activa;
$$;

-- Delivery order numbers and the delivery tables (customer, payments, products).
CREATE TABLE IF NOT EXISTS coi.delivery (
    delivery integer GENERATED BY DEFAULT AS IDENTITY PRIMARY KEY, cliente jsonb, tipo_pago jsonb, productos jsonb,
    calle varchar(100), zona varchar(100), fecha timestamp NOT NULL DEFAULT LOCALTIMESTAMP);
-- [COI].[OBTIENE_CODIGO_DELIVERY]: the number of the order just saved (Facturar reads it after saving).
CREATE OR REPLACE FUNCTION coi.obtiene_codigo_delivery()
RETURNS TABLE ("DELIVERY" integer) LANGUAGE sql STABLE AS $$ SELECT coalesce(max(d.delivery), 0) FROM coi.delivery d; $$;
-- The order keeps its customer row's En_Uso, Facturado and Prioridad (columns of 55_opciones.sql;
-- plpgsql, so that the body is checked when it runs).
CREATE OR REPLACE FUNCTION coi.inserta_tablas_delivery(cliente varchar, tipopago varchar, productos varchar, calle varchar, zona varchar)
RETURNS TABLE ("DELIVERY" integer) LANGUAGE plpgsql AS $$
BEGIN
    RETURN QUERY INSERT INTO coi.delivery AS d (cliente, tipo_pago, productos, calle, zona, en_uso, facturado, prioridad)
    VALUES (cliente::jsonb, tipopago::jsonb, productos::jsonb, calle, zona, coalesce((cliente::jsonb->0->>'En_Uso')::boolean, false),
        coalesce((cliente::jsonb->0->>'Facturado')::boolean, false), coalesce((cliente::jsonb->0->>'Prioridad')::boolean, false))
    RETURNING d.delivery;
END $$;

-- Vouchers used in a sale.
CREATE TABLE IF NOT EXISTS coi.vale_canjeado (
    cod_referencia varchar(40), cod_vale varchar(40), cod_cliente varchar(20), cod_sucursal varchar(10), con_factura boolean,
    fecha timestamp NOT NULL DEFAULT LOCALTIMESTAMP);
-- The voucher used is marked redeemed in dbo.valesliberados, so it cannot be read again.
CREATE OR REPLACE FUNCTION coi.modifica_vales_sin_factura(codreferencia varchar, codvale varchar, codcliente varchar, codsucursal varchar)
RETURNS void LANGUAGE sql AS $$
    INSERT INTO coi.vale_canjeado VALUES (codreferencia, codvale, codcliente, codsucursal, false);
    UPDATE dbo.valesliberados v SET canjeado = true, codsucursalcanjeado = codsucursal, fechafactura = LOCALTIMESTAMP(0)
    WHERE v.codreferencia = modifica_vales_sin_factura.codreferencia AND v.codvale = modifica_vales_sin_factura.codvale::integer;
$$;
-- @Vales: the vouchers' rows (with FACTURA_RESPALDO, NUM_AUTORIZ_FACT_EMITIDA); @ValesQR: their QR codes.
CREATE OR REPLACE FUNCTION coi.modifica_vales_con_factura_sucursal(vales varchar, valesqr varchar)
RETURNS TABLE ("VALES" integer) LANGUAGE sql AS $$
    INSERT INTO coi.vale_canjeado (cod_referencia, cod_vale, cod_cliente, cod_sucursal, con_factura)
    SELECT v->>'COD_REFERENCIA', v->>'COD_VALE', v->>'COD_CLIENTE', coi.getvalorconfig('WC_SUC'), true
    FROM jsonb_array_elements(coalesce(vales, '[]')::jsonb) v;
    UPDATE dbo.valesliberados l SET canjeado = true, codsucursalcanjeado = coi.getvalorconfig('WC_SUC'), fechafactura = LOCALTIMESTAMP(0),
        facturarespaldo = coalesce(nullif(v->>'FACTURA_RESPALDO', '')::integer, l.facturarespaldo),
        numautorizfactemitida = coalesce(v->>'NUM_AUTORIZ_FACT_EMITIDA', l.numautorizfactemitida), codusuario = coalesce(v->>'COD_USUARIO', l.codusuario)
    FROM jsonb_array_elements(coalesce(vales, '[]')::jsonb) v
    WHERE l.codreferencia = v->>'COD_REFERENCIA' AND l.codvale = (v->>'COD_VALE')::integer;
    SELECT jsonb_array_length(coalesce(vales, '[]')::jsonb);
$$;

-- Runs of the voucher packages (the SSIS stand-in only records them).
CREATE TABLE IF NOT EXISTS coi.paquete_ejecucion (
    id integer GENERATED BY DEFAULT AS IDENTITY PRIMARY KEY, paquete varchar(100), ruta varchar(250), fecha timestamp NOT NULL DEFAULT LOCALTIMESTAMP);
CREATE OR REPLACE FUNCTION coi.ejecuta_paquete(paquete varchar, ruta varchar)
RETURNS TABLE ("ID" integer, "PAQUETE" varchar, "FECHA" timestamp) LANGUAGE sql AS $$
    INSERT INTO coi.paquete_ejecucion (paquete, ruta) VALUES (paquete, ruta) RETURNING id, paquete, fecha;
$$;

-- The delivery customer of the invoice and the number of the address the order went to
-- (COD_DELIVERY and N_DIRECCION of the sale, '' and 0 for a sale that is not delivery).
ALTER TABLE coi.factur ADD COLUMN IF NOT EXISTS cod_delivery varchar(20) NOT NULL DEFAULT '',
    ADD COLUMN IF NOT EXISTS n_direccion integer NOT NULL DEFAULT 0;
