// Stand-in for iTextSharp.text.pdf.security.CertificateInfo: the fields of a certificate's subject.
using System.Collections;
using System.Collections.Generic;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.X509;

namespace iTextSharp.text.pdf.security
{
    public static class CertificateInfo
    {
        /// <summary>The subject of the certificate as named fields.</summary>
        public static X509Name GetSubjectFields(X509Certificate cert) => cert == null ? null : new X509Name(cert.SubjectDN);

        /// <summary>The issuer of the certificate as named fields.</summary>
        public static X509Name GetIssuerFields(X509Certificate cert) => cert == null ? null : new X509Name(cert.IssuerDN);

        /// <summary>A distinguished name read as fields, keyed by their short names (CN, E, O, OU, C ...).</summary>
        public class X509Name
        {
            private readonly Dictionary<string, List<string>> values = new Dictionary<string, List<string>>();

            internal X509Name(Org.BouncyCastle.Asn1.X509.X509Name name)
            {
                IList oids = name.GetOidList();
                IList texts = name.GetValueList();
                for (int i = 0; i < oids.Count; i++)
                {
                    DerObjectIdentifier oid = (DerObjectIdentifier)oids[i];
                    string key = ShortName(oid);
                    if (!values.TryGetValue(key, out List<string> list))
                    {
                        values[key] = list = new List<string>();
                    }
                    list.Add((string)texts[i]);
                }
            }

            /// <summary>The first value of the field, or null when the name has none.</summary>
            public virtual string GetField(string name) =>
                values.TryGetValue(name.ToUpperInvariant(), out List<string> list) && list.Count > 0 ? list[0] : null;

            public virtual List<string> GetFieldArray(string name) =>
                values.TryGetValue(name.ToUpperInvariant(), out List<string> list) ? list : null;

            private static string ShortName(DerObjectIdentifier oid)
            {
                if (oid.Equals(Org.BouncyCastle.Asn1.X509.X509Name.EmailAddress))
                {
                    return "E";
                }
                object symbol = Org.BouncyCastle.Asn1.X509.X509Name.DefaultSymbols[oid];
                return symbol != null ? ((string)symbol).ToUpperInvariant() : oid.Id;
            }

            public override string ToString()
            {
                List<string> parts = new List<string>();
                foreach (KeyValuePair<string, List<string>> pair in values)
                {
                    foreach (string value in pair.Value)
                    {
                        parts.Add(pair.Key + "=" + value);
                    }
                }
                return string.Join(", ", parts);
            }
        }
    }
}
