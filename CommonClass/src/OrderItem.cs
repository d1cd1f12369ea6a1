/*
 * Encodes a receipt line item as one string with its fields joined by a single delimiter
 * character, and reads a field back by splitting on that character and taking a fixed index. There
 * are two layouts: four fields (quantity, name, unit, price) and eight fields for the electronic
 * invoice. The getters read the eight-field positions, so the item must come from the matching
 * generator. No field may contain the delimiter, or every later index shifts.
 */
using System;
using System.Text;

namespace CommonClass
{
    public class OrderItem
    {
        /// <summary>
        /// The constructor replaces the initial '?', so every split and join uses the caller's
        /// character.
        /// </summary>
        char[] delimitador = { '?' };

        public OrderItem(char delimit)
        {
            delimitador[0] = delimit;
        }

        public string GetItemCantidad(string orderItem)
        {
            string[] Item = orderItem.Split(delimitador);
            return Item[0];
        }

        public string GetItemName(string orderItem)
        {
            string[] Item = orderItem.Split(delimitador);
            return Item[1];
        }

        public string GetItemPriceUnit(string orderItem)
        {
            string[] Item = orderItem.Split(delimitador);
            return Item[2];
        }

        public string GetItemPrice(string orderItem)
        {
            string[] Item = orderItem.Split(delimitador);
            return Item[3];
        }
        /// <summary>
        /// Indexes 4 to 7 exist only in items built by GenerateItemSfe. On a four-field item, Split
        /// returns four elements and these getters throw IndexOutOfRangeException.
        /// </summary>
        public string GetItemDescuento(string orderItem)
        {
            string[] Item = orderItem.Split(delimitador);
            return Item[4];
        }
        public string GetItemCodigo(string orderItem)
        {
            string[] Item = orderItem.Split(delimitador);
            return Item[5];
        }
        public string GetItemIce(string orderItem)
        {
            string[] Item = orderItem.Split(delimitador);
            return Item[6];
        }
        public string GetItemUnidad(string orderItem)
        {
            string[] Item = orderItem.Split(delimitador);
            return Item[7];
        }

        public string GenerateItem(string cantidad, string itemName, string price, string unit)
        {
            // Fields are in the order quantity, name, unit, price. As a result GetItemPriceUnit
            // returns the unit argument and GetItemPrice returns the price.
            string item = cantidad + delimitador[0] + itemName + delimitador[0] + unit + delimitador[0] + price;
            return item;
        }
        /// <summary>
        /// Genera Items con cabeceras para el CFE
        /// </summary>
        public string GenerateItemSfe(string pCantidad, string pCodigo, string pDetalle, string pPrecioUnitario, string pDescuento, string pIce, string pSubTotal, string pUnidad, bool pGlozaMultiple)
        {
            // Both branches build the same eight-field layout. The flag only decides whether the
            // detail is first reflowed into fixed-width lines.
            if (pGlozaMultiple)
            {
                pDetalle = this.FormatearDetalle(pDetalle);
                string item = pCantidad + delimitador[0] + pDetalle + delimitador[0] + pPrecioUnitario + delimitador[0] + pSubTotal + delimitador[0] + pDescuento + delimitador[0] + pCodigo + delimitador[0] + pIce + delimitador[0] + pUnidad;
                return item;
            }
            else
            {
                string item = pCantidad + delimitador[0] + pDetalle + delimitador[0] + pPrecioUnitario + delimitador[0] + pSubTotal + delimitador[0] + pDescuento + delimitador[0] + pCodigo + delimitador[0] + pIce + delimitador[0] + pUnidad;
                return item;
            }

        }
        /// <summary>
        /// Reflows the detail into a first line of 23 characters, then lines of 38, joined with
        /// line breaks. For example, a 70-character text becomes lines of 23, 38 and 9 characters.
        /// A text of 23 characters or fewer is instead padded with spaces to 23 and stays on one
        /// line.
        /// </summary>
        private string FormatearDetalle(string pDetalle)
        {
            int maxCaracteresInicial = 23;
            int maxCaracteres = 38;
            System.Text.StringBuilder result = new System.Text.StringBuilder();

            if (pDetalle.Length > maxCaracteresInicial)
            {
                result.AppendLine(pDetalle.Substring(0, maxCaracteresInicial)); // Primera parte con 23 caracteres
                pDetalle = pDetalle.Substring(maxCaracteresInicial); // Resto de los caracteres para la siguiente parte
            }
            else
            {
                return pDetalle.PadRight(maxCaracteresInicial);
            }

            // Recorremos el resto del texto en bloques de 38 caracteres 
            for (int i = 0; i < pDetalle.Length; i += maxCaracteres)
            {
                // The last chunk can be shorter than 38. The final TrimEnd removes the last line
                // break and also any trailing spaces in that chunk.
                if (i + maxCaracteres > pDetalle.Length)
                    result.AppendLine(pDetalle.Substring(i)); // Última parte del texto
                else
                    result.AppendLine(pDetalle.Substring(i, maxCaracteres));
            }

            // Unimos todo en un solo string
            return result.ToString().TrimEnd(); // Eliminamos el último salto de línea
        }
    }
}
