using FacturacionPoco.Computarizada;

namespace FacturacionPoco.Electronica
{
    /// <summary>
    /// Factura electronica alcanzada por ICE: la misma cabecera y detalle que la computarizada; la
    /// firma (Signature) se agrega al final del elemento raiz despues de serializar.
    /// </summary>
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlRootAttribute("facturaElectronicaAlcanzadaIce", Namespace = "", IsNullable = false)]
    public class facturaElectronicaAlcanzadaIce
    {
        public facturaComputarizadaAlcanzadaIceCabecera cabecera { get; set; }

        [System.Xml.Serialization.XmlElementAttribute("detalle")]
        public facturaComputarizadaAlcanzadaIceDetalle[] detalle { get; set; }
    }
}
