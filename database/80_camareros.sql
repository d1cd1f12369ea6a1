-- Waiter screens (Alratia): the waiter's section screen (CamFrmVentasComandasSeccion) picks a table,
-- which tells its salon and consumption section; the table's order (CamFacturacionMesas) is sent to
-- the kitchen with [COI].[INSERTA_REGISTRO_MESA] (70_mesas.sql) and the cashier charges it from
-- CamFrmFacturarMesa. [COI].[X] with @pA runs as coi.x(pa => ...). Re-runnable.
SET client_min_messages = warning;

-- Salons of the restaurant, each in one consumption section (the menu the waiter sells there).
CREATE TABLE IF NOT EXISTS coi.cam_salon (
    cod_salon       integer PRIMARY KEY,
    nombre_salon    varchar(60) NOT NULL,
    cod_seccion     integer NOT NULL,
    nombre_seccion  varchar(60) NOT NULL
);
-- Tables of each salon; usuario_garzon is the waiter attending it ('' when free).
CREATE TABLE IF NOT EXISTS coi.cam_mesa (
    mesa            integer PRIMARY KEY,
    cod_salon       integer NOT NULL REFERENCES coi.cam_salon (cod_salon),
    usuario_garzon  varchar(20) NOT NULL DEFAULT ''
);
-- Products sold in a section; a section with no rows here sells the whole menu.
CREATE TABLE IF NOT EXISTS coi.cam_seccion_producto (
    cod_seccion     integer NOT NULL,
    cod_producto    varchar(10) NOT NULL,
    PRIMARY KEY (cod_seccion, cod_producto)
);

-- Salon 7 is the take-away counter (CamFacturacionMesas takes its orders as LLEVAR).
INSERT INTO coi.cam_salon VALUES (1, 'SALON PRINCIPAL', 1, 'RESTAURANTE'), (7, 'PARA LLEVAR', 1, 'RESTAURANTE')
ON CONFLICT DO NOTHING;
UPDATE coi.cam_salon SET nombre_salon = 'PARA LLEVAR' WHERE cod_salon = 7 AND nombre_salon = 'TERRAZA';
INSERT INTO coi.cam_mesa (mesa, cod_salon) VALUES (1, 1), (2, 1), (3, 1), (4, 1), (5, 1), (71, 7), (72, 7)
ON CONFLICT DO NOTHING;

-- [COI].[OBTIENE_SALON_MESA] @Mesa: the salon and section of the table (no row: unknown table).
CREATE OR REPLACE FUNCTION coi.obtiene_salon_mesa(mesa integer)
RETURNS TABLE ("MESA" integer, "COD_SALON" integer, "NOMBRE_SALON" varchar, "COD_SECCION" integer, "NOMBRE_SECCION" varchar)
LANGUAGE sql STABLE AS $$
    SELECT m.mesa, s.cod_salon, s.nombre_salon, s.cod_seccion, s.nombre_seccion
    FROM coi.cam_mesa m JOIN coi.cam_salon s ON s.cod_salon = m.cod_salon
    WHERE m.mesa = obtiene_salon_mesa.mesa;
$$;

-- [COI].[ATENDER_MESA] @Mesa, @UsuarioGarzon: the waiter takes the table; [0] false when another
-- waiter is attending it.
CREATE OR REPLACE FUNCTION coi.atender_mesa(mesa integer, usuariogarzon varchar)
RETURNS TABLE ("ATENDIDA" boolean) LANGUAGE sql AS $$
    WITH t AS (
        UPDATE coi.cam_mesa m SET usuario_garzon = usuariogarzon
        WHERE m.mesa = atender_mesa.mesa AND (m.usuario_garzon = '' OR m.usuario_garzon = usuariogarzon)
        RETURNING 1)
    SELECT EXISTS (SELECT 1 FROM t);
$$;

-- [COI].[RESTAURAR_MESA] @Mesa: the table is no longer being attended (order sent to the kitchen).
CREATE OR REPLACE FUNCTION coi.restaurar_mesa(mesa integer)
RETURNS void LANGUAGE sql AS $$
    UPDATE coi.cam_mesa m SET usuario_garzon = '' WHERE m.mesa = restaurar_mesa.mesa;
$$;

-- [COI].[OBTIENE_TABLA_MENU_VENTAS_SECCION] @Seccion: the menu buttons (as OBTIENE_TABLA_MENU_VENTAS)
-- whose product is sold in the section; menu groups (no product) always stay.
DO $$ BEGIN
    IF NOT EXISTS (SELECT 1 FROM pg_proc WHERE proname = 'obtiene_tabla_menu_ventas_seccion' AND 'COD_MENUS_PADRE' = ANY (proargnames)) THEN
        DROP FUNCTION IF EXISTS coi.obtiene_tabla_menu_ventas_seccion(integer);
    END IF;
END $$;
CREATE OR REPLACE FUNCTION coi.obtiene_tabla_menu_ventas_seccion(seccion integer)
RETURNS TABLE ("DESCRIPCION" varchar, "COD_MENUS_PADRE" varchar, "COD_HIJO" varchar, "NIVEL" integer, "ACTIVO" integer,
    "ORDEN" integer, "COMBO" boolean, "COMBO_ESPECIAL" integer, "COD_PRODUCTO" varchar, "COMBO_SABOR" integer,
    "RUTA_IMAGEN" varchar, "COD_PRODUCTO_LLEVAR" varchar, "COMBO_NIVEL" integer, "HELADERIA" boolean,
    "COLOR_MENU" varchar, "LIBRE_15" varchar, "LIBRE_16" varchar, "COLOR" varchar)
LANGUAGE sql STABLE AS $$
    SELECT * FROM coi.obtiene_tabla_menu_ventas(false) t
    WHERE t."COD_PRODUCTO" = ''
       OR NOT EXISTS (SELECT 1 FROM coi.cam_seccion_producto p WHERE p.cod_seccion = seccion)
       OR EXISTS (SELECT 1 FROM coi.cam_seccion_producto p WHERE p.cod_seccion = seccion AND p.cod_producto = t."COD_PRODUCTO");
$$;

-- [COI].[VERIFICA_PRODUCTO_SECCION] @CodProducto, @Seccion: [0] whether the section sells the
-- product, [1] the product's name for the message.
CREATE OR REPLACE FUNCTION coi.verifica_producto_seccion(codproducto varchar, seccion integer)
RETURNS TABLE ("VALIDO" boolean, "ARTICULO" varchar) LANGUAGE sql STABLE AS $$
    SELECT NOT EXISTS (SELECT 1 FROM coi.cam_seccion_producto s WHERE s.cod_seccion = seccion)
           OR EXISTS (SELECT 1 FROM coi.cam_seccion_producto s WHERE s.cod_seccion = seccion AND s.cod_producto = codproducto),
           p.articulo
    FROM coi.stockproducto p WHERE p.cod_producto = codproducto;
$$;

-- [COI].[OBTIENE_ULTIMA_FACTURA_CAJERO_SFE] @NroHabilitacionCajero: the last invoice issued in the
-- cashier's enablement (electronic or not); no row when none was issued.
CREATE OR REPLACE FUNCTION coi.obtiene_ultima_factura_cajero_sfe(nrohabilitacioncajero integer)
RETURNS TABLE ("ID" integer, "FACTURA" varchar, "FECHA" timestamp) LANGUAGE sql STABLE AS $$
    SELECT u.id, u.factura, u.fecha FROM (
        SELECT f.id_factur AS id, f.factura::varchar AS factura, f.fecha FROM coi.factur f
        WHERE f.nro_habilitacion_cajero = obtiene_ultima_factura_cajero_sfe.nrohabilitacioncajero AND NOT f.anulado
        UNION ALL
        SELECT c.facturacabeceraid, c.numerofactura::varchar, c.fechaemision FROM coi.sfe_facturacabecera c
        WHERE c.nrohabilitacioncajero = obtiene_ultima_factura_cajero_sfe.nrohabilitacioncajero AND NOT coalesce(c.anulado, false)
    ) u ORDER BY u.fecha DESC LIMIT 1;
$$;

-- [COI].[CAM_VERIFICA_EXISTENCIA_MANANA] @Plantilla ('Todo': every template): [0] '1' (the morning
-- count is required), [1] rows of today's count of that template.
CREATE OR REPLACE FUNCTION coi.cam_verifica_existencia_manana(plantilla varchar)
RETURNS TABLE ("CONTROL" varchar, "CANTIDAD" bigint) LANGUAGE sql STABLE AS $$
    SELECT '1'::varchar, count(*) FROM coi.existenciadiaria e
    WHERE e.fecha::date = current_date AND (plantilla = 'Todo' OR e.cod_plantilla = plantilla);
$$;

-- Vouchers redeemed with an invoice, as the central office records them ([COI].[MODIFICA_VALES_
-- CON_FACTURA_CENTRAL] @Vales, @ValesQR (JSON rows with COD_REFERENCIA, COD_VALE, COD_CLIENTE),
-- @Coi, @Servidor): [0] number of vouchers.
CREATE TABLE IF NOT EXISTS coi.vale_canjeado_central (
    id             integer GENERATED BY DEFAULT AS IDENTITY PRIMARY KEY,
    coi            varchar(10) NOT NULL,
    servidor       varchar(100) NOT NULL,
    cod_sucursal   varchar(10) NOT NULL,
    cod_referencia varchar(20),
    cod_vale       varchar(20),
    cod_cliente    varchar(20),
    fecha          timestamp NOT NULL DEFAULT LOCALTIMESTAMP
);
CREATE OR REPLACE FUNCTION coi.modifica_vales_con_factura_central(vales varchar, valesqr varchar, coi varchar, servidor varchar)
RETURNS TABLE ("VALES" integer) LANGUAGE sql AS $$
    INSERT INTO coi.vale_canjeado_central (coi, servidor, cod_sucursal, cod_referencia, cod_vale, cod_cliente)
    SELECT coalesce(coi, ''), coalesce(servidor, ''), coalesce(coi.getvalorconfig('WC_SUC'), ''), v->>'COD_REFERENCIA', v->>'COD_VALE', v->>'COD_CLIENTE'
    FROM jsonb_array_elements(coalesce(vales, '[]')::jsonb || coalesce(valesqr, '[]')::jsonb) v;
    SELECT jsonb_array_length(coalesce(vales, '[]')::jsonb || coalesce(valesqr, '[]')::jsonb);
$$;

-- [COI].[OBTIENE_SERVIDOR_SUCURSAL]: [0] the database server of the branch.
CREATE OR REPLACE FUNCTION coi.obtiene_servidor_sucursal()
RETURNS TABLE ("SERVIDOR" varchar) LANGUAGE sql STABLE AS $$
    SELECT coalesce(host(inet_server_addr()), 'localhost')::varchar;
$$;

-- Sample homologation of the menu's products and their unit with the SIN (activity 561000 of the branch's
-- invoices), so that the waiter screens can sell them with electronic invoicing on.
INSERT INTO coi.sfe_homologacionproducto (codigoactividadid, productoidsin, productoid, activo) VALUES
    ('561000', '63310', 'P001', true), ('561000', '63310', 'P002', true), ('561000', '63310', 'B001', true),
    ('561000', '63310', 'B002', true)
ON CONFLICT DO NOTHING;
INSERT INTO coi.sfe_homologacionunidad (unidadidsin, unidadid, activo) VALUES (58, 'UNIDAD', true) ON CONFLICT DO NOTHING;
-- The same codes in the SIN catalogues the program keeps (activity, products/services, unit of measure, catalogue 11).
INSERT INTO coi.sfe_actividad (codigocaeb, descripcion, tipoactividad, activo)
SELECT '561000', 'RESTAURANTES', 'P', true WHERE NOT EXISTS (SELECT 1 FROM coi.sfe_actividad WHERE codigocaeb = '561000');
INSERT INTO coi.sfe_productoservicio (codigoactividad, productoservicioid, descripcionproducto, nandina, activo)
SELECT '561000', 63310, 'SERVICIOS DE SUMINISTRO DE COMIDAS CON SERVICIO COMPLETO DE RESTAURANTE', '', true
WHERE NOT EXISTS (SELECT 1 FROM coi.sfe_productoservicio WHERE codigoactividad = '561000' AND productoservicioid = 63310);
INSERT INTO coi.sfe_dato (catalogo, datoid, descripcion, activo) VALUES (11, 58, 'UNIDAD (SERVICIOS)', true) ON CONFLICT DO NOTHING;

-- Kitchen products of the table's order ticket printed as one ticket (WL_IMP_COMANDAP: printer 0).
INSERT INTO coi.impresora_producto (nro, cod_producto) VALUES (0, 'P001'), (0, 'P002') ON CONFLICT DO NOTHING;

-- [COI].[Sfe_FacturasMesaUpdateRegMesa_TEMP] (CamFrmFacturarMesa, with e-invoicing): the invoice takes the table's
-- account (coi.sfe_actualizafactura, 20_repository.sql), and the account's orders (coi.registro_mesa, 70_mesas.sql)
-- are marked invoiced with the invoice's number, so the table is free again.
CREATE OR REPLACE FUNCTION coi.sfe_facturasmesaupdateregmesa_temp(pentidad varchar, popciones integer)
RETURNS TABLE(success integer, data varchar, mensajeerror varchar) LANGUAGE sql AS $$
  UPDATE coi.registro_mesa r SET facturado = true,
    factura = coalesce((coi.sfe_entidad(pentidad)#>>'{sfe_facturaicecabeceradto,numerofactura}')::integer, r.factura),
    num_autorizacion = coalesce(coi.sfe_entidad(pentidad)#>>'{facturdto,numautorizacion}', r.num_autorizacion)
  WHERE r.cuenta = (coi.sfe_entidad(pentidad)->>'cuenta')::integer AND NOT r.facturado;
  SELECT * FROM coi.sfe_actualizafactura(pentidad) $$;

-- A waiter's staff account (not invoiced) for the tables put on account.
INSERT INTO coi.cuenta_credito VALUES ('G501', true, 'GARZON CUENTA', '5010501', 'GARZON CUENTA', false) ON CONFLICT DO NOTHING;
