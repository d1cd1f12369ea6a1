/*
 * Holds one item row with family, codes and unit, seven decimal columns running from INV_INICIAL
 * to INV_FINAL, and a FECHA_CONTEO date.
 */
using System;

namespace DataAccessLayer.Pocos
{
    public class PlantillaExistenciaDiariaDto
    {
        public string FAMILIA { get; set; }
        public string COD_INSUMO { get; set; }
        public string ARTICULO { get; set; }
        public string UNIDAD { get; set; }
        public string COD_SAP { get; set; }
        public decimal INV_INICIAL { get; set; }
        public decimal INGRESOS { get; set; }
        public decimal PEDIDOS { get; set; }
        public decimal TRASPASOS { get; set; }
        public decimal SALIDAS { get; set; }
        public decimal VENTAS { get; set; }
        /// <summary>
        /// INV_FINAL is stored rather than computed, and nothing here ties it to the other six
        /// columns.
        /// </summary>
        public decimal INV_FINAL { get; set; }
        public DateTime FECHA_CONTEO { get; set; }
    }
}
