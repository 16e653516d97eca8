/*
 * Data holder for an invoice header keyed by an integer Invoice_ID, with the practice, number,
 * totals, tax and PayPal references. Payment_Date and Next_Billing_Date are non-nullable, so an
 * unpaid invoice still carries a date, which is DateTime.MinValue unless it is set.
 */
using System;

namespace EVVETIA.Objects.Models.Admin
{
    public class InvoiceModel
    {
        public int Invoice_ID { get; set; }
        public int Practice_ID { get; set; }
        public DateTime Invoice_DateTime { get; set; }
        public int Invoice_Number { get; set; }
        public String PayPal_lnvoice_ID { get; set; }
        public DateTime Next_Billing_Date { get; set; }
        public Boolean Is_Paid { get; set; } 
        public DateTime Payment_Date { get; set; }
        public String PayPal_Paid_Ref { get; set; }
        public decimal Invoice_Total { get; set; }
        public decimal Tax_Amount { get; set; }
    }
}
