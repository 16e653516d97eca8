// Stand-in for iTextSharp.text.Phrase: a sequence of chunks shown on one line.
using System.Collections.Generic;

namespace iTextSharp.text
{
    public class Phrase : List<Chunk>, IElement
    {
        public Phrase()
        {
        }

        public Phrase(Chunk chunk)
        {
            Add(chunk);
        }

        public Phrase(string text)
        {
            Add(new Chunk(text));
        }
    }
}
