using System;
using System.Reflection;

namespace RegistryImport.DataExport.CommonClass
{
    public static class ExtensionMethods
    {
        /// <summary>
        /// Metoda ta odczytuje opis pola [attribute: Description] umieszczony 
        /// przed jakimś polem, bądź wartością w typie wyliczeniowym.
        /// </summary>
        /// <param name="en">Obiekt dla którego chcemy odczytać opis.</param>
        /// <returns>Ciąg znaków zawierających opis, bądź nazwę obiektu.</returns>
        public static String ToDescription(this Enum en)
        {
            Type type = en.GetType();
            // A flags combination or an undefined value has no single member name, so nothing is
            // found and the plain ToString text is returned.
            MemberInfo[] memInfo = type.GetMember(en.ToString());

            if (memInfo != null && memInfo.Length > 0)
            {
                object[] attrs = memInfo[0].GetCustomAttributes(typeof(Description), false);

                if (attrs != null && attrs.Length > 0)
                {
                    // Only the first matching attribute is used.
                    return ((Description)attrs[0]).Text;
                }
            }

            return en.ToString();
        }
    }
}
