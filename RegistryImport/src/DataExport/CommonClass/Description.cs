/*
 * An attribute class that keeps a single settable text string, supplied when the attribute is
 * constructed.
 */
using System;

namespace RegistryImport.DataExport.CommonClass
{
    public class Description : Attribute
    {
        private string text;

        public Description(string text)
        {
            this.text = text;
        }

        public string Text
        {
            get { return text; }
            set { text = value; }
        }

    }
}
