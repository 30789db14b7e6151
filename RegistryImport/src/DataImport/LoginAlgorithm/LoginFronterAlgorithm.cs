using System;
using System.Collections.Generic;
using RegistryImport.DataExport;
using RegistryImport.DataExport.Interfaces;

namespace RegistryImport.DataImport.LoginAlgorithm
{

    public class LoginFronterAlgorithm : ILoginAlgorithm
    {
        /// <summary>
        /// Tworzy login dla wskazanej osoby.
        /// </summary>
        /// <param name="personData">Dane osoby</param>
        /// <param name="persons">Lista osób do wykorzystania do wygenerowania loginu dopasowanego do reszty</param>
        /// <returns>Wygenerowany login dla osoby. Pusty łańcuch znaków wskazuje na niemożliwość utowrzenia loginu - braki w danych.</returns>
        public string Create(Student personData, IInstitution personInstitution, List<Student> persons)
        {
            //http://www.future.fronter.net/en-gb/releasenotes/change_logins.htm
            //Każdy login składa się z 12 znaków: 
            //Znak 1: pierwsza litera imienia
            //Znak 2: pierwsza litera nazwiska
            //Znak 3-6: 4 cyfry peselu (miesiąc i dzień urodzenia)
            //Znak 7-10: 4 znakowy skrót wygenerowany poprzez zapis pozostałej części PESELu (znaki 1,2,7,8,9,10) w systemie pozycyjnym o podstawie 36
            //Znak 11: kropka lub inny separator
            //Znak 12 i kolejne: skrót lub numer szkoły

            String generatedLogin = String.Empty;
            if (!String.IsNullOrEmpty(personData.Name) && !String.IsNullOrEmpty(personData.Surname))
            {
                if ((personData.Pesel != null) && (personData.Pesel > 0) && (personData.Pesel != null))
                {
                    if ((personData.Pesel.Value.ToString("D11").Length == 11) && (personInstitution != null) && !String.IsNullOrEmpty(personInstitution.Abbr)) // Pesel jest liczbą 11- znakową
                    {
                        // Baza konwersji - tablica znaków w systemie o podstawie 36
                        String conversion = "0123456789abcdefghijklmnopqrstuvwxyz";

                        // Tablice znaków, które należy konwertować oraz znaków do którch należy oddać prosty zapis
                        String czChars = "ĘÓĄŚŁŻŹĆŃęóąśłżźćń";
                        String spChars = "EOASLZZCNeoaslzzcn";

                        // Znaki po konwersji
                        String convPesel = String.Empty;

                        // Pełny login
                        int charIdx = czChars.IndexOf(personData.Name.Substring(0, 1));
                        if (charIdx > -1)
                        {
                            generatedLogin = spChars.Substring(charIdx, 1);
                        }
                        else
                        {
                            generatedLogin = personData.Name.Substring(0, 1);
                        }

                        charIdx = czChars.IndexOf(personData.Surname.Substring(0, 1));
                        if (charIdx > -1)
                        {
                            generatedLogin += spChars.Substring(charIdx, 1);
                        }
                        else
                        {
                            generatedLogin += personData.Surname.Substring(0, 1);
                        }

                        // Konwersja na małe znak, zgodnie z wymogami algorytmu
                        generatedLogin = generatedLogin.ToLower();
                        generatedLogin += personData.Pesel.Value.ToString("D11").Substring(2, 4);

                        int ppsPesel = int.Parse(personData.Pesel.Value.ToString("D11").Substring(0, 2) + personData.Pesel.Value.ToString("D11").Substring(6, 4));
                        int remTmp = 0;
                        do
                        {
                            remTmp = ppsPesel % 36;
                            ppsPesel = ppsPesel / 36;
                            convPesel = conversion.Substring(remTmp, 1) + convPesel;
                        } while (ppsPesel > 0);
                        generatedLogin += convPesel + '.' + personInstitution.Abbr;
                    }
                }
            }
            return generatedLogin;
        }
    }
}
