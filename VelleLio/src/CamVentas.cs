namespace VelleLio.Alratia
{
    /// <summary>
    /// Venta del garzón: la sección, comanda, tarjeta y mesa elegidas, que FacturacionMesas copia
    /// al cargarse (cuando WN_COI es 112).
    /// </summary>
    public class CamVentas
    {
        public static int cod_secccion;
        public static int cod_comanda;
        public static int cod_tarjeta;
        public static int cod_mesa;
    }
}
