-- Sale by barcode (FacturacionBarras): the barcodes of the products of 50_ventas.sql and the
-- lookup of a product's barcode. The product of a scanned code comes from
-- coi.obtiene_codigo_barra (50_ventas.sql). [COI].[X] with @pA runs as coi.x(pa => ...). Re-runnable.
SET client_min_messages = warning;

-- One scan puts CANT_PROMOCION units on the line, so a barcoded product sells 1 unit per scan.
UPDATE coi.stockproducto p SET codigo_barra = b.codigo, cant_promocion = CASE WHEN coalesce(p.cant_promocion, 0) = 0 THEN 1 ELSE p.cant_promocion END
FROM (VALUES ('P001', '7770000000011'), ('P002', '7770000000028'), ('B001', '7770000000035'), ('B002', '7770000000042')) AS b (cod_producto, codigo)
WHERE p.cod_producto = b.cod_producto AND p.codigo_barra IS NULL;

-- [COI].[OBTIENE_CODIGO_BARRA_PRODUCTO] @CodProducto: the barcode of a product.
CREATE OR REPLACE FUNCTION coi.obtiene_codigo_barra_producto(codproducto varchar)
RETURNS TABLE ("CODIGO_BARRA" varchar) LANGUAGE sql STABLE AS $$
    SELECT coalesce(p.codigo_barra, '') FROM coi.stockproducto p WHERE p.cod_producto = obtiene_codigo_barra_producto.codproducto;
$$;
