using System.Collections.Generic;
using System.Windows.Forms;
using RegistryImport.DataExport;
using RegistryImport.DataImport.FileReader;

namespace RegistryImport
{
  partial class Main
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.exportToXML = new System.Windows.Forms.Button();
      this.sheetFilePath = new System.Windows.Forms.TextBox();
      this.sheetFileName = new System.Windows.Forms.Label();
      this.selectSheetFile = new System.Windows.Forms.Button();
      this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
      this.selectStudentsFile = new System.Windows.Forms.Button();
      this.studentsDirectoryPath = new System.Windows.Forms.TextBox();
      this.studentsFileName = new System.Windows.Forms.Label();
      this.scheduleFileName = new System.Windows.Forms.Label();
      this.selectScheduleFile = new System.Windows.Forms.Button();
      this.scheduleFolderBrowser = new System.Windows.Forms.FolderBrowserDialog();
      this.scheduleFilePath = new System.Windows.Forms.TextBox();
      this.studentFileValidateStatus = new System.Windows.Forms.Label();
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.studentsFilesPaths = new System.Windows.Forms.ListBox();
      this.sheetFileValidateStatus = new System.Windows.Forms.Label();
      this.scheduleFileValidateStatus = new System.Windows.Forms.Label();
      this.groupBox2 = new System.Windows.Forms.GroupBox();
      this.selectOutputFile = new System.Windows.Forms.Button();
      this.outputFileValidateStatus = new System.Windows.Forms.Label();
      this.outputFileName = new System.Windows.Forms.Label();
      this.outputFilePath = new System.Windows.Forms.TextBox();
      this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
      this.mainMenu = new System.Windows.Forms.MenuStrip();
      this.fileStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.closeAppStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.optionsStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.loginGenerationStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.helpStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.AboutStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.clearSheetFilePath = new System.Windows.Forms.Button();
      this.clearStudentsFilePath = new System.Windows.Forms.Button();
      this.clearScheduleFilePath = new System.Windows.Forms.Button();
      this.clearOutputFilePath = new System.Windows.Forms.Button();
      this.groupBox1.SuspendLayout();
      this.groupBox2.SuspendLayout();
      this.mainMenu.SuspendLayout();
      this.SuspendLayout();
      // 
      // exportToXML
      // 
      this.exportToXML.Enabled = false;
      this.exportToXML.Location = new System.Drawing.Point(154, 300);
      this.exportToXML.Name = "exportToXML";
      this.exportToXML.Size = new System.Drawing.Size(100, 29);
      this.exportToXML.TabIndex = 0;
      this.exportToXML.Text = "Eksportuj";
      this.exportToXML.UseVisualStyleBackColor = true;
      this.exportToXML.Click += new System.EventHandler(this.ExportToXML_Click);
      // 
      // sheetFilePath
      // 
      this.sheetFilePath.Location = new System.Drawing.Point(7, 35);
      this.sheetFilePath.Name = "sheetFilePath";
      this.sheetFilePath.ReadOnly = true;
      this.sheetFilePath.Size = new System.Drawing.Size(243, 20);
      this.sheetFilePath.TabIndex = 1;
      // 
      // sheetFileName
      // 
      this.sheetFileName.AutoSize = true;
      this.sheetFileName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
      this.sheetFileName.Location = new System.Drawing.Point(4, 19);
      this.sheetFileName.Name = "sheetFileName";
      this.sheetFileName.Size = new System.Drawing.Size(166, 13);
      this.sheetFileName.TabIndex = 2;
      this.sheetFileName.Text = "Plik z arkuszem (plik *.xml): ";
      this.sheetFileName.TextAlign = System.Drawing.ContentAlignment.TopRight;
      // 
      // selectSheetFile
      // 
      this.selectSheetFile.Location = new System.Drawing.Point(261, 33);
      this.selectSheetFile.Name = "selectSheetFile";
      this.selectSheetFile.Size = new System.Drawing.Size(48, 23);
      this.selectSheetFile.TabIndex = 3;
      this.selectSheetFile.Text = "Otwórz";
      this.selectSheetFile.UseVisualStyleBackColor = true;
      this.selectSheetFile.Click += new System.EventHandler(this.SheetFileDialogWindow_Click);
      // 
      // selectStudentsFile
      // 
      this.selectStudentsFile.Location = new System.Drawing.Point(261, 72);
      this.selectStudentsFile.Name = "selectStudentsFile";
      this.selectStudentsFile.Size = new System.Drawing.Size(48, 22);
      this.selectStudentsFile.TabIndex = 5;
      this.selectStudentsFile.Text = "Otwórz";
      this.selectStudentsFile.UseVisualStyleBackColor = true;
      this.selectStudentsFile.Click += new System.EventHandler(this.SelectStudentsFile_Click);
      // 
      // studentsDirectoryPath
      // 
      this.studentsDirectoryPath.BackColor = System.Drawing.SystemColors.Control;
      this.studentsDirectoryPath.Location = new System.Drawing.Point(7, 74);
      this.studentsDirectoryPath.Name = "studentsDirectoryPath";
      this.studentsDirectoryPath.ReadOnly = true;
      this.studentsDirectoryPath.Size = new System.Drawing.Size(243, 20);
      this.studentsDirectoryPath.TabIndex = 4;
      // 
      // studentsFileName
      // 
      this.studentsFileName.AutoSize = true;
      this.studentsFileName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
      this.studentsFileName.Location = new System.Drawing.Point(4, 58);
      this.studentsFileName.Name = "studentsFileName";
      this.studentsFileName.Size = new System.Drawing.Size(166, 13);
      this.studentsFileName.TabIndex = 6;
      this.studentsFileName.Text = "Pliki z uczniami (pliki *.sou):";
      this.studentsFileName.TextAlign = System.Drawing.ContentAlignment.TopRight;
      // 
      // scheduleFileName
      // 
      this.scheduleFileName.AutoSize = true;
      this.scheduleFileName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
      this.scheduleFileName.Location = new System.Drawing.Point(4, 146);
      this.scheduleFileName.Name = "scheduleFileName";
      this.scheduleFileName.Size = new System.Drawing.Size(150, 13);
      this.scheduleFileName.TabIndex = 9;
      this.scheduleFileName.Text = "Plik z planami (plik *.zip):";
      this.scheduleFileName.TextAlign = System.Drawing.ContentAlignment.TopRight;
      // 
      // selectScheduleFile
      // 
      this.selectScheduleFile.Location = new System.Drawing.Point(261, 160);
      this.selectScheduleFile.Name = "selectScheduleFile";
      this.selectScheduleFile.Size = new System.Drawing.Size(48, 22);
      this.selectScheduleFile.TabIndex = 8;
      this.selectScheduleFile.Text = "Otwórz";
      this.selectScheduleFile.UseVisualStyleBackColor = true;
      this.selectScheduleFile.Click += new System.EventHandler(this.SelectScheduleFolder_Click);
      // 
      // scheduleFilePath
      // 
      this.scheduleFilePath.Location = new System.Drawing.Point(7, 162);
      this.scheduleFilePath.Name = "scheduleFilePath";
      this.scheduleFilePath.ReadOnly = true;
      this.scheduleFilePath.Size = new System.Drawing.Size(243, 20);
      this.scheduleFilePath.TabIndex = 7;
      // 
      // studentFileValidateStatus
      // 
      this.studentFileValidateStatus.AutoSize = true;
      this.studentFileValidateStatus.Font = new System.Drawing.Font("Arial Black", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
      this.studentFileValidateStatus.ForeColor = System.Drawing.SystemColors.ControlText;
      this.studentFileValidateStatus.Location = new System.Drawing.Point(250, 74);
      this.studentFileValidateStatus.Name = "studentFileValidateStatus";
      this.studentFileValidateStatus.Size = new System.Drawing.Size(12, 18);
      this.studentFileValidateStatus.TabIndex = 10;
      this.studentFileValidateStatus.Text = "!";
      this.studentFileValidateStatus.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      this.studentFileValidateStatus.Visible = false;
      // 
      // groupBox1
      // 
      this.groupBox1.Controls.Add(this.clearScheduleFilePath);
      this.groupBox1.Controls.Add(this.clearStudentsFilePath);
      this.groupBox1.Controls.Add(this.clearSheetFilePath);
      this.groupBox1.Controls.Add(this.studentsFilesPaths);
      this.groupBox1.Controls.Add(this.sheetFileValidateStatus);
      this.groupBox1.Controls.Add(this.scheduleFileValidateStatus);
      this.groupBox1.Controls.Add(this.scheduleFileName);
      this.groupBox1.Controls.Add(this.sheetFilePath);
      this.groupBox1.Controls.Add(this.studentFileValidateStatus);
      this.groupBox1.Controls.Add(this.sheetFileName);
      this.groupBox1.Controls.Add(this.selectSheetFile);
      this.groupBox1.Controls.Add(this.selectScheduleFile);
      this.groupBox1.Controls.Add(this.studentsDirectoryPath);
      this.groupBox1.Controls.Add(this.scheduleFilePath);
      this.groupBox1.Controls.Add(this.selectStudentsFile);
      this.groupBox1.Controls.Add(this.studentsFileName);
      this.groupBox1.Location = new System.Drawing.Point(8, 27);
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.Size = new System.Drawing.Size(380, 192);
      this.groupBox1.TabIndex = 11;
      this.groupBox1.TabStop = false;
      this.groupBox1.Text = "Dane wejściowe";
      // 
      // studentsFilesPaths
      // 
      this.studentsFilesPaths.BackColor = System.Drawing.SystemColors.Control;
      this.studentsFilesPaths.FormattingEnabled = true;
      this.studentsFilesPaths.Location = new System.Drawing.Point(7, 100);
      this.studentsFilesPaths.Name = "studentsFilesPaths";
      this.studentsFilesPaths.Size = new System.Drawing.Size(243, 43);
      this.studentsFilesPaths.TabIndex = 13;
      // 
      // sheetFileValidateStatus
      // 
      this.sheetFileValidateStatus.AutoSize = true;
      this.sheetFileValidateStatus.Font = new System.Drawing.Font("Arial Black", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
      this.sheetFileValidateStatus.ForeColor = System.Drawing.SystemColors.ControlText;
      this.sheetFileValidateStatus.Location = new System.Drawing.Point(250, 35);
      this.sheetFileValidateStatus.Name = "sheetFileValidateStatus";
      this.sheetFileValidateStatus.Size = new System.Drawing.Size(12, 18);
      this.sheetFileValidateStatus.TabIndex = 12;
      this.sheetFileValidateStatus.Text = "!";
      this.sheetFileValidateStatus.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      this.sheetFileValidateStatus.Visible = false;
      // 
      // scheduleFileValidateStatus
      // 
      this.scheduleFileValidateStatus.AutoSize = true;
      this.scheduleFileValidateStatus.Font = new System.Drawing.Font("Arial Black", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
      this.scheduleFileValidateStatus.ForeColor = System.Drawing.SystemColors.ControlText;
      this.scheduleFileValidateStatus.Location = new System.Drawing.Point(250, 162);
      this.scheduleFileValidateStatus.Name = "scheduleFileValidateStatus";
      this.scheduleFileValidateStatus.Size = new System.Drawing.Size(12, 18);
      this.scheduleFileValidateStatus.TabIndex = 11;
      this.scheduleFileValidateStatus.Text = "!";
      this.scheduleFileValidateStatus.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      this.scheduleFileValidateStatus.Visible = false;
      // 
      // groupBox2
      // 
      this.groupBox2.Controls.Add(this.clearOutputFilePath);
      this.groupBox2.Controls.Add(this.selectOutputFile);
      this.groupBox2.Controls.Add(this.outputFileValidateStatus);
      this.groupBox2.Controls.Add(this.outputFileName);
      this.groupBox2.Controls.Add(this.outputFilePath);
      this.groupBox2.Location = new System.Drawing.Point(8, 221);
      this.groupBox2.Name = "groupBox2";
      this.groupBox2.Size = new System.Drawing.Size(380, 69);
      this.groupBox2.TabIndex = 12;
      this.groupBox2.TabStop = false;
      this.groupBox2.Text = "Dane wyjściowe";
      // 
      // selectOutputFile
      // 
      this.selectOutputFile.Location = new System.Drawing.Point(261, 36);
      this.selectOutputFile.Name = "selectOutputFile";
      this.selectOutputFile.Size = new System.Drawing.Size(48, 22);
      this.selectOutputFile.TabIndex = 12;
      this.selectOutputFile.Text = "Otwórz";
      this.selectOutputFile.UseVisualStyleBackColor = true;
      this.selectOutputFile.Click += new System.EventHandler(this.SelectOutputFile_Click);
      // 
      // outputFileValidateStatus
      // 
      this.outputFileValidateStatus.AutoSize = true;
      this.outputFileValidateStatus.Font = new System.Drawing.Font("Arial Black", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
      this.outputFileValidateStatus.ForeColor = System.Drawing.SystemColors.ControlText;
      this.outputFileValidateStatus.Location = new System.Drawing.Point(250, 38);
      this.outputFileValidateStatus.Name = "outputFileValidateStatus";
      this.outputFileValidateStatus.Size = new System.Drawing.Size(12, 18);
      this.outputFileValidateStatus.TabIndex = 11;
      this.outputFileValidateStatus.Text = "!";
      this.outputFileValidateStatus.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      this.outputFileValidateStatus.Visible = false;
      // 
      // outputFileName
      // 
      this.outputFileName.AutoSize = true;
      this.outputFileName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
      this.outputFileName.Location = new System.Drawing.Point(4, 21);
      this.outputFileName.Name = "outputFileName";
      this.outputFileName.Size = new System.Drawing.Size(92, 13);
      this.outputFileName.TabIndex = 10;
      this.outputFileName.Text = "Plik wyjściowy:";
      this.outputFileName.TextAlign = System.Drawing.ContentAlignment.TopRight;
      // 
      // outputFilePath
      // 
      this.outputFilePath.Location = new System.Drawing.Point(7, 38);
      this.outputFilePath.Name = "outputFilePath";
      this.outputFilePath.ReadOnly = true;
      this.outputFilePath.Size = new System.Drawing.Size(243, 20);
      this.outputFilePath.TabIndex = 8;
      // 
      // mainMenu
      // 
      this.mainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileStripMenuItem,
            this.optionsStripMenuItem,
            this.helpStripMenuItem});
      this.mainMenu.Location = new System.Drawing.Point(0, 0);
      this.mainMenu.Name = "mainMenu";
      this.mainMenu.Size = new System.Drawing.Size(396, 24);
      this.mainMenu.TabIndex = 13;
      this.mainMenu.Text = "Menu";
      // 
      // fileStripMenuItem
      // 
      this.fileStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.closeAppStripMenuItem});
      this.fileStripMenuItem.Name = "fileStripMenuItem";
      this.fileStripMenuItem.Size = new System.Drawing.Size(34, 20);
      this.fileStripMenuItem.Text = "Plik";
      // 
      // closeAppStripMenuItem
      // 
      this.closeAppStripMenuItem.Name = "closeAppStripMenuItem";
      this.closeAppStripMenuItem.Size = new System.Drawing.Size(122, 22);
      this.closeAppStripMenuItem.Text = "&Wyjście";
      this.closeAppStripMenuItem.Click += new System.EventHandler(this.closeAppStripMenuItem_Click);
      // 
      // optionsStripMenuItem
      // 
      this.optionsStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.loginGenerationStripMenuItem});
      this.optionsStripMenuItem.Name = "optionsStripMenuItem";
      this.optionsStripMenuItem.Size = new System.Drawing.Size(47, 20);
      this.optionsStripMenuItem.Text = "Opcje";
      // 
      // loginGenerationStripMenuItem
      // 
      this.loginGenerationStripMenuItem.Name = "loginGenerationStripMenuItem";
      this.loginGenerationStripMenuItem.Size = new System.Drawing.Size(173, 22);
      this.loginGenerationStripMenuItem.Text = "&Tworzenie loginów";
      this.loginGenerationStripMenuItem.Click += new System.EventHandler(this.loginGenerationStripMenuItem_Click);
      // 
      // helpStripMenuItem
      // 
      this.helpStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.AboutStripMenuItem});
      this.helpStripMenuItem.Name = "helpStripMenuItem";
      this.helpStripMenuItem.Size = new System.Drawing.Size(50, 20);
      this.helpStripMenuItem.Text = "Pomoc";
      // 
      // AboutStripMenuItem
      // 
      this.AboutStripMenuItem.Name = "AboutStripMenuItem";
      this.AboutStripMenuItem.Size = new System.Drawing.Size(144, 22);
      this.AboutStripMenuItem.Text = "&O Programie";
      this.AboutStripMenuItem.Click += new System.EventHandler(this.AboutStripMenuItem_Click);
      // 
      // clearSheetFilePath
      // 
      this.clearSheetFilePath.Enabled = false;
      this.clearSheetFilePath.Location = new System.Drawing.Point(315, 34);
      this.clearSheetFilePath.Name = "clearSheetFilePath";
      this.clearSheetFilePath.Size = new System.Drawing.Size(58, 22);
      this.clearSheetFilePath.TabIndex = 14;
      this.clearSheetFilePath.Text = "Wyczyść";
      this.clearSheetFilePath.UseVisualStyleBackColor = true;
      this.clearSheetFilePath.Click += new System.EventHandler(this.clearSheetFilePath_Click);
      // 
      // clearStudentsFilePath
      // 
      this.clearStudentsFilePath.Enabled = false;
      this.clearStudentsFilePath.Location = new System.Drawing.Point(315, 72);
      this.clearStudentsFilePath.Name = "clearStudentsFilePath";
      this.clearStudentsFilePath.Size = new System.Drawing.Size(58, 22);
      this.clearStudentsFilePath.TabIndex = 15;
      this.clearStudentsFilePath.Text = "Wyczyść";
      this.clearStudentsFilePath.UseVisualStyleBackColor = true;
      this.clearStudentsFilePath.Click += new System.EventHandler(this.clearStudentsFilePath_Click);
      // 
      // clearScheduleFilePath
      // 
      this.clearScheduleFilePath.Enabled = false;
      this.clearScheduleFilePath.Location = new System.Drawing.Point(315, 160);
      this.clearScheduleFilePath.Name = "clearScheduleFilePath";
      this.clearScheduleFilePath.Size = new System.Drawing.Size(58, 22);
      this.clearScheduleFilePath.TabIndex = 16;
      this.clearScheduleFilePath.Text = "Wyczyść";
      this.clearScheduleFilePath.UseVisualStyleBackColor = true;
      this.clearScheduleFilePath.Click += new System.EventHandler(this.clearScheduleFilePath_Click);
      // 
      // clearOutputFilePath
      // 
      this.clearOutputFilePath.Enabled = false;
      this.clearOutputFilePath.Location = new System.Drawing.Point(315, 36);
      this.clearOutputFilePath.Name = "clearOutputFilePath";
      this.clearOutputFilePath.Size = new System.Drawing.Size(58, 22);
      this.clearOutputFilePath.TabIndex = 17;
      this.clearOutputFilePath.Text = "Wyczyść";
      this.clearOutputFilePath.UseVisualStyleBackColor = true;
      this.clearOutputFilePath.Click += new System.EventHandler(this.clearOutputFilePath_Click);
      // 
      // Main
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(396, 336);
      this.Controls.Add(this.groupBox2);
      this.Controls.Add(this.groupBox1);
      this.Controls.Add(this.exportToXML);
      this.Controls.Add(this.mainMenu);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      this.MaximizeBox = false;
      this.Name = "Main";
      this.Text = "Main";
      this.groupBox1.ResumeLayout(false);
      this.groupBox1.PerformLayout();
      this.groupBox2.ResumeLayout(false);
      this.groupBox2.PerformLayout();
      this.mainMenu.ResumeLayout(false);
      this.mainMenu.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion

    private System.Windows.Forms.Button exportToXML;
    private System.Windows.Forms.TextBox sheetFilePath;
    private System.Windows.Forms.Label sheetFileName;
    private System.Windows.Forms.Button selectSheetFile;
    private System.Windows.Forms.Button selectStudentsFile;
    private System.Windows.Forms.TextBox studentsDirectoryPath;
    private System.Windows.Forms.Label studentsFileName;
    private System.Windows.Forms.Label scheduleFileName;
    private System.Windows.Forms.Button selectScheduleFile;
    private System.Windows.Forms.TextBox scheduleFilePath;
    private System.Windows.Forms.OpenFileDialog openFileDialog;
    private System.Windows.Forms.FolderBrowserDialog scheduleFolderBrowser;
    private System.Windows.Forms.Label studentFileValidateStatus;
    private System.Windows.Forms.GroupBox groupBox1;
    private System.Windows.Forms.GroupBox groupBox2;
    private System.Windows.Forms.Button selectOutputFile;
    private System.Windows.Forms.Label outputFileValidateStatus;
    private System.Windows.Forms.Label outputFileName;
    private System.Windows.Forms.TextBox outputFilePath;
    private System.Windows.Forms.Label sheetFileValidateStatus;
    private System.Windows.Forms.Label scheduleFileValidateStatus;
    private System.Windows.Forms.SaveFileDialog saveFileDialog;
    private System.Windows.Forms.MenuStrip mainMenu;
    private System.Windows.Forms.ToolStripMenuItem fileStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem optionsStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem helpStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem closeAppStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem loginGenerationStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem AboutStripMenuItem;
    private System.Windows.Forms.ListBox studentsFilesPaths;
    private System.Windows.Forms.Button clearScheduleFilePath;
    private System.Windows.Forms.Button clearStudentsFilePath;
    private System.Windows.Forms.Button clearSheetFilePath;
    private System.Windows.Forms.Button clearOutputFilePath;

    #region Fields

    private int uniqueId;
    private Data xmlData;
    private IFileReader studentsFileReader;
    private bool anyValidStudentsFile;
    private List<string> validStudentsFilePaths;
    private IFileReader sheetFileReader;
    private bool validSheetFile;
    private IFileReader scheduleFileReader;
    private bool validScheduleFile;
    private ToolTip validateStatusToolTip;
    private bool validOutputFile;
    private Dictionary<string, string> errorDescriptions;
    private IFileReader currentFileReader;
    private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(Main));
    #endregion
  }
}
