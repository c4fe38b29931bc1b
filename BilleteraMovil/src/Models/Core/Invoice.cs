/*
 * Accumulates one public-service bill payment: the chosen product, account, service and provider,
 * the reference and amount, the notification destiny and OTP token, and the receipt, sequence and
 * transaction identifiers with a TicketModel for the receipt.
 */
using BilleteraMovil.Models.BindingObject;

namespace BilleteraMovil.Models.Core
{
    /// <summary>
    /// Factura de servicio público: datos de la consulta, del pago y de su comprobante.
    /// </summary>
    public class Invoice
    {
        /// <summary>
        /// Kept as text, unlike the decimal amounts of transfers and recharges.
        /// </summary>
        public string AmountPayable { get; set; }
        public int IdSelectedAccount { get; set; }
        public int IdSelectedProduct { get; set; }
        public string IdSelectedServiceProvider { get; set; }
        public int IdService { get; set; }
        public string NameSelectedServiceProvider { get; set; }
        public string NameSelectedServices { get; set; }
        public string NameSelectedProduct { get; set; }
        public string NameSelectedAccount { get; set; }
        public string NotificationDestiny { get; set; }
        public string ReceiptNum { get; set; }
        public string ReferenceNumber { get; set; }
        public string SequenceNum { get; set; }
        public string ServiceProvider { get; set; }
        public TicketModel Ticket { get; set; }
        public string TokenOTP { get; set; }
        public string TransactionId { get; set; }
        public string TransmissionDateTime { get; set; }
    }
}
