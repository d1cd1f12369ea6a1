using System.Windows.Forms;

namespace VelleLio
{
    /// <summary>Refrigerios del personal en mesas: las pantallas solo declaran su instancia.</summary>
    public class RefrigeriosMesas : Form
    {
    }
}
