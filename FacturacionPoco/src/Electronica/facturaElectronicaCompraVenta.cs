using FacturacionPoco.Computarizada;

namespace FacturacionPoco.Electronica
{
    /// <summary>
    /// Factura electronica de compra venta: la misma cabecera y detalle que la computarizada; la
    /// firma (Signature) se agrega al final del elemento raiz despues de serializar.
    /// </summary>
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlRootAttribute("facturaElectronicaCompraVenta", Namespace = "", IsNullable = false)]
    public class facturaElectronicaCompraVenta
    {
        public facturaComputarizadaCompraVentaCabecera cabecera { get; set; }

        [System.Xml.Serialization.XmlElementAttribute("detalle")]
        public facturaComputarizadaCompraVentaDetalle[] detalle { get; set; }
    }
}
