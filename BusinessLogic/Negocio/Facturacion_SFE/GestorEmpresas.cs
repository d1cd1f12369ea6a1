using System.Collections.Generic;
using DataAccessLayer.Pocos;
using Repository.Interfaces;
using Repository.SqlServer;

namespace BusinessLogic.Negocio.Facturacion_SFE
{
    /// <summary>
    /// The company's data printed on the invoice, which Login loads into Principal.DatosEmpresaDto.
    /// </summary>
    public class GestorEmpresas
    {
        private readonly IEmpresasRepository _EmpresasRepository = new EmpresasRepository();

        public List<DatosEmpresaDto> ObtenerDatosEmpresa()
        {
            return _EmpresasRepository.DatosEmpresa();
        }
    }
}
