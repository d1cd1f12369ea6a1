/*
 * Joins a total's label and amount into one string with a single delimiter character and splits it
 * back, with the label at index 0 and the amount at 1. A label containing the delimiter shifts the
 * amount.
 */
using System;

namespace CommonClass
{
    public class OrderTotal
    {
        char[] delimitador = { '?' };

        public OrderTotal(char delimit)
        {
            delimitador[0] = delimit;
        }

        public string GetTotalName(string totalItem)
        {
            string[] Item = totalItem.Split(delimitador);
            return Item[0];
        }

        public string GetTotalCantidad(string totalItem)
        {
            string[] Item = totalItem.Split(delimitador);
            return Item[1];
        }

        public string GenerateTotal(string totalName, string price)
        {
            string item = totalName + delimitador[0] + price;
            return item;
        }
    }
}
