// Stand-in for iTextSharp.text.pdf.PdfArray: a PDF array, backed by a PDFsharp array.
using System.Collections.Generic;
using PdfSharp.Pdf;

namespace iTextSharp.text.pdf
{
    public class PdfArray : PdfObject
    {
        public PdfArray()
            : this(new PdfSharp.Pdf.PdfArray())
        {
        }

        internal PdfArray(PdfSharp.Pdf.PdfArray array)
        {
            Array = array;
        }

        internal PdfSharp.Pdf.PdfArray Array { get; }

        internal override PdfItem Item => Array;

        public override bool IsArray() => true;

        public virtual int Size => Array.Elements.Count;

        public virtual int Length => Array.Elements.Count;

        /// <summary>The elements as stored: indirect objects come as PdfIndirectReference (see PdfReader.GetPdfObject).</summary>
        public virtual List<PdfObject> ArrayList
        {
            get
            {
                // The list is built anew on each call, so adding to or removing from it leaves the
                // array unchanged, unlike iText, whose ArrayList is the array's own backing list.
                List<PdfObject> list = new List<PdfObject>();
                for (int i = 0; i < Array.Elements.Count; i++)
                {
                    list.Add(Wrap(Array.Elements[i]));
                }
                return list;
            }
        }

        /// <summary>The element at the index, indirect references resolved.</summary>
        public virtual PdfObject GetDirectObject(int index) => Wrap(Resolve(Array.Elements[index]));

        public virtual PdfNumber GetAsNumber(int index) => GetDirectObject(index) as PdfNumber;

        public virtual PdfString GetAsString(int index) => GetDirectObject(index) as PdfString;

        public virtual PdfName GetAsName(int index) => GetDirectObject(index) as PdfName;

        public virtual PdfDictionary GetAsDict(int index) => GetDirectObject(index) as PdfDictionary;

        public virtual PdfArray GetAsArray(int index) => GetDirectObject(index) as PdfArray;

        public virtual bool Add(PdfObject value)
        {
            Array.Elements.Add(ItemForStorage(value));
            return true;
        }

        public virtual void AddFirst(PdfObject value) => Array.Elements.Insert(0, ItemForStorage(value));
    }
}
