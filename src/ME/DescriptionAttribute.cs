/*
 * Attribute that holds one text string, read back through its read-only text property.
 */
using System;


namespace ME
{
    public class DescriptionAttribute : Attribute
    {
        private string _text;
        public DescriptionAttribute(string text)
        {
            this._text = text;
        }

        public string text
        {
            get
            {
                return this._text;
            }
        }
    }

    
}
