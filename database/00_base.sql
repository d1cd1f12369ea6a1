-- VelleLio base database (PostgreSQL, in place of the branch's SQL Server database VelleLio).
-- Schemas COI and dbo, the settings table and the functions CommonClass calls directly
-- (Funciones: receipts, SQL patch runner). [COI].[X] with @pA runs as coi.x(pa => ...).
-- The settings rows and [COI].[OBTIENE_CONFIG] are in 30_programa.sql. Re-runnable.
SET client_min_messages = warning;
CREATE SCHEMA IF NOT EXISTS coi;
CREATE SCHEMA IF NOT EXISTS dbo;

-- Settings of the branch, read as VARIABLE/VALOR rows (COI.CONFIG in the patch scripts).
CREATE TABLE IF NOT EXISTS coi.config (
    variable varchar(20) PRIMARY KEY,
    valor    varchar(250) NOT NULL DEFAULT ''
);

-- Date from which the branch invoices under the SFV.
INSERT INTO coi.config (variable, valor) VALUES ('WD_FECHA_SFV', '2024-01-01') ON CONFLICT DO NOTHING;

-- SELECT [COI].[GetValorConfig](@vchVARIABLE)
CREATE OR REPLACE FUNCTION coi.getvalorconfig(vchvariable varchar)
RETURNS varchar LANGUAGE sql STABLE AS $$
    SELECT c.valor FROM coi.config c WHERE c.variable = vchvariable;
$$;

-- SELECT [COI].[CheckObtieneFechaSFV]()
CREATE OR REPLACE FUNCTION coi.checkobtienefechasfv()
RETURNS timestamp LANGUAGE sql STABLE AS $$
    SELECT coi.getvalorconfig('WD_FECHA_SFV')::timestamp;
$$;

-- SELECT [COI].[CheckFechaServidor]()
CREATE OR REPLACE FUNCTION coi.checkfechaservidor()
RETURNS timestamp LANGUAGE sql STABLE AS $$ SELECT LOCALTIMESTAMP(3); $$;

-- SELECT [COI].[CheckNroHabilitacionCajero](@nHabCaj): the date of the cashier's enablement
-- (coi.sfe_cajero, 20_repository.sql), which the receipt prints as the invoice date.
CREATE OR REPLACE FUNCTION coi.checknrohabilitacioncajero(nhabcaj integer)
RETURNS timestamp LANGUAGE plpgsql STABLE AS $$
BEGIN
    RETURN (SELECT j.fechahora FROM coi.sfe_cajero j WHERE j.nrohablitacioncajero = nhabcaj);
END $$;

-- [COI].[OBTIENE_SUCURSAL_nombre]: the branch code and name (the patch runner reads column 1).
CREATE OR REPLACE FUNCTION coi.obtiene_sucursal_nombre()
RETURNS TABLE ("CODIGO" varchar, "NOMBRE" varchar) LANGUAGE sql STABLE AS $$
    SELECT coi.getvalorconfig('WC_SUC'), coi.getvalorconfig('WC_TITULO2');
$$;

-- Footer texts of the receipts: each text is valid for a span of dates and has numbered lines.
CREATE TABLE IF NOT EXISTS coi.texto_pie_factura (
    id_texto     integer PRIMARY KEY,
    fecha_inicio date NOT NULL,
    fecha_fin    date NOT NULL
);
CREATE TABLE IF NOT EXISTS coi.texto_pie_factura_linea (
    id_texto    integer NOT NULL REFERENCES coi.texto_pie_factura,
    linea       integer NOT NULL,
    texto_linea varchar(100) NOT NULL,
    PRIMARY KEY (id_texto, linea)
);
INSERT INTO coi.texto_pie_factura VALUES (1, '2000-01-01', '2099-12-31') ON CONFLICT DO NOTHING;
INSERT INTO coi.texto_pie_factura_linea VALUES
    (1, 1, '"ESTA FACTURA CONTRIBUYE AL DESARROLLO'),
    (1, 2, 'DEL PAIS, EL USO ILICITO SERA SANCIONADO'),
    (1, 3, 'PENALMENTE DE ACUERDO A LEY"'),
    (1, 4, 'GRACIAS POR SU PREFERENCIA')
ON CONFLICT DO NOTHING;

-- COI.FECHAS_TEXTO_PIE_FACTURA @fecha: the footer text in force on that date (latest first).
CREATE OR REPLACE FUNCTION coi.fechas_texto_pie_factura(fecha timestamp)
RETURNS TABLE ("ID_TEXTO" integer, "FECHA_INICIO" timestamp, "FECHA_FIN" timestamp) LANGUAGE sql STABLE AS $$
    SELECT t.id_texto, t.fecha_inicio, t.fecha_fin FROM coi.texto_pie_factura t
    WHERE fecha::date BETWEEN t.fecha_inicio AND t.fecha_fin ORDER BY t.fecha_inicio DESC, t.id_texto DESC;
$$;

-- COI.LISTA_TEXTO_PIE_FACTURA @idTexto: its lines in order.
CREATE OR REPLACE FUNCTION coi.lista_texto_pie_factura(idtexto integer)
RETURNS TABLE ("LINEA" integer, "TEXTO_LINEA" varchar) LANGUAGE sql STABLE AS $$
    SELECT l.linea, l.texto_linea FROM coi.texto_pie_factura_linea l WHERE l.id_texto = idtexto ORDER BY l.linea;
$$;
