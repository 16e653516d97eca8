/*
 * Data holder for one invoice line, keyed by a Guid and tied to its invoice through the integer
 * Invoice_ID that InvoiceModel also uses; it has no behavior.
 */
using System;

namespace EVVETIA.Objects.Models.Admin
{
    public class InvoiceItemModel
    {
        public Guid ID { get; set; }
        public int Invoice_ID { get; set; }
       
        public string Item_Description { get; set; }
        public int Item_Type { get; set; }

        public DateTime Next_Billing_Date { get; set; }
        public int Minutes { get; set; }
        public decimal Item_Amount { get; set; }

    }
}
