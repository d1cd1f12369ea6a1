using System.Windows.Forms;

namespace VelleLio
{
    /// <summary>Otros servicios de la mesa: FacturacionMesas solo declara su instancia.</summary>
    public class OtrosServicios : Form
    {
    }
}
