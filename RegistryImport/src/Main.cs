/*
 * Drives a window that collects a sheet file, one or more student files and a schedule file,
 * checks each one when it is picked, and exports their combined data to one XML file. Each input
 * has its own lazily built reader, and all readers fill the one shared Data instance. Reading any
 * reader property also makes that reader the current one, and GetLastFileReaderError reports its
 * last error. The select handlers keep one validity flag per input, and CheckCanExport turns on
 * export from those flags. ExportToXML clears the data, loads sheet, students and schedule in that
 * order, joins their error flags and writes the XML.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using RegistryImport.DataExport;
using System.Collections.Generic;
using RegistryImport.DataImport.FileReader;
using RegistryImport.DataImport.FileParser.StudentsFileParser;
using RegistryImport.DataImport.FileParser.ScheetFileParser;
using RegistryImport.DataImport.FileParser.ScheduleFileParser;
using RegistryImport.DataImport.LoginAlgorithm;
using RegistryImport.DataImport.FileReader.StudentsFileReader;
using RegistryImport.DataImport.FileReader.ScheduleFileReader;
using RegistryImport.DataImport.FileReader.SheetFileReader;
using System.Drawing;
using RegistryImport.CommonLib.DataSaver;
using RegistryImport.Properties;
using System.Collections;
using RegistryImport.Tools;
using RegistryImport.UI;
using Common.Tools;

namespace RegistryImport
{
  public partial class Main : Form
  {
    #region Constructor

    public Main()
    {
      // Controls must exist before anything else touches them, and xmlData must be created before
      // any reader property runs, because each reader is built around this one Data instance.
      InitializeComponent();
      xmlData = new Data();
      
      // Add log handlers.
      String applicationPath = Path.GetDirectoryName(Application.ExecutablePath);
      // The log file and the log4net configuration are both looked for next to the executable, not
      // in the current working directory.
      Logger.Config(Path.Combine(applicationPath, @"LogFile.log"), Path.Combine(applicationPath, @"log4net.config"));
      Main.log.Info("Application started.");
    }

    #endregion

    #region Getters/Setters

    /// <summary>
    /// Created on first access, so callers never get null. It holds only the student files whose
    /// Validate call passed, in the order the dialog returned them.
    /// </summary>
    public List<string> ValidStudentsFilePaths
    {
      get
      {
        if (validStudentsFilePaths == null)
        {
          validStudentsFilePaths = new List<string>();
        }
        return validStudentsFilePaths;
      }
    }

    private bool ValidSheetFile
    {
      get
      {
        return this.validSheetFile;
      }
      set
      {
        this.validSheetFile = value;
      }
    }

    private bool AnyValidStudentsFile
    {
      get
      {
        return this.anyValidStudentsFile;
      }
      set
      {
        this.anyValidStudentsFile = value;
      }
    }

    private bool ValidScheduleFile
    {
      get
      {
        return this.validScheduleFile;
      }
      set
      {
        this.validScheduleFile = value;
      }
    }

    private bool ValidOutputFile
    {
      get
      {
        return this.validOutputFile;
      }
      set
      {
        this.validOutputFile = value;
      }
    }

    /// <summary>
    /// Built once, with two parser types passed in this order. The getter also sets
    /// currentFileReader, so even reading FileExt or FileFilter through this property makes this
    /// reader the one whose error GetLastFileReaderError returns.
    /// </summary>
    private IFileReader StudentsFileReader
    {
      get
      {
        if (studentsFileReader == null)
        {
          List<Type> parsersTypes = new List<Type>();
          parsersTypes.Add(typeof(StudentsFileParserV1));
          parsersTypes.Add(typeof(StudentsFileParserV2));
          studentsFileReader = new StudentsFileReader(this.xmlData, parsersTypes);
        }
        currentFileReader = studentsFileReader;
        return studentsFileReader;
      }
    }

    /// <summary>
    /// Same pattern as StudentsFileReader: lazy, shares xmlData, takes a single parser type, and
    /// makes itself the current reader on every access.
    /// </summary>
    private IFileReader SheetFileReader
    {
      get
      {
        if (sheetFileReader == null)
        {
          List<Type> parsersTypes = new List<Type>();
          parsersTypes.Add(typeof(ScheetFileParserV1));
          sheetFileReader = new SheetFileReader(xmlData, parsersTypes);
        }
        currentFileReader = sheetFileReader;
        return sheetFileReader;
      }
    }

    /// <summary>
    /// Lazy like the other readers, with two parser types. Every access also makes it the current
    /// reader.
    /// </summary>
    private IFileReader ScheduleFileReader
    {
      get
      {
        if (scheduleFileReader == null)
        {
          List<Type> parsersTypes = new List<Type>();
          parsersTypes.Add(typeof(ScheduleFileParserV1));
          parsersTypes.Add(typeof(ScheduleFileParserV2));
          scheduleFileReader = new ScheduleFileReader(xmlData, parsersTypes);
        }
        currentFileReader = scheduleFileReader;
        return scheduleFileReader;
      }
    }

    private ToolTip ValidateStatusToolTip
    {
      get
      {
        if (validateStatusToolTip == null)
        {
          validateStatusToolTip = new ToolTip();
        }

        return validateStatusToolTip;
      }
    }

    /// <summary>
    /// Keys are error codes written as decimal strings, so a lookup needs int.ToString(). Only the
    /// single codes listed here have a description. A value that combines several flags, for
    /// example 1|4 = 5, finds no entry.
    /// </summary>
    private Dictionary<string, string> ErrorDescriptions
    {
      get
      {
        if (errorDescriptions == null)
        {
          errorDescriptions = new Dictionary<string, string>();
          errorDescriptions.Add("1", "Wskazany plik nie istnieje.");
          errorDescriptions.Add("2", "Ta wersja pliku nie jest obsługiwana.");
          errorDescriptions.Add("4", "Nieprawidłowy format pliku lub niekompletne dane.");
          errorDescriptions.Add("8", "Wystąpił błąd podczas analizy danych.");
          errorDescriptions.Add("16", "Nie można odczytać pliku.");
          errorDescriptions.Add("32", "Brak powiązań pomiędzy danymi.");
          errorDescriptions.Add("64", "Wystąpił błąd podczas eksportu danych.");
          errorDescriptions.Add("128", "Niektórych danych zawartych w pliku, nie można zidentyfikować.");
          errorDescriptions.Add("2048", "Brak wymaganego folderu w archiwum *.zip.");
          errorDescriptions.Add("4096", "Brak wymaganych plików w archiwum *.zip.");
        }

        return errorDescriptions;
      }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Export needs at least one accepted input and a chosen output. For example, a valid schedule
    /// with no output gives false, and a valid schedule with an output gives true.
    /// </summary>
    private void CheckCanExport()
    {
      exportToXML.Enabled = (ValidSheetFile || AnyValidStudentsFile || ValidScheduleFile) && ValidOutputFile;
    }

    /// <summary>
    /// Keeps the highest id seen, so the next reader continues after every id already handed out.
    /// With uniqueId 40 and a reader that reports 35, uniqueId stays 40.
    /// </summary>
    private void UpdateUniqueId(int newId)
    {
      if (newId > uniqueId)
      {
        uniqueId = newId;
      }
    }

    /// <summary>
    /// Parses the sheet file, if an accepted one is set, continuing the id sequence from uniqueId.
    /// It returns true when none is set, so a missing sheet does not stop the later stages.
    /// </summary>
    private bool LoadSheetFile()
    {
      bool fileValid = true;

      // ARKUSZ!!
      if (sheetFilePath.Text != string.Empty && this.ValidSheetFile)
      {
        // The reader starts from the current sequence, and its DataUniqueId is read back after
        // parsing so the next stage continues from there.
        SheetFileReader.DataUniqueId = this.uniqueId;
        fileValid = SheetFileReader.Parse(sheetFilePath.Text);
        UpdateUniqueId(SheetFileReader.DataUniqueId);
      }

      return fileValid;
    }

    private bool PrepareLoginsForStudents()
    {
      // The setting is stored as the enum member's name. Enum.Parse throws if it matches no
      // member. An enum value not handled below leaves creator.LoginAlgorithm unset.
      LoginCreationAlgorithm loginAlgorithm = (LoginCreationAlgorithm)Enum.Parse(
        typeof(LoginCreationAlgorithm), Settings.Default.LoginCreationAlgorithm);
      StudentLoginCreator creator = new StudentLoginCreator(this.xmlData);
      switch (loginAlgorithm)
      {
        case LoginCreationAlgorithm.Fronter:
          creator.LoginAlgorithm = new LoginFronterAlgorithm();
          // Only the Fronter algorithm receives the school abbreviation from the settings.
          creator.OptionalInstitutionAbbr = Settings.Default.SchoolAbbreviation;
          break;
        case LoginCreationAlgorithm.NameAndSurname:
          creator.LoginAlgorithm = new LoginNameAndSurnameAlgorithm();
          break;
      }
      int student_logins_count = creator.Generate();
      // Succeeds only when every student got a login. For example, 30 students with 28 generated
      // logins returns false.
      return student_logins_count == this.xmlData.Students.Count;
    }

    /// <summary>
    /// Parses every accepted student file in the order it was selected. The first file that fails
    /// stops the loop and its result is returned. Logins are generated once, after all files have
    /// been read.
    /// </summary>
    private bool LoadStudentsFile()
    {
      bool fileValid = true;
      // ULCZNIOWIE 
      if (studentsDirectoryPath.Text != string.Empty)
      {
        // The id is handed over once, before the loop. UpdateUniqueId after each file keeps
        // uniqueId in step with the reader as it moves through several files.
        StudentsFileReader.DataUniqueId = this.uniqueId;
        foreach (string studentsFilePath in ValidStudentsFilePaths)
        {
          fileValid = StudentsFileReader.Parse(studentsFilePath);
          UpdateUniqueId(StudentsFileReader.DataUniqueId);
          if (!fileValid)
          {
            break;
          }
        }

        // for generating logins for students
        if (!PrepareLoginsForStudents())
        {
          String message = "Ze względu na brak kompletnych danych\nnie wszystkim studentom zostały wygnerowane loginy.";
          MessageBox.Show(message, "Generowanie loginów", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
      }

      return fileValid;
    }

    private bool LoadScheduleFile()
    {
      bool fileValid = true;
      if (scheduleFilePath.Text != string.Empty && this.ValidScheduleFile)
      {
        ScheduleFileReader.DataUniqueId = this.uniqueId;
        fileValid = ScheduleFileReader.Parse(scheduleFilePath.Text);
        UpdateUniqueId(ScheduleFileReader.DataUniqueId);
      }

      return fileValid;
    }

    private void ExportToXML()
    {
      // Disables the pickers and export while the export runs. The finally block enables them
      // again even if an exception escapes.
      this.SetComponents(false);

      try
      {
        // Missing inputs do not stop the export. The user is told which kinds of data the output
        // will contain, built from the three validity flags.
        if (!validSheetFile || !anyValidStudentsFile || !validScheduleFile)
        {
          String message = "Nie wszystkie pliki zostały wskazane.\nW pliku wyjściowym znajdą się nastepujące dane:\n";
          if (validSheetFile)
          {
            message += "- z pliku arkusza: przedmioty, szkoły, nauczyciele, grupy (klasy)";
          }
          if (anyValidStudentsFile)
          {
            message += "\n- z pliku z uczniami: uczniowie, grupy (klasy), opiekunowie";
          }
          if (validScheduleFile)
          {
            message += "\n- z pliku z planami: plany zajęć, grupy (klasy), przedmioty, nauczyciele, sale wykładowe";
          }
          MessageBox.Show(message, "Zapis", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        // Each export starts from empty data and id 0, so pressing export twice does not duplicate
        // records.
        this.uniqueId = 0;
        this.xmlData.Clear();
        // Connections are checked only against a sheet, or pupils, that are still chosen.
        StudentsFileReader.CheckDataSourcesConnections &= this.ValidSheetFile;
        // These flags can only be turned off here and are turned on again only by the select
        // handlers. A connection check dropped because the sheet was cleared stays off until the
        // students or schedule are picked again.
        ScheduleFileReader.CheckDataSourcesConnections &= this.ValidSheetFile || this.AnyValidStudentsFile;
        // Only the readers used by this export report their errors.
        this.currentFileReader = null;
        // Flags are joined with bitwise OR. For example, a sheet that reports nothing and students
        // that report UNRECOGNIZED_DATA_IN_INPUT_FILE give just that flag.
        int error = 0;
        // The order is fixed: sheet, then students, then schedule. Each stage runs only if the
        // previous one returned true. The chain stops as soon as the accumulated flags contain
        // DATA_NO_CONNECTIONS.
        if (this.LoadSheetFile() == true)
        {
          // LoadSheetFile only touches SheetFileReader when a sheet is chosen. Otherwise
          // currentFileReader is still null and this yields 0.
          error = GetLastFileReaderError();
          if (this.LoadStudentsFile() == true)
          {
            error |= GetLastFileReaderError();
            // This masks out a single flag. Other flags, such as UNRECOGNIZED_DATA_IN_INPUT_FILE,
            // do not stop the next stage.
            if ((error & (int)FileReaderError.DATA_NO_CONNECTIONS) != (int)FileReaderError.DATA_NO_CONNECTIONS)
            {
              if (this.LoadScheduleFile() == true)
              {
                error |= GetLastFileReaderError();
                if ((error & (int)FileReaderError.DATA_NO_CONNECTIONS) != (int)FileReaderError.DATA_NO_CONNECTIONS)
                {
                  try
                  {
                    // Groups are sorted just before writing. Any exception from sorting or writing
                    // replaces all collected flags with UNKNOWN_ERROR alone.
                    new GroupComparer().Sort(xmlData.Groups);
                    xmlData.ExportToXML(outputFilePath.Text);
                  }
                  catch
                  {
                    // Replaces every flag collected so far, so the user sees only the generic
                    // export failure.
                    error = (int)FileReaderError.UNKNOWN_ERROR;
                  }
                }
                else
                {
                  // Brak lacznosci miedzy wszystkimi dostarczonymi wczesniej danymi.
                  error = (int)FileReaderError.DATA_NO_CONNECTIONS;
                }
              }
            }
            else
            {
              // Brak lacznosci miedzy wszystkimi dostarczonymi wczesniej danymi.
              error = (int)FileReaderError.DATA_NO_CONNECTIONS;
            }
          }
        }

        // Picks up the error of the last reader that was used. When a stage returned false, its
        // error enters the result here. Otherwise OR with a flag that is already set changes
        // nothing.
        error |= GetLastFileReaderError();
        this.ShowErrorMessage(error);
      }
      finally
      {
        this.SetComponents(true);
      }
    }

    private void ShowUnrecognizedLessons()
    {
      // Goes through the ScheduleFileReader property, so this call also makes the schedule reader
      // current.
      IList<Object> unrecognizedDataDictionaries = ScheduleFileReader.GetUnrecognizedData();

      // Keys are property names of the unrecognized lesson objects, and values are the column
      // captions shown. SaveUnrecognizedData writes the same six names as CSV columns, so both
      // lists must change together.
      IDictionary header = new Dictionary<String, string>();
      header.Add("Group", "Klasa");
      header.Add("Number", "Lekcja");
      header.Add("StartTimeAsString", "Godz. rozp.");
      header.Add("EndTimeAsString", "Godz. zakończ.");
      header.Add("DayAsString", "Dzień");
      header.Add("Description", "Nierozpoznane dane");

      RegistryImport.UI.TableMessageWindow messageWindow = new RegistryImport.UI.TableMessageWindow();
      // Saving from the table window is routed back to SaveUnrecognizedData on this form.
      messageWindow.OnSaveData += SaveUnrecognizedData;
      messageWindow.Show("Niektórych lekcji zawartych w pliku planów, nie udało się zidentyfikować.\nPoniżej znajduje się lista wszystkich niezidentyfikowanych lekcji:", "Zapis", header, unrecognizedDataDictionaries);
    }

    private void ShowErrorMessage(int error)
    {
      if (error == (int)FileReaderError.NO_ERROR)
      {
        MessageBox.Show("Dane zostały zapisane w pliku:\n" + outputFilePath.Text, "Zapis", MessageBoxButtons.OK);
      }
      else
      {
        // Each enum member whose bits are set in error is handled on its own. Several set flags
        // can therefore open several message boxes one after another, for example one error box
        // plus the unrecognized lessons table.
        foreach (FileReaderError value in Enum.GetValues(typeof(FileReaderError)))
        {
          switch (error & (int)value)
          {
            case (int)FileReaderError.DATA_NO_CONNECTIONS:
              MessageBox.Show("Wskazane pliki zawierają dane, które nie są ze sobą powiązane!\n\nDane nie zostały zapisane w pliku eksportowym." , "Zapis", MessageBoxButtons.OK, MessageBoxIcon.Error);
              break;
            case (int)FileReaderError.UNRECOGNIZED_DATA_IN_INPUT_FILE:
              this.ShowUnrecognizedLessons();
              break;
            case (int)FileReaderError.UNKNOWN_ERROR:
            case (int)FileReaderError.PARSE_ERROR:
            case (int)FileReaderError.FILE_DOESNT_EXISTS:
            case (int)FileReaderError.FILE_VERSION_UNSUPPORTED:
            case (int)FileReaderError.INCORRECT_INPUT_FILE:
            case (int)FileReaderError.FILE_CANNOT_READ:
              MessageBox.Show("Wystąpił błąd podczas próby eksportu danych.\n\nDane nie zostały zapisane w pliku eksportowym.", "Zapis", MessageBoxButtons.OK, MessageBoxIcon.Error);
              break;
          }
        }
      }
    }

    /// <summary>
    /// The clear buttons are not part of this set and keep their state during an export.
    /// </summary>
    private void SetComponents(bool enabled)
    {
      selectSheetFile.Enabled = enabled;
      selectStudentsFile.Enabled = enabled;
      selectScheduleFile.Enabled = enabled;
      selectOutputFile.Enabled = enabled;
      exportToXML.Enabled = enabled;
    }

    #endregion

    #region Event handlers

    private void ExportToXML_Click(object sender, EventArgs e)
    {
      this.ExportToXML();
    }

    private void SheetFileDialogWindow_Click(object sender, EventArgs e)
    {
      // Set open dialog properties
      openFileDialog.InitialDirectory = this.sheetFilePath.Text;
      // Reading FileExt through the property makes the sheet reader current.
      // GetLastFileReaderError below then returns the sheet Validate error.
      openFileDialog.DefaultExt = SheetFileReader.FileExt;
      openFileDialog.Filter = SheetFileReader.FileFilter;

      // Open dialog
      DialogResult result = this.openFileDialog.ShowDialog();
      if (result == DialogResult.OK)
      {
        // Copy folder path
        sheetFilePath.Text = this.openFileDialog.FileName;

        // The path is kept even when validation fails, so the user can see which file was
        // rejected.
        if (SheetFileReader.Validate(sheetFilePath.Text) == true)
        {
          sheetFileValidateStatus.Visible = false;
          sheetFileValidateStatus.Text = string.Empty;
          this.ValidSheetFile = true;
          this.clearSheetFilePath.Enabled = true;
        }
        else
        {
          sheetFileValidateStatus.Visible = true;
          sheetFileValidateStatus.Text = "!";

          string errorMessage = string.Empty;
          // TryGetValue leaves errorMessage null when the code has no entry in ErrorDescriptions.
          ErrorDescriptions.TryGetValue(GetLastFileReaderError().ToString(), out errorMessage);
          ValidateStatusToolTip.SetToolTip(sheetFileValidateStatus, errorMessage);

          sheetFileValidateStatus.ForeColor = Color.Red;
          this.ValidSheetFile = false;
        }
        // Set in both branches, so a rejected file can also be cleared.
        clearSheetFilePath.Enabled = true;

        this.CheckCanExport();
      }
    }

    private void SelectStudentsFile_Click(object sender, EventArgs e)
    {
      // Set open dialog properties
      openFileDialog.InitialDirectory = studentsDirectoryPath.Text;
      openFileDialog.DefaultExt = StudentsFileReader.FileExt;
      openFileDialog.Filter = StudentsFileReader.FileFilter;
      // Several student files can be picked at once, and all of them must come from one directory.
      openFileDialog.Multiselect = true;

      // Open dialog
      DialogResult result = openFileDialog.ShowDialog();
      if (result == DialogResult.OK)
      {
        // A new selection replaces the previous one completely: both the displayed names and the
        // accepted paths are reset.
        this.studentsFilesPaths.Items.Clear();
        ValidStudentsFilePaths.Clear();
        var validationInfo = new Dictionary<string, int>();

        // Copy folder path
        studentsDirectoryPath.Text = System.IO.Directory.GetParent(this.openFileDialog.FileNames[0]).FullName;

        // Validate studens files
        foreach (string studentsFile in this.openFileDialog.FileNames)
        {
          // Every chosen name is listed, accepted or not. Only accepted full paths go into
          // ValidStudentsFilePaths.
          studentsFilesPaths.Items.Add(System.IO.Path.GetFileName(studentsFile));
          if (!StudentsFileReader.Validate(studentsFile))
          {
            // The error is read right after Validate on the same reader, so each failed file gets
            // its own code.
            validationInfo.Add(System.IO.Path.GetFileName(studentsFile), GetLastFileReaderError());
          }
          else
          {
            ValidStudentsFilePaths.Add(studentsFile);
          }
        }

        if (validationInfo.Count() > 0)
        {
          // Display errors
          string errorMessage = "Błędy w plikach: ";
          string errorDescription = string.Empty;

          studentFileValidateStatus.Visible = true;
          studentFileValidateStatus.Text = "!";

          // Red when every file failed and yellow when only some did. For example, 3 files with 1
          // failure give yellow, anyValidStudentsFile true and 2 paths to parse.
          if (validationInfo.Count() == this.openFileDialog.FileNames.Count())
          {
            studentFileValidateStatus.ForeColor = Color.Red;
            anyValidStudentsFile = false;
          }
          else
          {
            studentFileValidateStatus.ForeColor = Color.Yellow;
            anyValidStudentsFile = true;
          }
          
          foreach (KeyValuePair<string, int> info in validationInfo)
          {
            ErrorDescriptions.TryGetValue(info.Value.ToString(), out errorDescription);
            errorMessage += string.Format("\n{0} - {1}", info.Key, errorDescription);
          }

          ValidateStatusToolTip.SetToolTip(studentFileValidateStatus, errorMessage);
        }
        else
        {
          studentFileValidateStatus.Visible = false;
          studentFileValidateStatus.Text = string.Empty;
          anyValidStudentsFile = true;
        }

        // Check if can check sources connections
        if (this.anyValidStudentsFile && this.ValidSheetFile)
        {
          // The students-to-sheet check is turned on only when the sheet was already accepted at
          // the moment the students are picked.
          StudentsFileReader.CheckDataSourcesConnections = true;
        }

        clearStudentsFilePath.Enabled = true;

        this.CheckCanExport();
      }
    }

    private void SelectScheduleFolder_Click(object sender, EventArgs e)
    {
      // Set open dialog properties
      openFileDialog.InitialDirectory = scheduleFilePath.Text;
      openFileDialog.DefaultExt = ScheduleFileReader.FileExt;
      openFileDialog.Filter = ScheduleFileReader.FileFilter;

      // Open dialog
      DialogResult result = openFileDialog.ShowDialog();
      if (result == DialogResult.OK)
      {
        // Copy folder path
        this.scheduleFilePath.Text = this.openFileDialog.FileName;

        // Validate schedule file
        if (ScheduleFileReader.Validate(openFileDialog.FileName))
        {
          scheduleFileValidateStatus.Visible = false;
          scheduleFileValidateStatus.Text = string.Empty;
          this.validScheduleFile = true;

          // Check if can check sources connections
          if (this.anyValidStudentsFile || this.validSheetFile)
          {
            ScheduleFileReader.CheckDataSourcesConnections = true;
          }
        }
        else
        {
          scheduleFileValidateStatus.Visible = true;
          scheduleFileValidateStatus.Text = "!";

          string errorMessage = string.Empty;
          ErrorDescriptions.TryGetValue(GetLastFileReaderError().ToString(), out errorMessage);
          ValidateStatusToolTip.SetToolTip(scheduleFileValidateStatus, errorMessage);
          scheduleFileValidateStatus.ForeColor = Color.Red;
          this.ValidScheduleFile = false;
        }
        clearScheduleFilePath.Enabled = true;

        this.CheckCanExport();
      }
    }

    private void SelectOutputFile_Click(object sender, EventArgs e)
    {
      // Set save dialog properties
      saveFileDialog.InitialDirectory = this.outputFilePath.Text;
      // The default name, extension and filter are set on every open. The same dialog is also set
      // up for CSV by SaveUnrecognizedData.
      saveFileDialog.FileName = "eksport_danych";
      saveFileDialog.DefaultExt = "xml";
      saveFileDialog.Filter = "Pliki xml (*.xml)|*.xml";

      // Open dialog
      DialogResult result = this.saveFileDialog.ShowDialog();
      if (result == DialogResult.OK)
      {
        // Copy folder path
        outputFilePath.Text = this.saveFileDialog.FileName;
        this.ValidOutputFile = true;
        clearOutputFilePath.Enabled = true;
      }
      else
      {
        // Cancelling marks the output as not chosen, so export stays disabled until a file is
        // picked again.
        this.ValidOutputFile = false;
      }

      this.CheckCanExport();
    }

    private void SaveUnrecognizedData( object sender, SaveDataEventArgs e )
    {
      // Set save dialog properties
      saveFileDialog.FileName = "nierozpoznane_dane";
      saveFileDialog.DefaultExt = "csv";
      saveFileDialog.Filter = "Pliki csv (*.csv)|*.csv";

      // Open dialog
      DialogResult result = this.saveFileDialog.ShowDialog();
      if ( result == DialogResult.OK ) {
        // Save data
        try
        {
          IDataSerializer csvSerializer = new CSVExcelFileSerializer();
          // e.data is the list the table window was shown with, and the serializer reads these six
          // property names from each item.
          csvSerializer.DataCollection = e.data;
          IList<String> headers = new List<String>();
          headers.Add( "Group" );
          headers.Add( "Number" );
          headers.Add( "StartTimeAsString" );
          headers.Add( "EndTimeAsString" );
          headers.Add( "DayAsString" );
          headers.Add( "Description" );
          csvSerializer.DataNames = headers;
          csvSerializer.Serialize( this.saveFileDialog.FileName );
          System.Windows.Forms.MessageBox.Show( "Dane zostały zapisane w pliku.", "Zapis", MessageBoxButtons.OK, MessageBoxIcon.Information );
        }
        catch
        {
          System.Windows.Forms.MessageBox.Show( "Zapis danych nie powiódł się.", "Zapis", MessageBoxButtons.OK, MessageBoxIcon.Error );
        }
      }
    }

    private void loginGenerationStripMenuItem_Click(object sender, EventArgs e)
    {
      LoginCreating loginDialog = new LoginCreating();
      loginDialog.Show();
    }

    private void closeAppStripMenuItem_Click(object sender, EventArgs e)
    {
      this.Close();
    }

    private void AboutStripMenuItem_Click(object sender, EventArgs e)
    {
      AboutWindow aboutWin = new AboutWindow();
      aboutWin.Show();
    }
    #endregion

    /// <summary>
    /// Returns 0 when no reader is current, for example right after ExportToXML resets
    /// currentFileReader and before any reader property is read again.
    /// </summary>
    private int GetLastFileReaderError()
    {
      int error = 0;
      if (currentFileReader != null)
      {
        error = currentFileReader.GetLastError();
      }
      return error;
    }

    private void clearStudentsFilePath_Click(object sender, EventArgs e)
    {
      this.studentsDirectoryPath.Clear();
      this.studentsFilesPaths.Items.Clear();
      // Resets the flag and the list, but not StudentsFileReader.CheckDataSourcesConnections.
      // ExportToXML drops that check when it no longer applies.
      this.ValidStudentsFilePaths.Clear();
      this.anyValidStudentsFile = false;
      this.studentFileValidateStatus.Text = string.Empty;
      this.studentFileValidateStatus.Visible = false;
      // Recalculates export availability after the flag change. The clicked button then disables
      // itself through sender.
      this.CheckCanExport();
      ( sender as Button ).Enabled = false;
    }

    private void clearSheetFilePath_Click(object sender, EventArgs e)
    {
      this.sheetFilePath.Clear();
      // Only the validity flag and the display are reset. Data from an earlier export stays in
      // xmlData until the next export clears it.
      this.validSheetFile = false;
      this.sheetFileValidateStatus.Text = string.Empty;
      this.sheetFileValidateStatus.Visible = false;
      this.CheckCanExport();
      ( sender as Button ).Enabled = false;
    }

    private void clearScheduleFilePath_Click(object sender, EventArgs e)
    {
      this.scheduleFilePath.Clear();
      this.validScheduleFile = false;
      this.scheduleFileValidateStatus.Text = string.Empty;
      this.scheduleFileValidateStatus.Visible = false;
      this.CheckCanExport();
      ( sender as Button ).Enabled = false;
    }

    private void clearOutputFilePath_Click(object sender, EventArgs e)
    {
      this.outputFilePath.Clear();
      // After this, export stays disabled until a new output file is chosen.
      this.validOutputFile = false;
      this.CheckCanExport();
      ( sender as Button ).Enabled = false;
    }
  }
}
