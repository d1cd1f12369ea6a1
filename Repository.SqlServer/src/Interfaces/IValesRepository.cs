/*
 * Vouchers: lookup by option and text, and marking one voucher redeemed by QR.
 */
using System;
using System.Collections.Generic;
using DataAccessLayer.Pocos;

namespace Repository.Interfaces
{
    public interface IValesRepository
    {
        ResultadoDto Consultas(int pOpciones, string pBusqueda);
        ResultadoDto UpdateValeCanjeadoQR(ValesLiberadosDto pEntidad);
    }
}
