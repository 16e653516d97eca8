// Stand-in for iTextSharp.text.pdf.PdfSignatureAppearance: what a signature made through
// PdfStamper.CreateSignature records (reason, contact, location, date) and where it shows.
using System;
using System.Text;
using iTextSharp.text.pdf.security;
using Org.BouncyCastle.X509;

namespace iTextSharp.text.pdf
{
    public class PdfSignatureAppearance
    {
        internal PdfSignatureAppearance(PdfStamper stamper)
        {
            Stamper = stamper;
        }

        internal PdfStamper Stamper { get; }

        public virtual string Reason { get; set; }

        public virtual string ReasonCaption { get; set; } = "Reason: ";

        public virtual string Location { get; set; }

        public virtual string LocationCaption { get; set; } = "Location: ";

        public virtual string Contact { get; set; }

        /// <summary>The signing time written to /M and to the signature's signing-time attribute; now by default.</summary>
        public virtual DateTime SignDate { get; set; } = DateTime.Now;

        /// <summary>The text shown in the visible signature; null shows iText's default text.</summary>
        public virtual string Layer2Text { get; set; }

        /// <summary>The page (1-based) of the visible signature; 0 while the signature is invisible.</summary>
        public virtual int Page { get; private set; }

        /// <summary>The box of the visible signature; null while the signature is invisible.</summary>
        public virtual Rectangle Rect { get; private set; }

        public virtual string FieldName { get; private set; }

        public virtual bool IsInvisible() => Rect == null || Rect.Width == 0 || Rect.Height == 0;

        /// <summary>Shows the signature in the box on the page (1-based); the field name is chosen by PDFsharp.</summary>
        public virtual void SetVisibleSignature(Rectangle pageRect, int page, string fieldName)
        {
            if (pageRect == null)
            {
                throw new ArgumentNullException(nameof(pageRect));
            }
            if (page < 1 || page > Stamper.Reader.NumberOfPages)
            {
                throw new ArgumentOutOfRangeException(nameof(page), page, "No such page.");
            }
            Rect = pageRect.Normalized();
            Page = page;
            FieldName = fieldName;
        }

        /// <summary>Layer2Text, or iText's default text: the signer, the date, the reason and the location.</summary>
        internal string GetLayer2Text(X509Certificate signer)
        {
            if (Layer2Text != null)
            {
                return Layer2Text;
            }
            StringBuilder text = new StringBuilder();
            CertificateInfo.X509Name subject = CertificateInfo.GetSubjectFields(signer);
            text.Append("Digitally signed by ").Append(subject?.GetField("CN") ?? subject?.GetField("E")).Append('\n');
            text.Append("Date: ").Append(SignDate.ToString("yyyy.MM.dd HH:mm:ss zzz")).Append('\n');
            if (Reason != null)
            {
                text.Append(ReasonCaption).Append(Reason).Append('\n');
            }
            if (Location != null)
            {
                text.Append(LocationCaption).Append(Location);
            }
            return text.ToString().TrimEnd('\n');
        }
    }
}
