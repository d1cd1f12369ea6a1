-- Sales-menu previews (MenuVentaVistaPrevia, MenuVentasVistaPrevia, MenuVentaVistaPreviaHeladeria):
-- the authorizations they print the sample invoice with, the products other companies invoice,
-- a combo in the restaurant menu and the ice-cream shop's menu with its flavours. Builds on
-- 50_ventas.sql (coi.menu_ventas, coi.dosificacion, coi.consulta_productos). Re-runnable.
SET client_min_messages = warning;

-- [COI].[OBTIENE_DATOS_DOSIFICACIONES]: [0] branch of each authorization in force (the previews
-- take the first one when the settings say branch "00").
CREATE OR REPLACE FUNCTION coi.obtiene_datos_dosificaciones()
RETURNS TABLE ("COD_SUCURSAL" varchar, "NUM_AUTORIZACION" varchar, "EMPRESA" varchar, "NIT" varchar)
LANGUAGE sql STABLE AS $$
    SELECT d.cod_sucursal, d.num_autorizacion, d.empresa, d.nit FROM coi.dosificacion d
    WHERE d.activo AND NOT d.cafc AND d.fecha_limite_emision >= LOCALTIMESTAMP
    ORDER BY d.cod_sucursal, d.num_autorizacion;
$$;

-- [COI].[OBTIENE_DOSIFICACION_MENU_VENTAS] @CodSucursal: the branch's authorizations in force
-- for the sample invoice (NUM_AUTORIZACION, EMPRESA, NIT).
CREATE OR REPLACE FUNCTION coi.obtiene_dosificacion_menu_ventas(codsucursal varchar)
RETURNS TABLE ("NUM_AUTORIZACION" varchar, "EMPRESA" varchar, "NIT" varchar, "ACTECONOM" varchar)
LANGUAGE sql STABLE AS $$
    SELECT d.num_autorizacion, d.empresa, d.nit, d.actividad_economica FROM coi.dosificacion d
    WHERE d.cod_sucursal = codsucursal AND d.activo AND NOT d.cafc AND d.fecha_limite_emision >= LOCALTIMESTAMP
    ORDER BY d.nit = coi.getvalorconfig('WC_NIT') DESC, d.num_autorizacion;
$$;

-- [COI].[OBTIENE_PRODUCTOS_EMPRESAS]: products invoiced by another company.
CREATE OR REPLACE FUNCTION coi.obtiene_productos_empresas()
RETURNS TABLE ("COD_PRODUCTO" varchar, "EMPRESA" varchar, "NIT" varchar)
LANGUAGE sql STABLE AS $$
    SELECT e.cod_producto, e.empresa, e.nit FROM coi.empresa_producto e WHERE e.activa ORDER BY e.cod_producto;
$$;

-- [COI].[CONSULTA_PRODUCTOS_HELADERIA] @CodProducto: an ice-cream product with its price (the
-- same columns as CONSULTA_PRODUCTOS).
CREATE OR REPLACE FUNCTION coi.consulta_productos_heladeria(codproducto varchar)
RETURNS TABLE ("ARTICULO" varchar, "PRECIO" numeric, "UNIDAD" varchar, "ICE" numeric, "NIT" varchar,
    "EQUIVALENCIA_DETALLE" numeric, "PRECIO_DETALLE" numeric, "PRECIO_UNIT_DETALLE" numeric, "UNIDAD_DETALLE" varchar,
    "CANT_PROMOCION" numeric)
LANGUAGE sql STABLE AS $$ SELECT * FROM coi.consulta_productos(codproducto, ''); $$;

-- ------------------------------------------------------------------ menu data
-- A combo in the restaurant menu: its options are the buttons under it.
INSERT INTO coi.stockproducto (cod_producto, cod_producto_padre, activo, articulo, precio, cod_unidad, precio_detalle,
    cod_unidad_detalle, equivalencia_detalle, activo_detalle, cant_promocion) VALUES
    ('C001', '', true, 'COMBO FAMILIAR', 50.00, 'UNIDAD', 50.00, 'UNIDAD', 1, false, 1)
ON CONFLICT DO NOTHING;
INSERT INTO coi.menu_ventas (descripcion, cod_padre, cod_hijo, nivel, orden, combo, cod_producto, cod_producto_llevar) VALUES
    ('COMBO FAMILIAR', '01', '0103', 2, 3, true, 'C001', 'C001'),
    ('POLLO 1/2', '0103', '010301', 3, 1, false, 'P002', 'P002'),
    ('COCA COLA 500ML', '0103', '010302', 3, 2, false, 'B001', 'B001')
ON CONFLICT DO NOTHING;

-- The ice-cream shop's menu (heladeria): cones, and a cup that is sold by quantity (combo
-- especial) and whose buttons are the flavours (the flavours cost nothing: the cup carries the price).
INSERT INTO coi.stockproducto (cod_producto, cod_producto_padre, activo, articulo, precio, cod_unidad, precio_detalle,
    cod_unidad_detalle, equivalencia_detalle, activo_detalle, cant_promocion) VALUES
    ('H001', '', true, 'CONO SIMPLE', 10.00, 'UNIDAD', 10.00, 'UNIDAD', 1, false, 1),
    ('H002', '', true, 'CONO DOBLE', 15.00, 'UNIDAD', 15.00, 'UNIDAD', 1, false, 1),
    ('H003', '', true, 'COPA 2 SABORES', 18.00, 'UNIDAD', 18.00, 'UNIDAD', 1, false, 1),
    ('S001', '', true, 'CHOCOLATE', 0.00, 'BOLA', 0.00, 'BOLA', 1, false, 1),
    ('S002', '', true, 'FRUTILLA', 0.00, 'BOLA', 0.00, 'BOLA', 1, false, 1),
    ('S003', '', true, 'VAINILLA', 0.00, 'BOLA', 0.00, 'BOLA', 1, false, 1)
ON CONFLICT DO NOTHING;
INSERT INTO coi.menu_ventas (descripcion, cod_padre, cod_hijo, nivel, orden, combo_especial, combo_sabor, cod_producto, cod_producto_llevar, heladeria) VALUES
    ('HELADOS', '0', 'H1', 1, 1, 0, 0, '', '', true),
    ('COPAS', '0', 'H2', 1, 2, 0, 0, '', '', true),
    ('CONO SIMPLE', 'H1', 'H101', 2, 1, 0, 0, 'H001', 'H001', true),
    ('CONO DOBLE', 'H1', 'H102', 2, 2, 0, 0, 'H002', 'H002', true),
    ('COPA 2 SABORES', 'H2', 'H201', 2, 1, 1, 1, 'H003', 'H003', true),
    ('CHOCOLATE', 'H201', 'H20101', 3, 1, 0, 0, 'S001', 'S001', true),
    ('FRUTILLA', 'H201', 'H20102', 3, 2, 0, 0, 'S002', 'S002', true),
    ('VAINILLA', 'H201', 'H20103', 3, 3, 0, 0, 'S003', 'S003', true)
ON CONFLICT DO NOTHING;
INSERT INTO coi.sabores (codigo, descripcion) VALUES ('S001', 'CHOCOLATE'), ('S002', 'FRUTILLA'), ('S003', 'VAINILLA')
ON CONFLICT DO NOTHING;
