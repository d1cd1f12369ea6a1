/*
 * Institutional employee lookup by option and search text.
 */
using System;
using System.Collections.Generic;
using DataAccessLayer.Pocos;

namespace Repository.Interfaces
{
    public interface IEmpleadosInstitucionalesRepository
    {
        ResultadoDto Consultas(int pOpciones, string pBusqueda);
    }
}
