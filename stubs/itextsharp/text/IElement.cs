// Stand-in for iTextSharp.text.IElement: something that can be added to a Document.
namespace iTextSharp.text
{
    public interface IElement
    {
    }
}
