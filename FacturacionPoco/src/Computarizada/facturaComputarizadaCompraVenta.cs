/*
 * Maps the facturaComputarizadaCompraVenta XML root for XmlSerializer as one cabecera element
 * followed by repeated detalle elements. Each property only reads or writes its private backing
 * field, with no checks. The root's namespace also applies to its child elements, because none of
 * them declares its own.
 */
using System.Xml.Serialization;

namespace FacturacionPoco.Computarizada
{
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlRootAttribute("facturaComputarizadaCompraVenta", Namespace = "/compraVenta/facturaComputarizadaCompraVenta.xsd", IsNullable = false)]
    public class facturaComputarizadaCompraVenta
    {

        private facturaComputarizadaCompraVentaCabecera cabeceraField;

        private facturaComputarizadaCompraVentaDetalle[] detalleField;

        public facturaComputarizadaCompraVentaCabecera cabecera
        {
            get
            {
                return this.cabeceraField;
            }
            set
            {
                this.cabeceraField = value;
            }
        }

        /// <summary>
        /// XmlElement writes each array item as a sibling detalle element with no wrapping array
        /// element, and a null array writes no detalle elements.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("detalle")]
        public facturaComputarizadaCompraVentaDetalle[] detalle
        {
            get
            {
                return this.detalleField;
            }
            set
            {
                this.detalleField = value;
            }
        }
    }
}
