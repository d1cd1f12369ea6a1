-- VelleLio: the program's start (Login, Principal, ConfigControlador).
-- Settings of the branch (VARIABLE/VALOR), the user table of the login and the functions named
-- like the procedures the start calls. Re-runnable.
SET client_min_messages = warning;
CREATE SCHEMA IF NOT EXISTS coi;

CREATE TABLE IF NOT EXISTS coi.config (
    variable varchar(20) PRIMARY KEY,
    valor    varchar(250) NOT NULL DEFAULT ''
);

INSERT INTO coi.config (variable, valor) VALUES
    ('WC_ACT_ECO', '561000'),
    ('WC_ADMIN_SYS', 'dA8zrrnkSy0='),
    ('WC_CIUDAD', 'COCHABAMBA'),
    ('WC_CONTA', ''),
    ('WC_DIR_COPIA', '/tmp/vellelio/copias'),
    ('WC_DIR_EMPRESA', 'AV. PRINCIPAL 100'),
    ('WC_DIR_SUCURSAL', 'AV. PRINCIPAL 100'),
    ('WC_ENL_QR', ''),
    ('WC_HORAINVEN', '07:00:00'),
    ('WC_HORA_TURNOT', '15:00:00'),
    ('WC_HOST_SMPT', 'localhost'),
    ('WC_MAIL_DE', 'facturacion@vellelio.local'),
    ('WC_MAIL_PUERTO', '2525'),
    ('WC_MSG_PROMO', ''),
    ('WC_MUNICIPIO', 'COCHABAMBA'),
    ('WC_NIT', '1020304050'),
    ('WC_PASS_FAC_CXC', '0RD4XvB/a2M='),
    ('WC_PASS_MAIL', 'SZSQiVkZ6ao='),
    ('WC_PAS_COMANDA', '0RD4XvB/a2M='),
    ('WC_PAS_CONTEO', '0RD4XvB/a2M='),
    ('WC_PAS_REFAC', '0RD4XvB/a2M='),
    ('WC_RAZONEMP', 'VELLELIO S.R.L.'),
    ('WC_SUC', '01'),
    ('WC_TEL_EMPRESA', '4400000'),
    ('WC_TITULO1', 'VELLELIO S.R.L.'),
    ('WC_TITULO2', 'SUCURSAL CENTRAL'),
    ('WC_URLWEB_SIN', 'http://127.0.0.1:18085'),
    ('WC_URLWEB_SINSUC', 'http://127.0.0.1:18085'),
    ('WC_URL_QR', 'http://127.0.0.1:18085/consulta/QR?'),
    ('WC_URL_QR_PRUE', 'http://127.0.0.1:18085/consulta/QR?'),
    ('WC_VENTAPERS', ''),
    ('WC_VERSION', '1.0.0'),
    ('WD_CONTROLFAC', '2024-01-01'),
    ('WL_3ER_PRECIO', 'False'),
    ('WL_ACT_FACT_SFE', 'False'),
    ('WL_ALL_3ERPREC', 'False'),
    ('WL_ANUL_FACACT', 'False'),
    ('WL_CIERRETURNO', 'False'),
    ('WL_CIETURNOCAJA', 'False'),
    ('WL_CODBARRA', 'False'),
    ('WL_CODSAP', 'False'),
    ('WL_COMANDA', 'False'),
    ('WL_COM_SEC_AUTO', 'False'),
    ('WL_CONF_EXISSUC', 'False'),
    ('WL_CONTABLE', 'False'),
    ('WL_CONTEO_INV', 'False'),
    ('WL_COPIA_CONTEO', 'False'),
    ('WL_CTRLMESA_FAC', 'False'),
    ('WL_CXCPASS_XUSR', 'False'),
    ('WL_EMPINSWEBAPI', 'False'),
    ('WL_EMP_ALRERA', 'False'),
    ('WL_EXIS_AUTOMAT', 'False'),
    ('WL_EXIS_MANANA', 'False'),
    ('WL_FACTCXC', 'False'),
    ('WL_FACTERCERSFE', 'False'),
    ('WL_FACTSERVS', 'False'),
    ('WL_FACT_TERCERO', 'False'),
    ('WL_FACXCLI_CXC', 'False'),
    ('WL_FAC_NOMBOT', 'False'),
    ('WL_FAC_PASS_CXC', 'False'),
    ('WL_FAC_SEPARA', 'False'),
    ('WL_FTP', 'False'),
    ('WL_GIFCARD', 'False'),
    ('WL_GLOSA_MULT', 'False'),
    ('WL_HAB_COL_INV', 'False'),
    ('WL_HAB_PWDEXAUT', 'False'),
    ('WL_HELADERIA', 'False'),
    ('WL_ICE', 'False'),
    ('WL_IMPVAL_BOUCH', 'False'),
    ('WL_IMP_COMANDAP', 'False'),
    ('WL_IMP_HORAFACT', 'False'),
    ('WL_MENU_SUCUR', 'False'),
    ('WL_NOTAVENTA', 'False'),
    ('WL_ORDENFAMILIA', 'False'),
    ('WL_PAGO_COMPRA', 'False'),
    ('WL_PAGO_DLVRY', 'False'),
    ('WL_PAGO_QR', 'False'),
    ('WL_PAQUETE', 'False'),
    ('WL_PEDI_MANANA', 'False'),
    ('WL_PEDI_SEMANAL', 'False'),
    ('WL_PRECIOXSUC', 'False'),
    ('WL_PRECIO_DET', 'False'),
    ('WL_PROD_PACK', 'False'),
    ('WL_QR_SEG_YACK', 'False'),
    ('WL_RECETA', 'False'),
    ('WL_REG_GASTO', 'False'),
    ('WL_RESTAURANTE', 'False'),
    ('WL_SALDCXC', 'False'),
    ('WL_SALDOINSUMO', 'False'),
    ('WL_TURNO_X_HORA', 'False'),
    ('WL_USER_MESAS', 'False'),
    ('WL_VEN_INSTITUC', 'False'),
    ('WL_VERIF_SIAT', 'False'),
    ('WL_VTAUNIPREMAY', 'False'),
    ('WL_WEBAPI_NEW', 'False'),
    ('WN_CODAMBIENTE', '2'),
    ('WN_COI', '1'),
    ('WN_DIASTRANSFER', '1'),
    ('WN_EMPRESASIN', '1'),
    ('WN_FACFUEN', '8'),
    ('WN_MODALIDAD', '2'),
    ('WN_MONMEN_DESC', '0'),
    ('WN_MONTOMAXFAC', '1000'),
    ('WN_NUM_PROMO', '0'),
    ('WN_TIMEOUTHILO', '30'),
    ('WN_TIPDOCSECTOR', '1'),
    ('WN_TIPOFACTURA', '1')
ON CONFLICT DO NOTHING;

-- Users of the program (the shape of DataAccessLayer.Pocos.WLoginDto plus the person's name).
-- PASS is stored encrypted with CommonClass.Seguridad.Encrypt, like the other passwords.
CREATE TABLE IF NOT EXISTS coi.login (
    cod_usuario     varchar(10) PRIMARY KEY,
    nombre          varchar(100) NOT NULL DEFAULT '',
    pass            varchar(100) NOT NULL,
    opciones        varchar(100) NOT NULL DEFAULT '',
    fecha_exp       timestamp NOT NULL DEFAULT '2099-12-31',
    fecha_mod       timestamp NOT NULL DEFAULT LOCALTIMESTAMP,
    activo          boolean NOT NULL DEFAULT true,
    bloqueado       boolean NOT NULL DEFAULT false,
    pass_jefe_turno varchar(100) NOT NULL DEFAULT ''
);

-- User 0001, password 1234.
INSERT INTO coi.login (cod_usuario, nombre, pass) VALUES
    ('0001', 'CAJERO PRINCIPAL', '0RD4XvB/a2M=')
ON CONFLICT DO NOTHING;

-- Electronic invoicing data of branch 01 (tables of 20_repository.sql), which Login loads into
-- Principal when WL_ACT_FACT_SFE is on: the company, the system registered with Impuestos
-- Internos and its token, the branch's CUIS (SIN branch 0, point of sale 0 = CAJA 1 of
-- 50_ventas.sql), the invoice legends of activity 561000 and the identity document types.
INSERT INTO coi.sfe_empresa (nit, nombre, direccion, telefono, activo, actividadeconomica, ciudad, pais) VALUES
    ('1020304050', 'VELLELIO S.R.L.', 'AV. PRINCIPAL 100', '4400000', true, '561000', 'COCHABAMBA', 'BOLIVIA')
ON CONFLICT DO NOTHING;

INSERT INTO coi.sfe_sistema (sistemaid, nitempresa, codigosistema, nombre, version, activo) VALUES
    (1, 1020304050, '7B1A2C3D4E5F', 'VELLELIO', '1.0.0', true)
ON CONFLICT DO NOTHING;

INSERT INTO coi.sfe_token (tokenid, sistemaid, token, fechainicio, fechaexpiracion, activo)
SELECT (SELECT coalesce(max(tokenid), 0) + 1 FROM coi.sfe_token), 1, 'VELLELIO-TOKEN-DELEGADO-0001',
    date_trunc('day', LOCALTIMESTAMP), date_trunc('day', LOCALTIMESTAMP) + interval '1 year', true
WHERE NOT EXISTS (SELECT 1 FROM coi.sfe_token WHERE sistemaid = 1 AND activo AND fechaexpiracion > LOCALTIMESTAMP)
ON CONFLICT DO NOTHING;

INSERT INTO coi.sfe_cuis (sucursalid, cuisid, codigosucursal, puntoventaid, sistemaid, codigomodalidad, codigocuis, fechavigencia, activo)
SELECT 1, (SELECT coalesce(max(cuisid), 0) + 1 FROM coi.sfe_cuis), 0, 0, 1, 2, 'C2D3E4F5',
    date_trunc('day', LOCALTIMESTAMP) + interval '1 year', true
WHERE NOT EXISTS (SELECT 1 FROM coi.sfe_cuis WHERE sucursalid = 1 AND puntoventaid = 0 AND activo AND fechavigencia > LOCALTIMESTAMP)
ON CONFLICT DO NOTHING;

-- The CUFD lasts a day: each load adds today's when the point of sale has none in force.
INSERT INTO coi.sfe_cufd (sucursalid, cufdid, codigosucursal, puntoventaid, cuisid, codigocufd, codigocontrol, direccion,
    fechavigencia, activo, fecha, fecharegistro)
SELECT 1, (SELECT coalesce(max(cufdid), 0) + 1 FROM coi.sfe_cufd), 0, 0, c.cuisid,
    upper(md5('CUFD' || c.codigocuis || CURRENT_DATE)), upper(substr(md5('CONTROL' || CURRENT_DATE), 1, 15)), 'AV. PRINCIPAL 100',
    date_trunc('day', LOCALTIMESTAMP) + interval '1 day', true, date_trunc('day', LOCALTIMESTAMP), LOCALTIMESTAMP
FROM coi.sfe_cuis c
WHERE c.sucursalid = 1 AND c.puntoventaid = 0 AND c.activo AND c.fechavigencia > LOCALTIMESTAMP
  AND NOT EXISTS (SELECT 1 FROM coi.sfe_cufd f WHERE f.sucursalid = 1 AND f.puntoventaid = 0 AND f.activo AND f.fechavigencia > LOCALTIMESTAMP)
ORDER BY c.cuisid DESC LIMIT 1
ON CONFLICT DO NOTHING;

INSERT INTO coi.sfe_leyenda (leyendaid, codigoactividad, descripcionleyenda, activo)
SELECT v.* FROM (VALUES
    (1::smallint, '561000', 'Ley N° 453: Tienes derecho a recibir información sobre las características y contenidos de los servicios que utilices.', true),
    (2::smallint, '561000', 'Ley N° 453: El proveedor de alimentos debe cumplir con las normas de calidad e higiene en su preparación.', true),
    (3::smallint, '561000', 'Ley N° 453: Está prohibido importar, distribuir o comercializar productos prohibidos o retirados en el país de origen.', true)
) AS v(leyendaid, codigoactividad, descripcionleyenda, activo)
WHERE NOT EXISTS (SELECT 1 FROM coi.sfe_leyenda l WHERE l.leyendaid = v.leyendaid AND l.codigoactividad = v.codigoactividad);

-- Catalogue 7 (Catalogos.Sfe_DocumentoIdentidad): the identity document types of the SIN.
INSERT INTO coi.sfe_dato (catalogo, datoid, descripcion, activo) VALUES
    (7, 1, 'CI - CEDULA DE IDENTIDAD', true),
    (7, 2, 'CEX - CEDULA DE IDENTIDAD DE EXTRANJERO', true),
    (7, 3, 'PAS - PASAPORTE', true),
    (7, 4, 'OD - OTRO DOCUMENTO DE IDENTIDAD', true),
    (7, 5, 'NIT - NÚMERO DE IDENTIFICACIÓN TRIBUTARIA', true)
ON CONFLICT DO NOTHING;

-- [COI].[VERIFICA_LOGIN] @CodUsuario, @Pass (already encrypted): the active, unblocked user.
CREATE OR REPLACE FUNCTION coi.verifica_login(codusuario varchar, pass varchar)
RETURNS TABLE (cod_usuario varchar, nombre varchar)
LANGUAGE sql STABLE AS $$
    SELECT l.cod_usuario, l.nombre
    FROM coi.login l
    WHERE l.cod_usuario = verifica_login.codusuario
      AND l.pass = verifica_login.pass
      AND l.activo AND NOT l.bloqueado
      AND l.fecha_exp >= LOCALTIMESTAMP;
$$;

-- SELECT [COI].[ObtieneFechaHoraServidor]()
CREATE OR REPLACE FUNCTION coi.obtienefechahoraservidor()
RETURNS timestamp LANGUAGE sql STABLE AS $$ SELECT LOCALTIMESTAMP(3); $$;

-- [COI].[OBTIENE_CONFIG] @NomSucursal: the branch database holds one branch, so the name is not
-- needed to pick the rows.
CREATE OR REPLACE FUNCTION coi.obtiene_config(nomsucursal varchar)
RETURNS TABLE (variable varchar, valor varchar)
LANGUAGE sql STABLE AS $$
    SELECT c.variable, c.valor FROM coi.config c ORDER BY c.variable;
$$;

-- [COI].[MODIFICA_VALOR_CONFIG] with the 64 values of the system variables screen.
-- WL_FAC_SEPARA arrives as '1'/'0' (the registry form of the value) and is kept as 'True'/'False',
-- the form in which the code reads it with Convert.ToBoolean.
CREATE OR REPLACE FUNCTION coi.modifica_valor_config(
    wc_act_eco varchar,
    wc_admin_sys varchar,
    wc_ciudad varchar,
    wc_dir_empresa varchar,
    wc_hora_turnot varchar,
    wc_horainven varchar,
    wc_msg_promo varchar,
    wc_nit varchar,
    wc_pas_comanda varchar,
    wc_pas_refac varchar,
    wc_pas_conteo varchar,
    wc_titulo1 varchar,
    wl_cierreturno varchar,
    wl_cieturnocaja varchar,
    wl_codbarra varchar,
    wl_codsap varchar,
    wl_comanda varchar,
    wl_conf_exissuc varchar,
    wl_contable varchar,
    wl_conteo_inv varchar,
    wl_exis_automat varchar,
    wl_exis_manana varchar,
    wl_factcxc varchar,
    wl_fac_separa varchar,
    wl_glosa_mult varchar,
    wl_hab_pwdexaut varchar,
    wl_ice varchar,
    wl_imp_comandap varchar,
    wl_imp_horafact varchar,
    wl_ordenfamilia varchar,
    wl_pago_compra varchar,
    wl_pedi_manana varchar,
    wl_pedi_semanal varchar,
    wl_precio_det varchar,
    wl_precioxsuc varchar,
    wl_receta varchar,
    wl_reg_gasto varchar,
    wl_turno_x_hora varchar,
    wl_user_mesas varchar,
    wl_vtaunipremay varchar,
    wn_diastransfer varchar,
    wn_facfuen varchar,
    wn_montomaxfac varchar,
    wn_num_promo varchar,
    wl_ctrlmesa_fac varchar,
    wl_copia_conteo varchar,
    wl_fact_tercero varchar,
    wl_impval_bouch varchar,
    wl_act_fact_sfe varchar,
    wl_fac_pass_cxc varchar,
    wc_pass_fac_cxc varchar,
    wl_hab_col_inv varchar,
    wl_com_sec_auto varchar,
    wl_menu_sucur varchar,
    wc_urlweb_sin varchar,
    wc_urlweb_sinsuc varchar,
    wn_modalidad varchar,
    wn_codambiente varchar,
    wn_tipofactura varchar,
    wn_tipdocsector varchar,
    wl_facxcli_cxc varchar,
    wl_pago_qr varchar,
    wl_pago_dlvry varchar,
    wl_verif_siat varchar)
RETURNS void
LANGUAGE sql AS $$
    UPDATE coi.config c SET valor = v.valor
    FROM (VALUES
        ('WC_ACT_ECO', wc_act_eco),
        ('WC_ADMIN_SYS', wc_admin_sys),
        ('WC_CIUDAD', wc_ciudad),
        ('WC_DIR_EMPRESA', wc_dir_empresa),
        ('WC_HORA_TURNOT', wc_hora_turnot),
        ('WC_HORAINVEN', wc_horainven),
        ('WC_MSG_PROMO', wc_msg_promo),
        ('WC_NIT', wc_nit),
        ('WC_PAS_COMANDA', wc_pas_comanda),
        ('WC_PAS_REFAC', wc_pas_refac),
        ('WC_PAS_CONTEO', wc_pas_conteo),
        ('WC_TITULO1', wc_titulo1),
        ('WL_CIERRETURNO', wl_cierreturno),
        ('WL_CIETURNOCAJA', wl_cieturnocaja),
        ('WL_CODBARRA', wl_codbarra),
        ('WL_CODSAP', wl_codsap),
        ('WL_COMANDA', wl_comanda),
        ('WL_CONF_EXISSUC', wl_conf_exissuc),
        ('WL_CONTABLE', wl_contable),
        ('WL_CONTEO_INV', wl_conteo_inv),
        ('WL_EXIS_AUTOMAT', wl_exis_automat),
        ('WL_EXIS_MANANA', wl_exis_manana),
        ('WL_FACTCXC', wl_factcxc),
        ('WL_FAC_SEPARA', CASE wl_fac_separa WHEN '1' THEN 'True' WHEN '0' THEN 'False' ELSE wl_fac_separa END),
        ('WL_GLOSA_MULT', wl_glosa_mult),
        ('WL_HAB_PWDEXAUT', wl_hab_pwdexaut),
        ('WL_ICE', wl_ice),
        ('WL_IMP_COMANDAP', wl_imp_comandap),
        ('WL_IMP_HORAFACT', wl_imp_horafact),
        ('WL_ORDENFAMILIA', wl_ordenfamilia),
        ('WL_PAGO_COMPRA', wl_pago_compra),
        ('WL_PEDI_MANANA', wl_pedi_manana),
        ('WL_PEDI_SEMANAL', wl_pedi_semanal),
        ('WL_PRECIO_DET', wl_precio_det),
        ('WL_PRECIOXSUC', wl_precioxsuc),
        ('WL_RECETA', wl_receta),
        ('WL_REG_GASTO', wl_reg_gasto),
        ('WL_TURNO_X_HORA', wl_turno_x_hora),
        ('WL_USER_MESAS', wl_user_mesas),
        ('WL_VTAUNIPREMAY', wl_vtaunipremay),
        ('WN_DIASTRANSFER', wn_diastransfer),
        ('WN_FACFUEN', wn_facfuen),
        ('WN_MONTOMAXFAC', wn_montomaxfac),
        ('WN_NUM_PROMO', wn_num_promo),
        ('WL_CTRLMESA_FAC', wl_ctrlmesa_fac),
        ('WL_COPIA_CONTEO', wl_copia_conteo),
        ('WL_FACT_TERCERO', wl_fact_tercero),
        ('WL_IMPVAL_BOUCH', wl_impval_bouch),
        ('WL_ACT_FACT_SFE', wl_act_fact_sfe),
        ('WL_FAC_PASS_CXC', wl_fac_pass_cxc),
        ('WC_PASS_FAC_CXC', wc_pass_fac_cxc),
        ('WL_HAB_COL_INV', wl_hab_col_inv),
        ('WL_COM_SEC_AUTO', wl_com_sec_auto),
        ('WL_MENU_SUCUR', wl_menu_sucur),
        ('WC_URLWEB_SIN', wc_urlweb_sin),
        ('WC_URLWEB_SINSUC', wc_urlweb_sinsuc),
        ('WN_MODALIDAD', wn_modalidad),
        ('WN_CODAMBIENTE', wn_codambiente),
        ('WN_TIPOFACTURA', wn_tipofactura),
        ('WN_TIPDOCSECTOR', wn_tipdocsector),
        ('WL_FACXCLI_CXC', wl_facxcli_cxc),
        ('WL_PAGO_QR', wl_pago_qr),
        ('WL_PAGO_DLVRY', wl_pago_dlvry),
        ('WL_VERIF_SIAT', wl_verif_siat)
    ) AS v(variable, valor)
    WHERE c.variable = v.variable;
$$;
