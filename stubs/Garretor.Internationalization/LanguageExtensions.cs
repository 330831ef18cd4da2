// Stand-in for the maker's internationalization library: culture names and re-applying a control's text resources.
using System;
using System.ComponentModel;
using System.Globalization;
using System.Resources;
using System.Windows.Forms;

namespace Garretor.Internationalization
{
    public static class LanguageExtensions
    {
        public static string ToDesignedCultureInfoName(this string language)
        {
            if (string.IsNullOrWhiteSpace(language))
            {
                return "zh-CN";
            }
            string value = language.Trim();
            switch (value.ToLowerInvariant())
            {
                case "zh":
                case "zh-cn":
                case "zh-hans":
                case "cn":
                    return "zh-CN";
            }
            if (value.StartsWith("en", StringComparison.OrdinalIgnoreCase))
            {
                return "en-US";
            }
            return value;
        }

        public static void SetLanguage(this Control control, string language)
        {
            CultureInfo culture = new CultureInfo(language.ToDesignedCultureInfoName());
            ComponentResourceManager resources = new ComponentResourceManager(control.GetType());
            string text = GetText(resources, "$this.Text", culture);
            if (text != null)
            {
                control.Text = text;
            }
            ApplyChildren(control, resources, culture);
        }

        private static void ApplyChildren(Control parent, ComponentResourceManager resources, CultureInfo culture)
        {
            foreach (Control child in parent.Controls)
            {
                if (!string.IsNullOrEmpty(child.Name))
                {
                    string text = GetText(resources, child.Name + ".Text", culture);
                    if (text != null)
                    {
                        child.Text = text;
                    }
                }
                if (child is DataGridView grid)
                {
                    foreach (DataGridViewColumn column in grid.Columns)
                    {
                        string header = GetText(resources, column.Name + ".HeaderText", culture);
                        if (header != null)
                        {
                            column.HeaderText = header;
                        }
                    }
                }
                if (child is ToolStrip strip)
                {
                    ApplyItems(strip.Items, resources, culture);
                }
                // A nested user control applies its own resources when the language changes.
                if (!(child is UserControl))
                {
                    ApplyChildren(child, resources, culture);
                }
            }
        }

        private static void ApplyItems(ToolStripItemCollection items, ComponentResourceManager resources, CultureInfo culture)
        {
            foreach (ToolStripItem item in items)
            {
                string text = GetText(resources, item.Name + ".Text", culture);
                if (text != null)
                {
                    item.Text = text;
                }
                if (item is ToolStripDropDownItem dropDown)
                {
                    ApplyItems(dropDown.DropDownItems, resources, culture);
                }
            }
        }

        private static string GetText(ResourceManager resources, string name, CultureInfo culture)
        {
            try
            {
                return resources.GetObject(name, culture) as string;
            }
            catch (MissingManifestResourceException)
            {
                // The type has no resources of its own.
                return null;
            }
        }
    }
}
