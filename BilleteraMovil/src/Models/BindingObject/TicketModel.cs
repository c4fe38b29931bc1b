/*
 * Carries the lines of a payment receipt as display strings; Invoice keeps one as its Ticket.
 */
namespace BilleteraMovil.Models.BindingObject
{
    /// <summary>
    /// Comprobante (tirilla) de un pago.
    /// </summary>
    public class TicketModel
    {
        public string Encabezado { get; set; }
        public string Titulo { get; set; }
        public string Fecha { get; set; }
        public string Hora { get; set; }
        /// <summary>
        /// Joins date and time with one space; a null part becomes empty, so both null gives a
        /// single space.
        /// </summary>
        public string FechaFull => Fecha + " " + Hora;
        public string Terminal { get; set; }
        public string Codigoconvenio { get; set; }
        public string Referencia1 { get; set; }
        public string Referencia2 { get; set; }
        public string Valor { get; set; }
        public string Transaccion { get; set; }
    }
}
