-- VelleLio: the lists behind ControlesUsuarioWindows' combo boxes (BusinessLogic DepositoControlador,
-- IceProductoControlador, MercadoControlador, SucursalesControlador, VendedorControlador).
-- [COI].[X] with @pA runs as coi.x(pa => ...). Re-runnable.
SET client_min_messages = warning;
CREATE SCHEMA IF NOT EXISTS coi;

-- Warehouses of the branch.
CREATE TABLE IF NOT EXISTS coi.deposito (
    cod_deposito    varchar(10) PRIMARY KEY,
    nombre_deposito varchar(100) NOT NULL,
    activo          boolean NOT NULL DEFAULT true
);
INSERT INTO coi.deposito VALUES
    ('01', 'ALMACEN CENTRAL', true),
    ('02', 'CAMARA DE FRIO', true),
    ('03', 'DEPOSITO ANTIGUO', false)
ON CONFLICT DO NOTHING;

-- [COI].[OBTIENE_DATOS_DEPOSITO] @pActivo: with 1 only the active ones, with 0 all.
CREATE OR REPLACE FUNCTION coi.obtiene_datos_deposito(pactivo boolean)
RETURNS TABLE ("COD_DEPOSITO" varchar, "NOMBRE_DEPOSITO" varchar, "ACTIVO" boolean)
LANGUAGE sql STABLE AS $$
    SELECT d.cod_deposito, d.nombre_deposito, d.activo FROM coi.deposito d
    WHERE d.activo OR NOT pactivo ORDER BY d.cod_deposito;
$$;

-- Kinds of ICE (excise on consumption) that a product may carry.
CREATE TABLE IF NOT EXISTS coi.ice_producto (
    cod_ice             varchar(10) PRIMARY KEY,
    nombre              varchar(100) NOT NULL,
    alicuota_especifica numeric(18, 4) NOT NULL DEFAULT 0,
    alicuota_porcentual numeric(18, 4) NOT NULL DEFAULT 0,
    activo              boolean NOT NULL DEFAULT true
);
INSERT INTO coi.ice_producto VALUES
    ('1', 'BEBIDAS ALCOHOLICAS', 1.1500, 0, true),
    ('2', 'BEBIDAS REFRESCANTES', 0.3600, 0, true),
    ('3', 'CIGARRILLOS', 0, 50.0000, false)
ON CONFLICT DO NOTHING;

-- [COI].[OBTIENE_DATOS_ICE] @pActivo
CREATE OR REPLACE FUNCTION coi.obtiene_datos_ice(pactivo boolean)
RETURNS TABLE ("COD_ICE" varchar, "NOMBRE" varchar, "ALICUOTA_ESPECIFICA" numeric, "ALICUOTA_PORCENTUAL" numeric, "ACTIVO" boolean)
LANGUAGE sql STABLE AS $$
    SELECT i.cod_ice, i.nombre, i.alicuota_especifica, i.alicuota_porcentual, i.activo FROM coi.ice_producto i
    WHERE i.activo OR NOT pactivo ORDER BY i.cod_ice;
$$;

-- Markets (kinds of customer) the sales are grouped by.
CREATE TABLE IF NOT EXISTS coi.mercado (
    cod_mercado    varchar(10) PRIMARY KEY,
    nombre_mercado varchar(100) NOT NULL,
    descripcion    varchar(200) NOT NULL DEFAULT '',
    activo         boolean NOT NULL DEFAULT true
);
INSERT INTO coi.mercado VALUES
    ('1', 'CONSUMIDOR FINAL', 'Venta en mostrador', true),
    ('2', 'INSTITUCIONAL', 'Empresas con convenio', true),
    ('3', 'MAYORISTA', 'Ya no se atiende', false)
ON CONFLICT DO NOTHING;

-- [COI].[OBTIENE_DATOS_MERCADO]: all of them; the combo filters the active ones.
CREATE OR REPLACE FUNCTION coi.obtiene_datos_mercado()
RETURNS TABLE ("COD_MERCADO" varchar, "NOMBRE_MERCADO" varchar, "DESCRIPCION" varchar, "ACTIVO" boolean)
LANGUAGE sql STABLE AS $$
    SELECT m.cod_mercado, m.nombre_mercado, m.descripcion, m.activo FROM coi.mercado m ORDER BY m.cod_mercado;
$$;

-- Branches of the company.
CREATE TABLE IF NOT EXISTS coi.sucursal (
    cod_sucursal    varchar(10) PRIMARY KEY,
    nombre_sucursal varchar(100) NOT NULL,
    direccion       varchar(200) NOT NULL DEFAULT '',
    telefono        varchar(50) NOT NULL DEFAULT '',
    activo          boolean NOT NULL DEFAULT true
);
INSERT INTO coi.sucursal VALUES
    ('01', 'SUCURSAL PRADO', 'AV. PRINCIPAL 100', '4440001', true),
    ('02', 'SUCURSAL NORTE', 'AV. AMERICA 250', '4440002', true),
    ('03', 'SUCURSAL CERRADA', 'CALLE SUCRE 10', '', false)
ON CONFLICT DO NOTHING;

-- [COI].[OBTIENE_SUCURSALES_ACTIVOS]: the open branches.
CREATE OR REPLACE FUNCTION coi.obtiene_sucursales_activos()
RETURNS TABLE ("COD_SUCURSAL" varchar, "NOMBRE_SUCURSAL" varchar, "DIRECCION" varchar, "TELEFONO" varchar)
LANGUAGE sql STABLE AS $$
    SELECT s.cod_sucursal, s.nombre_sucursal, s.direccion, s.telefono FROM coi.sucursal s
    WHERE s.activo ORDER BY s.cod_sucursal;
$$;

-- [COI].[OBTIENE_VENDEDORES]: the program's users (coi.login, 30_programa.sql) as salespeople.
CREATE OR REPLACE FUNCTION coi.obtiene_vendedores()
RETURNS TABLE ("COD_USUARIO" varchar, "NOMBRE" varchar, "BLOQUEADO" boolean, "ACTIVO" boolean)
LANGUAGE plpgsql STABLE AS $$
BEGIN
    RETURN QUERY SELECT l.cod_usuario, l.nombre, l.bloqueado, l.activo FROM coi.login l ORDER BY l.cod_usuario;
END $$;
