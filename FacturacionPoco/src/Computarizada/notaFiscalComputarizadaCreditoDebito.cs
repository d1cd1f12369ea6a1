/*
 * Maps the notaFiscalComputarizadaCreditoDebito XML root for XmlSerializer as one cabecera element
 * followed by repeated detalle elements. The layout matches facturaComputarizadaCompraVenta, but
 * this class uses its own header and detail types and a different namespace string. Each property
 * only reads or writes its backing field.
 */
using System.Xml.Serialization;

namespace FacturacionPoco.Computarizada
{
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlRootAttribute("notaFiscalComputarizadaCreditoDebito", Namespace = "notaComputarizadaCreditoDebito.xsd", IsNullable = false)]
    public class notaFiscalComputarizadaCreditoDebito
    {

        private notaFiscalComputarizadaCreditoDebitoCabecera cabeceraField;

        private notaFiscalComputarizadaCreditoDebitoDetalle[] detalleField;

        public notaFiscalComputarizadaCreditoDebitoCabecera cabecera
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
        /// Each array item becomes its own detalle element directly under the root, so no wrapper
        /// element appears.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("detalle")]
        public notaFiscalComputarizadaCreditoDebitoDetalle[] detalle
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
