namespace VelleLio
{
    /// <summary>
    /// Sesión del usuario ingresado. ConfiguracionVariablesSistema la crea; los datos del usuario
    /// los guarda Principal (idUsuarioPrincipal, nombrePersonal).
    /// </summary>
    public class SesionUsuario
    {
    }
}
