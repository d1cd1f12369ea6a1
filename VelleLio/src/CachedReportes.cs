using System.ComponentModel;

namespace VelleLio.Reportes
{
    /// <summary>
    /// Informe en caché que los formularios declaran (y ConfiguracionVariablesSistema crea) sin
    /// usarlo nunca: solo un componente vacío, no hay motor de informes detrás.
    /// </summary>
    public class CachedCrystalReport1 : Component
    {
    }

    /// <summary>
    /// Informe en caché de zonas; declarado por las vistas previas del menú, sin uso.
    /// </summary>
    public class CachedcrtZonas : Component
    {
    }
}
