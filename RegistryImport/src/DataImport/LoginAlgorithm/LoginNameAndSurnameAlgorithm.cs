using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using RegistryImport.DataExport;
using RegistryImport.DataExport.Interfaces;

namespace RegistryImport.DataImport.LoginAlgorithm
{
    public class LoginNameAndSurnameAlgorithm : ILoginAlgorithm
    {
        #region ILoginAlgorithm Members

        /// <summary>
        /// Tworzy login dla wskazanej osoby.
        /// </summary>
        /// <param name="personData">Dane osoby</param>
        /// <param name="persons">Lista osób do wykorzystania do wygenerowania loginu dopasowanego do reszty</param>
        /// <returns>Wygenerowany login dla osoby. Pusty łańcuch znaków wskazuje na niemożliwość utowrzenia loginu - braki w danych.</returns>
        public string Create(Student personData, IInstitution personInstitution, List<Student> persons)
        {
            string login = String.Empty;
            // Do tworzenia loginu potrzebne istotnie występujące w danych elementy
            if (!String.IsNullOrEmpty(personData.Name) && !String.IsNullOrEmpty(personData.Surname))
            {
                login = personData.Name.ToLower() + personData.Surname.ToLower();

                Regex pattern = new Regex("^" + login + "[0-9]*$");
                ArrayList loginUsedList = new ArrayList();
                // Znalezienie loginów o powtarzającej się bazie, które są użyte w liście studentów
                foreach(IPerson p in persons ?? new List<Student>())
                {
                    if (p.Login != null)
                    {
                        Match match = pattern.Match(p.Login);
                        if (match.Length > 0)
                        {
                            loginUsedList.Add(p.Login);
                        }
                    }
                }
                // brak możliwości wygenerowania loginu z wykorzystaniem imienia i nazwiska - konieczna modyfikacja
                if (loginUsedList.Count > 0)
                {
                    string baseLogin = login;
                    int iter = 0;
                    do
                    {
                        iter++;
                        login = baseLogin + iter.ToString();
                    } while (loginUsedList.IndexOf(login) > -1);
                }
            }
            return login;
        }

        #endregion
    }
}
