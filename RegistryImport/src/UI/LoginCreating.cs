/*
 * Shows a dialog for choosing between the name-and-surname and Fronter login algorithms, with a
 * fallback school abbreviation, kept in application settings. The constructor calls
 * UpdateComponent(true) to copy the saved settings into the controls. Ok_Click calls
 * UpdateComponent(false) to save them and then closes. Closing the window any other way leaves the
 * settings unchanged. The abbreviation box can be edited only while the Fronter option is checked,
 * through algorithmFronter_CheckedChanged.
 */
using System;
using System.Windows.Forms;

using RegistryImport.DataImport.LoginAlgorithm;

namespace RegistryImport.UI
{
    public class LoginCreating : Form
    {
        #region Superclass.

        // Inherited from Form

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tabControl = new System.Windows.Forms.TabControl();
            this.students = new System.Windows.Forms.TabPage();
            this.algorithmNameAndSurname = new System.Windows.Forms.RadioButton();
            this.algorithmFronter = new System.Windows.Forms.RadioButton();
            this.acceptButton = new System.Windows.Forms.Button();
            this.gbxSchoolAbbreviation = new System.Windows.Forms.GroupBox();
            this.schoolAbbreviation = new System.Windows.Forms.TextBox();
            this.tabControl.SuspendLayout();
            this.students.SuspendLayout();
            this.gbxSchoolAbbreviation.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.students);
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Top;
            this.tabControl.Location = new System.Drawing.Point(0, 0);
            this.tabControl.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(231, 133);
            this.tabControl.TabIndex = 0;
            // 
            // students
            // 
            this.students.Controls.Add(this.gbxSchoolAbbreviation);
            this.students.Controls.Add(this.algorithmNameAndSurname);
            this.students.Controls.Add(this.algorithmFronter);
            this.students.Location = new System.Drawing.Point(4, 22);
            this.students.Name = "students";
            this.students.Padding = new System.Windows.Forms.Padding(3);
            this.students.Size = new System.Drawing.Size(223, 107);
            this.students.TabIndex = 0;
            this.students.Text = "Uczniowie";
            this.students.UseVisualStyleBackColor = true;
            // 
            // algorithmNameAndSurname
            // 
            this.algorithmNameAndSurname.AutoSize = true;
            this.algorithmNameAndSurname.Checked = true;
            this.algorithmNameAndSurname.Location = new System.Drawing.Point(8, 6);
            this.algorithmNameAndSurname.Name = "algorithmNameAndSurname";
            this.algorithmNameAndSurname.Size = new System.Drawing.Size(138, 17);
            this.algorithmNameAndSurname.TabIndex = 2;
            this.algorithmNameAndSurname.TabStop = true;
            this.algorithmNameAndSurname.Text = "Algorytm imię i nazwisko";
            this.algorithmNameAndSurname.UseVisualStyleBackColor = true;
            // 
            // algorithmFronter
            // 
            this.algorithmFronter.AutoSize = true;
            this.algorithmFronter.Location = new System.Drawing.Point(8, 29);
            this.algorithmFronter.Name = "algorithmFronter";
            this.algorithmFronter.Size = new System.Drawing.Size(101, 17);
            this.algorithmFronter.TabIndex = 1;
            this.algorithmFronter.Text = "Algorytm Fronter";
            this.algorithmFronter.UseVisualStyleBackColor = true;
            this.algorithmFronter.CheckedChanged += new EventHandler(algorithmFronter_CheckedChanged);
            // 
            // acceptButton
            // 
            this.acceptButton.Location = new System.Drawing.Point(85, 135);
            this.acceptButton.Name = "acceptButton";
            this.acceptButton.Size = new System.Drawing.Size(65, 26);
            this.acceptButton.TabIndex = 1;
            this.acceptButton.Text = "Ok";
            this.acceptButton.UseVisualStyleBackColor = true;
            this.acceptButton.Click += new System.EventHandler(this.Ok_Click);
            // 
            // gbxSchoolAbbreviation
            // 
            this.gbxSchoolAbbreviation.Controls.Add(this.schoolAbbreviation);
            this.gbxSchoolAbbreviation.Enabled = false;
            this.gbxSchoolAbbreviation.Location = new System.Drawing.Point(8, 52);
            this.gbxSchoolAbbreviation.Name = "gbxSchoolAbbreviation";
            this.gbxSchoolAbbreviation.Size = new System.Drawing.Size(207, 45);
            this.gbxSchoolAbbreviation.TabIndex = 3;
            this.gbxSchoolAbbreviation.TabStop = false;
            this.gbxSchoolAbbreviation.Text = "Skrót szkoły";
            // 
            // schoolAbbreviation
            // 
            this.schoolAbbreviation.Enabled = false;
            this.schoolAbbreviation.Location = new System.Drawing.Point(6, 17);
            this.schoolAbbreviation.Name = "schoolAbbreviation";
            this.schoolAbbreviation.Size = new System.Drawing.Size(195, 20);
            this.schoolAbbreviation.TabIndex = 0;
            // 
            // LoginCreating
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(231, 164);
            this.Controls.Add(this.acceptButton);
            this.Controls.Add(this.tabControl);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LoginCreating";
            this.Text = "Tworzenie loginów";
            this.tabControl.ResumeLayout(false);
            this.students.ResumeLayout(false);
            this.students.PerformLayout();
            this.gbxSchoolAbbreviation.ResumeLayout(false);
            this.gbxSchoolAbbreviation.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        #endregion

        #region Cunstructor.
        /// <summary>
        /// Initialize a new instance of the <see cref="LoginCreating" /> class.
        /// </summary>
        public LoginCreating()
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();
            // Ustawienie kontrolek w stan wczytany.
            UpdateComponent(true);
        }
        #endregion

        #region TableLoader designer created code

        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage students;
        private System.Windows.Forms.Button acceptButton;
        private System.Windows.Forms.RadioButton algorithmNameAndSurname;
        private System.Windows.Forms.RadioButton algorithmFronter;
        private System.Windows.Forms.GroupBox gbxSchoolAbbreviation;
        private System.Windows.Forms.TextBox schoolAbbreviation;
        private System.Windows.Forms.ToolTip algorithmDescription;

        #endregion

        #region Supporting methods.

        /// <summary>
        /// Creates the tooltip on first access and then reuses it, so both SetToolTip calls share
        /// one ToolTip.
        /// </summary>
        private ToolTip AlgorithmDescription
        {
            get
            {
                if (algorithmDescription == null)
                {
                    algorithmDescription = new ToolTip();
                }
                return algorithmDescription;
            }
        }

        /// <summary>
        /// With load true, copies the settings into the controls. With load false, writes the
        /// control state to the settings and saves them.
        /// </summary>
        private void UpdateComponent(bool load)
        { 
            if(load)
            { // Wczytanie
                // Odczyt z ustawień programu
                string algName = Properties.Settings.Default.LoginCreationAlgorithm;
                // An empty setting, as on first run, falls back to NameAndSurname.
                LoginCreationAlgorithm loginAlgorithm = LoginCreationAlgorithm.NameAndSurname;
                if (algName != String.Empty)
                {
                    // Enum.Parse matches the stored name, for example "Fronter" gives
                    // LoginCreationAlgorithm.Fronter. A string that names no member throws
                    // ArgumentException.
                    loginAlgorithm = (LoginCreationAlgorithm)Enum.Parse(typeof(LoginCreationAlgorithm), algName);
                }
                
                // Checking one radio button unchecks the other because they share a parent.
                // Setting Fronter raises CheckedChanged, which enables the abbreviation box. Any
                // other value keeps the designer default of NameAndSurname.
                switch (loginAlgorithm)
                {
                    case LoginCreationAlgorithm.NameAndSurname: this.algorithmNameAndSurname.Checked = true; break;
                    case LoginCreationAlgorithm.Fronter: this.algorithmFronter.Checked = true; break;
                }

                // Ustawienie opisu w toolTipach
                this.AlgorithmDescription.SetToolTip(
                    this.algorithmNameAndSurname,
                    "Algorytm imię i nazwisko\n" +
                    "Loginy tworzone są w oparciu o imię i nazwisko ucznia.\n" +
                    "Jeżeli taka kombinacja powtórzy się to dodawana jest na końcu\n" +
                    "kolejna liczba porządkowa.");

                this.AlgorithmDescription.SetToolTip(
                    this.algorithmFronter,
                    "Algorytm Fronter\n" +
                    "Loginy tworzone są następująco:\n" +
                    "Znak 1: pierwsza litera imienia\n" +
                    "Znak 2: pierwsza litera nazwiska\n" +
                    "Znak 3-6: 4 cyfry peselu (miesiąc i dzień urodzenia)\n" +
                    "Znak 7-10: 4 znakowy skrót wygenerowany poprzez zapis pozostałej\n" +
                    "           części PESELu (znaki 1,2,7,8,9,10) w systemie\n" +
                    "           pozycyjnym o podstawie 36\n" +
                    "Znak 11: kropka lub inny separator\n" +
                    "Znak 12 i kolejne: skrót lub numer szkoły\n" +
                    "\n" +
                    "Skrót szkoły:\n" +
                    "Wprowadzony skrót szkoły posłuży do uzupełnienia wygenerowanego loginu\n" +
                    "w sytuacji, gdy w plikach źródłowych nie została odnaleziona szkoła,\n" +
                    "z którą uczeń powinien być powiązany.");

                // Skrót szkoły
                this.schoolAbbreviation.Text = Properties.Settings.Default.SchoolAbbreviation;
            }
            else
            { // Zapis
                // Stworzenie obiektu przechowującego dane przed zapisem.
                LoginCreationAlgorithm loginAlgorithm = LoginCreationAlgorithm.NameAndSurname;
                // Only a checked Fronter button is saved as Fronter; every other state is saved as
                // NameAndSurname.
                if (this.algorithmFronter.Checked) { loginAlgorithm = LoginCreationAlgorithm.Fronter; }
                // Saved as the enum name so that Enum.Parse can read it back on load.
                Properties.Settings.Default.LoginCreationAlgorithm = loginAlgorithm.ToString();
                // The text is saved even when its box is disabled, so the earlier abbreviation
                // survives a switch to NameAndSurname.
                Properties.Settings.Default.SchoolAbbreviation = this.schoolAbbreviation.Text;
                Properties.Settings.Default.Save();
            }
        }
        #endregion

        #region Event handlers.

        /// <summary>
        /// Saves before closing; the title-bar close button skips this handler and saves nothing.
        /// </summary>
        private void Ok_Click(object sender, EventArgs e)
        {
            UpdateComponent(false);
            Close();
        }

        #endregion

        /// <summary>
        /// Both controls are toggled because the designer disabled each of them separately. A child
        /// whose own Enabled is false stays disabled even when its parent group is enabled.
        /// </summary>
        private void algorithmFronter_CheckedChanged(object sender, EventArgs e)
        {
            if (this.algorithmFronter.Checked)
            {
                this.gbxSchoolAbbreviation.Enabled = true;
                this.schoolAbbreviation.Enabled = true;
            }
            else
            {
                this.gbxSchoolAbbreviation.Enabled = false;
                this.schoolAbbreviation.Enabled = false;
            }
        }
    }

}
