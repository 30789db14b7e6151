/*
 * Gives every student in a Data container a login from the chosen ILoginAlgorithm and counts the
 * non-empty ones. LoginAlgorithm must be set before Generate is called. OptionalInstitutionAbbr is
 * the fallback school abbreviation.
 */
using RegistryImport.DataExport;
using RegistryImport.DataExport.Interfaces;
using RegistryImport.CommonLib;

namespace RegistryImport.DataImport.LoginAlgorithm
{
    public class StudentLoginCreator
    {
        private ILoginAlgorithm loginAlgorithm;
        private string optionalInstitutionAbbr;
        private Data dataContainer;

        public StudentLoginCreator(Data dataContainer)
        {
            this.dataContainer = dataContainer;
        }

        #region Define properties
        public ILoginAlgorithm LoginAlgorithm
        {
            get { return loginAlgorithm; }
            set { loginAlgorithm = value; }
        }

        public string OptionalInstitutionAbbr
        {
            get { return optionalInstitutionAbbr; }
            set { optionalInstitutionAbbr = value; }
        }

        #endregion Define properties

        public int Generate()
        {
            int createLoginCount = 0;
            // Student's login creation
            string generatedLogin;
            foreach (Student student in dataContainer.Students)
            {
                // Fills an empty abbreviation on the shared School object itself, so later
                // students of that school already see it.
                if (student.School != null)
                {
                    if (string.IsNullOrEmpty(student.School.Abbr))
                        student.School.Abbr = optionalInstitutionAbbr;
                }

                // Passes the whole list so the algorithm can avoid clashes; logins set earlier in
                // this loop count as used.
                generatedLogin = loginAlgorithm.Create(student, student.School, dataContainer.Students);
                student.Login = generatedLogin;

                // An empty login means data was missing. It still replaces the student's earlier
                // login but is not counted.
                if (generatedLogin != string.Empty)
                    createLoginCount++;
            }
            return createLoginCount;
        }
    }
}
