/*
 * Shows a modal window with a message above a read-only grid bound to a list of objects. A
 * dictionary given by the caller picks, renames and orders the grid's columns. Show sets the
 * texts, schedules the grid fill for Load and opens the dialog. The save button is enabled only
 * while at least one OnSaveData handler is attached. Clicking it raises the event with the grid's
 * data source.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

using RegistryImport.CommonLib;
using RegistryImport.CommonLib.DataSaver;

namespace RegistryImport.UI
{
    public class TableMessageWindow : Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.DataGridView dataGrid;
        private System.Windows.Forms.Label messageText;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button saveDataToFile;
        private System.Windows.Forms.Button okButton;

        /// <summary>
        /// Backing delegate for OnSaveData; the custom accessors below keep the save button in step
        /// with it.
        /// </summary>
        private event SaveDataEventHandler onSaveData;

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

        private void InitializeComponent()
        {
            this.dataGrid = new System.Windows.Forms.DataGridView();
            this.messageText = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.saveDataToFile = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // dataGrid
            // 
            this.dataGrid.AllowUserToAddRows = false;
            this.dataGrid.AllowUserToDeleteRows = false;
            this.dataGrid.AllowUserToOrderColumns = true;
            this.dataGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGrid.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.dataGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGrid.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.dataGrid.Location = new System.Drawing.Point(10, 17);
            this.dataGrid.MultiSelect = false;
            this.dataGrid.Name = "dataGrid";
            this.dataGrid.ReadOnly = true;
            this.dataGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGrid.Size = new System.Drawing.Size(679, 436);
            this.dataGrid.TabIndex = 0;
            // 
            // messageText
            // 
            this.messageText.AutoSize = true;
            this.messageText.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.messageText.Location = new System.Drawing.Point(6, 9);
            this.messageText.Name = "messageText";
            this.messageText.Size = new System.Drawing.Size(92, 15);
            this.messageText.TabIndex = 1;
            this.messageText.Text = "message text";
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.saveDataToFile);
            this.groupBox1.Controls.Add(this.dataGrid);
            this.groupBox1.Location = new System.Drawing.Point(9, 109);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(698, 492);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            // 
            // saveDataToFile
            // 
            this.saveDataToFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.saveDataToFile.Enabled = false;
            this.saveDataToFile.Location = new System.Drawing.Point(602, 459);
            this.saveDataToFile.Name = "saveDataToFile";
            this.saveDataToFile.Size = new System.Drawing.Size(88, 27);
            this.saveDataToFile.TabIndex = 1;
            this.saveDataToFile.Text = "Zapis do pliku";
            this.saveDataToFile.UseVisualStyleBackColor = true;
            this.saveDataToFile.Click += new System.EventHandler(this.saveDataToFile_Click);
            // 
            // okButton
            // 
            this.okButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.okButton.Location = new System.Drawing.Point(320, 610);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 3;
            this.okButton.Text = "&Ok";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // TableMessageWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(715, 642);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.messageText);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(723, 676);
            this.Name = "TableMessageWindow";
            this.Text = "TableMessageWindow";
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public TableMessageWindow()
        {
            InitializeComponent();
        }

        public event SaveDataEventHandler OnSaveData
        {
            add
            {
                onSaveData += value;
                this.saveDataToFile.Enabled = true;
            }
            remove
            {
                onSaveData -= value;
                // A null delegate after removal means no handlers are left, so saving is switched
                // off.
                if (onSaveData == null)
                {
                    this.saveDataToFile.Enabled = false;
                }
            }
        }

        /// <summary>
        /// columns maps property names to header texts. The result is OK only through okButton;
        /// closing the window any other way gives Cancel.
        /// </summary>
        public DialogResult Show(string text, String caption, IDictionary columns, IList<object> dataSource)
        {
            this.Text = caption;
            this.messageText.Text = text;
            // Filled on Load: Mono generates the grid's columns again when the window is shown.
            this.Load += (sender, e) => FillDataGrid(columns, dataSource);
            return this.ShowDialog();
        }

        private void FillDataGrid(IDictionary columns, IList<object> dataSource)
        {
            // If either argument is null, the grid is left as the designer made it.
            if ((columns != null) && (dataSource != null))
            {
                dataGrid.Columns.Clear();
                // Binding generates one column for each public property, named after that
                // property; the loops below match those names against the dictionary keys.
                dataGrid.DataSource = dataSource;
                
                // A column whose name is not a key is hidden, not removed. For example, with keys
                // {Name} and rows having Name and Surname, Surname is hidden.
                foreach (DataGridViewColumn column in dataGrid.Columns)
                {
                    bool found = false;
                    foreach (DictionaryEntry entry in columns)
                    {
                        if (column.Name == entry.Key.ToString())
                        {
                            column.HeaderText = entry.Value.ToString();
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        column.Visible = false;
                    }
                }

                // Ustawienie kolejności wyświetlania kolumn
                int pos = 0;
                // Walks the keys in the dictionary's order. A key without a column uses no
                // position: with keys A, X and B, where X has no column, A gets 0 and B gets 1.
                foreach (DictionaryEntry entry in columns)
                {
                    DataGridViewColumn column = dataGrid.Columns[entry.Key.ToString()];
                    if (column != null)
                    {
                        this.dataGrid.Columns.Remove(column);
                        this.dataGrid.Columns.Insert(pos, column);
                        column.DisplayIndex = pos;
                        pos++;
                    }
                }
            }
        }        
        
        private void okButton_Click(object sender, EventArgs e)
        {
            // Sets the result that Show returns to the caller.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void saveDataToFile_Click(object sender, EventArgs e)
        {
            // The "as" cast gives handlers null data if the source is not an IList<object>.
            if (onSaveData != null)
                onSaveData(this, new SaveDataEventArgs(dataGrid.DataSource as IList<object>));
        }
    }
}
