using System.Windows.Forms;

namespace VelleLio
{
    /// <summary>Punto de cocción de la carne de un pedido de mesa: FacturacionMesas solo declara su instancia.</summary>
    public class CocionCarneMesas : Form
    {
    }
}
