// Test-only stand-in for System.Windows.Application of WPF's PresentationFramework, loaded under Mono:
// the running application and its Properties.
using System.Collections;

namespace System.Windows
{
    public class Application
    {
        public Application()
        {
            Current = this;
        }

        public static Application Current { get; private set; }

        public IDictionary Properties { get; } = Hashtable.Synchronized(new Hashtable());
    }
}
