/*
 * Gives each tax-service catalog a fixed integer from 1 to 13, one per catalog with no gaps or
 * repeats. Being const, each value is compiled into the code that uses it, so renumbering one
 * requires rebuilding every assembly that refers to it.
 */
namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    /// <summary>
    /// Numero de cada catalogo del servicio de impuestos que se consulta con Sfe_DatosConsultas.
    /// </summary>
    public static class Catalogos
    {
        public const int Sfe_Evento = 1;
        public const int Sfe_Habitacion = 2;
        public const int Sfe_Mensaje = 3;
        public const int Sfe_MotivosAnulacion = 4;
        public const int Sfe_Pais = 5;
        public const int Sfe_TipoPuntoVenta = 6;
        public const int Sfe_DocumentoIdentidad = 7;
        public const int Sfe_DocumentoSector = 8;
        public const int Sfe_TipoEmission = 9;
        public const int Sfe_TipoMoneda = 10;
        public const int Sfe_UnidadMedida = 11;
        public const int Sfe_MetodoPago = 12;
        public const int Sfe_TipoFactura = 13;
    }
}
