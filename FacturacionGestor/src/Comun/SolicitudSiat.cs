// Cabecera común de las solicitudes de los proxies SIAT de facturación (CompraVenta, ComputarizadaIce,
// ElectronicaIce, CreditoDebito): los datos del sistema, la sucursal y el documento que toda solicitud lleva.
// Cada proxy deriva de ella sus solicitudes; XmlSerializer escribe estos miembros primero, en este orden.
namespace FacturacionGestor.Comun
{
    using System.Xml.Serialization;

    [XmlType(Namespace = "https://siat.impuestos.gob.bo/")]
    public class solicitudCabecera
    {
        public int codigoAmbiente { get; set; }
        public int codigoDocumentoSector { get; set; }
        public int codigoEmision { get; set; }
        public int codigoModalidad { get; set; }
        public int codigoPuntoVenta { get; set; }
        [XmlIgnore] public bool codigoPuntoVentaSpecified { get; set; }
        public string codigoSistema { get; set; }
        public int codigoSucursal { get; set; }
        public string cufd { get; set; }
        public string cuis { get; set; }
        public long nit { get; set; }
        public int tipoFacturaDocumento { get; set; }
    }
}
