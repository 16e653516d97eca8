using System;
using System.IO;
using EVVETIA.Objects.Helpers;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;
using PageOrientation = PdfSharp.PageOrientation;
using PdfSharp.Pdf;
using Xunit;

namespace EVVETIA.Tests.Objects
{
    /// <summary>
    /// SigningHelper on PDFs and a certificate that the test makes (App.config names both).
    /// </summary>
    public class SigningHelperTests
    {
        private static string MakePdf(PageOrientation orientation)
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".pdf");
            using (var document = new PdfDocument())
            {
                document.AddPage().Orientation = orientation;
                document.Save(path);
            }
            return path;
        }

        private static void MakeCertificate()
        {
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            var keys = new RsaKeyPairGenerator();
            keys.Init(new KeyGenerationParameters(new SecureRandom(), 2048));
            AsymmetricCipherKeyPair pair = keys.GenerateKeyPair();
            var name = new X509Name("CN=Test Practice");
            var generator = new X509V3CertificateGenerator();
            generator.SetSerialNumber(BigInteger.One);
            generator.SetIssuerDN(name);
            generator.SetSubjectDN(name);
            generator.SetNotBefore(DateTime.UtcNow.AddDays(-1));
            generator.SetNotAfter(DateTime.UtcNow.AddYears(1));
            generator.SetPublicKey(pair.Public);
            X509Certificate certificate = generator.Generate(new Asn1SignatureFactory("SHA256WithRSA", pair.Private));
            var store = new Pkcs12Store();
            store.SetKeyEntry("practice", new AsymmetricKeyEntry(pair.Private), new[] { new X509CertificateEntry(certificate) });
            using (var file = File.Create("signing-test.p12"))
            {
                store.Save(file, "test".ToCharArray(), new SecureRandom());
            }
        }

        [Fact]
        public void PdfIsSignedDetectedAndUnsignedAgain()
        {
            MakeCertificate();
            string pdf = MakePdf(PageOrientation.Portrait);
            Assert.False(SigningHelper.isDigitallySignedPdf(pdf));

            SigningHelper.AddDigtalSignature(pdf, "Created by Dr Vet");
            Assert.True(SigningHelper.isDigitallySignedPdf(pdf));

            // Under Mono the access-control copy after the swap fails, leaving the original beside
            // the new file under the temporary extension; on Windows it is removed.
            File.Delete(Path.ChangeExtension(pdf, "bak"));
            SigningHelper.UnsignPdfInplace(pdf);
            Assert.False(SigningHelper.isDigitallySignedPdf(pdf));
        }

        [Fact]
        public void LandscapeIsToldFromTheFirstPage()
        {
            Assert.True(SigningHelper.IsOrientationlandscape(MakePdf(PageOrientation.Landscape)));
            Assert.False(SigningHelper.IsOrientationlandscape(MakePdf(PageOrientation.Portrait)));
        }
    }
}
