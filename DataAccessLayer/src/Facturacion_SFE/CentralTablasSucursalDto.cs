/*
 * Ten classes with no members, named after tables of the central database. A default JsonConvert
 * serialization writes each one as an empty object {}.
 */
namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    // Tablas de la central que RecepcionInfoCentralDto lista; ningun miembro se lee.

    public class CentralStockProductoDto
    {
    }

    public class CentralStockProductoBarrasDto
    {
    }

    public class CentralStockProductoIceDto
    {
    }

    public class CentralSucursalesDto
    {
    }

    public class CentralTipoClienteDto
    {
    }

    public class CentralTipoRestauranteDto
    {
    }

    public class CentralTipoValeDto
    {
    }

    public class CentralValesSeriesDto
    {
    }

    public class CentralUnidadesDto
    {
    }

    public class CentralVersionesSucDto
    {
    }
}
