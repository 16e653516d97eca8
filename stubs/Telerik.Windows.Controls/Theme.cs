// Stand-in for Telerik UI for WPF: Theme, the base of the named themes that StyleManager applies.

namespace Telerik.Windows.Controls
{
    public abstract class Theme
    {
        protected Theme(string name, string accent)
        {
            Name = name;
            Accent = accent;
        }

        /// <summary>The theme's display name.</summary>
        public string Name { get; }

        /// <summary>The accent colour (#RRGGBB) that StyleManager paints selections with.</summary>
        public string Accent { get; }

        public override string ToString() => Name;
    }
}
