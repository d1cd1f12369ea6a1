namespace VelleLio.Alratia
{
    /// <summary>
    /// Otros servicios de la mesa del garzón: CamFacturacionMesas solo declara su instancia, como
    /// FacturacionMesas la de OtrosServicios.
    /// </summary>
    public class CamOtrosServicios : OtrosServicios
    {
    }
}
