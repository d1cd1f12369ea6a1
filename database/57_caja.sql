-- Counter-sale options at the till: the contingency (CAFC) authorization that
-- Facturar reads with [COI].[OBTIENE_DOSIFICACION] @Cafc = 1 when the cashier issues a
-- contingency invoice (FacturaContingencias). Table of 50_ventas.sql. Re-runnable.
SET client_min_messages = warning;

INSERT INTO coi.dosificacion (num_autorizacion, cod_sucursal, empresa, nit, actividad_economica, sfc, fecha_limite_emision, leyenda, cafc)
VALUES ('1000000000002', '01', 'VELLELIO S.R.L.', '1020304050', 'RESTAURANTES', 'SFC-001', '2099-12-31',
        'Ley N° 453: Tienes derecho a recibir información sobre las características y contenidos de los servicios que utilices.', true)
ON CONFLICT DO NOTHING;
