/*
 * Reaches invoices under the Iugu/Invoices route. The two create calls post a command to the
 * BankSlip or CreditCard action and return the created invoice, and the lookup reads one invoice
 * scoped by data store.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace FenroRio.Services.ExternalDependence.Iugu
{
    using FenroRio.Core.Data.Commands.ExternalDependence.Iugu;
    using FenroRio.Core.Data.DataModels.External.Iugu;

    public class IuguInvoiceService : EntityService<IuguInvoice>
    {
        public IuguInvoiceService(FenroRioServiceClient client) : base(client, "Iugu/Invoices")
        {
        }

        public Task<IuguInvoice> CreateWithPaymentBankSlip(CreateWithBankSlipCommand cmd) => Invoke<IuguInvoice>(HttpMethod.Post, "BankSlip", cmd);

        public Task<IuguInvoice> CreateWithPaymentCreditCard(CreateWithCreditCardCommand cmd) => Invoke<IuguInvoice>(HttpMethod.Post, "CreditCard", cmd);

        /// <summary>
        /// The invoice id is escaped into the path, and a 404 yields null.
        /// </summary>
        public Task<IuguInvoice> GetInvoiceById(string dataStoreId, string invoiceId)
            => NullIfNotFound(Invoke<IuguInvoice>(HttpMethod.Get, Uri.EscapeDataString(invoiceId ?? ""), null, Param("dataStoreId", dataStoreId)));
    }
}
