/*
 * A Windows Forms tool that signs in to an AR System server, lists its forms, lets the user tick a
 * form's data fields, and writes C# source for a data-access class for that form into a text box.
 * On load, a Login dialog collects credentials, server_ logs in, and the combo box is filled with
 * the sorted form names under a placeholder at index 0. Picking a form loads its data fields into
 * chkFields, all checked. Opening the View Code tab or pressing the Next button rebuilds the text
 * through CreateClass, whose generator steps each append lines with ShowResults and read the same
 * chkFields.CheckedItems. Nearly every action first checks that the combo box is not on the
 * placeholder at index 0.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text;
using System.Data;


namespace Code.Jalsavan
{
    // BMC.ARSystem Client API object Helper Class
	public class APIUtility : System.Windows.Forms.Form
    {
        #region Private Members

        /// <summary>
        /// Bound to forms_, so index 0 is always the "Choose a Form" placeholder; the handlers
        /// treat SelectedIndex 0 as "no form chosen".
        /// </summary>
        private System.Windows.Forms.ComboBox comboBoxForms;
        private System.Windows.Forms.Label label1;
        /// <summary>
        /// The one connection the tool uses for metadata lookups (forms, fields, menus, vuis,
        /// active links). The generated code never uses it; it makes its own server object from
        /// stored credentials.
        /// </summary>
        private BMC.ARSystem.Server server_;
        /// <summary>
        /// Form names from the server, sorted, with the placeholder inserted at position 0 after
        /// sorting.
        /// </summary>
        private ArrayList forms_;
        /// <summary>
        /// Holds the generated text; ShowResults appends to it and CreateClass empties it first.
        /// </summary>
        private System.Windows.Forms.TextBox txtResults;
        private System.Windows.Forms.Button btnClear;
        private System.Windows.Forms.Button btnShowMenus;
        private System.Windows.Forms.Button btnCreateClass;
        private System.Windows.Forms.Button btnShowActiveLink;
        private System.Windows.Forms.Button btnShowVuis;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage;
        private System.Windows.Forms.TabPage tabPage2;
        /// <summary>
        /// Its items are BMC.ARSystem.Field objects, not strings, so the generator loops can cast
        /// CheckedItems straight back to Field.
        /// </summary>
        private System.Windows.Forms.CheckedListBox chkFields;
        private System.Windows.Forms.Label label2;
        
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.LinkLabel linkSelectAll;
        private System.Windows.Forms.LinkLabel linkDeSelectAll;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        #endregion Private Members

        /// <summary>
        /// Shown in a message box by each action that needs a form while the placeholder is
        /// selected.
        /// </summary>
        private string selectFormErrorMessage = "First select the form that you would like to generate C# code for by using the dropdown list above.";

        #region Constructor
        public APIUtility()
        {
            // Builds the controls and wires every event handler before anything else touches them.
            InitializeComponent();

            // Created unconnected; Login is called on it only in APIUtility_Load.
            server_ = new BMC.ARSystem.Server();
        }
        #endregion Constructor

        #region Clean up any resources being used.

        /// <summary>
        /// Standard designer disposal: managed components are released only when disposing is true,
        /// then the base Form cleans up.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                    components.Dispose();
            }
            base.Dispose( disposing );
        }
		#endregion Clean up any resources being used.

		#region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.comboBoxForms = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.txtResults = new System.Windows.Forms.TextBox();
            this.btnClear = new System.Windows.Forms.Button();
            this.btnCreateClass = new System.Windows.Forms.Button();
            this.btnShowMenus = new System.Windows.Forms.Button();
            this.btnShowActiveLink = new System.Windows.Forms.Button();
            this.btnShowVuis = new System.Windows.Forms.Button();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage = new System.Windows.Forms.TabPage();
            this.label4 = new System.Windows.Forms.Label();
            this.linkDeSelectAll = new System.Windows.Forms.LinkLabel();
            this.linkSelectAll = new System.Windows.Forms.LinkLabel();
            this.label2 = new System.Windows.Forms.Label();
            this.chkFields = new System.Windows.Forms.CheckedListBox();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.label3 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.tabControl1.SuspendLayout();
            this.tabPage.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.SuspendLayout();
            // 
            // comboBoxForms
            // 
            this.comboBoxForms.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.comboBoxForms.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxForms.Location = new System.Drawing.Point(120, 16);
            this.comboBoxForms.Name = "comboBoxForms";
            this.comboBoxForms.Size = new System.Drawing.Size(432, 21);
            this.comboBoxForms.TabIndex = 0;
            this.comboBoxForms.SelectedIndexChanged += new System.EventHandler(this.comboBoxForms_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.label1.Location = new System.Drawing.Point(24, 19);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(88, 16);
            this.label1.TabIndex = 1;
            this.label1.Text = "Select Form:";
            // 
            // txtResults
            // 
            this.txtResults.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.txtResults.Location = new System.Drawing.Point(16, 40);
            this.txtResults.Multiline = true;
            this.txtResults.Name = "txtResults";
            this.txtResults.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtResults.Size = new System.Drawing.Size(576, 360);
            this.txtResults.TabIndex = 7;
            this.txtResults.Text = "";
            this.txtResults.DoubleClick += new System.EventHandler(this.txtResults_DoubleClick);
            // 
            // btnClear
            // 
            this.btnClear.BackColor = System.Drawing.Color.White;
            this.btnClear.Location = new System.Drawing.Point(528, 8);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(56, 24);
            this.btnClear.TabIndex = 13;
            this.btnClear.Text = "Clear";
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // btnCreateClass
            // 
            this.btnCreateClass.BackColor = System.Drawing.SystemColors.ControlDark;
            this.btnCreateClass.Location = new System.Drawing.Point(448, 24);
            this.btnCreateClass.Name = "btnCreateClass";
            this.btnCreateClass.Size = new System.Drawing.Size(136, 23);
            this.btnCreateClass.TabIndex = 20;
            this.btnCreateClass.Text = "Next - View C# Code";
            this.btnCreateClass.Click += new System.EventHandler(this.btnCreateClass_Click);
            // 
            // btnShowMenus
            // 
            this.btnShowMenus.BackColor = System.Drawing.SystemColors.ControlDark;
            this.btnShowMenus.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnShowMenus.Location = new System.Drawing.Point(464, 120);
            this.btnShowMenus.Name = "btnShowMenus";
            this.btnShowMenus.Size = new System.Drawing.Size(80, 23);
            this.btnShowMenus.TabIndex = 21;
            this.btnShowMenus.Text = "Show Menus";
            this.btnShowMenus.Click += new System.EventHandler(this.btnShowMenus_Click);
            // 
            // btnShowActiveLink
            // 
            this.btnShowActiveLink.BackColor = System.Drawing.SystemColors.ControlDark;
            this.btnShowActiveLink.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnShowActiveLink.Location = new System.Drawing.Point(464, 152);
            this.btnShowActiveLink.Name = "btnShowActiveLink";
            this.btnShowActiveLink.Size = new System.Drawing.Size(104, 23);
            this.btnShowActiveLink.TabIndex = 25;
            this.btnShowActiveLink.Text = "Show ActiveLink";
            this.btnShowActiveLink.Click += new System.EventHandler(this.btnShowActiveLink_Click);
            // 
            // btnShowVuis
            // 
            this.btnShowVuis.BackColor = System.Drawing.SystemColors.ControlDark;
            this.btnShowVuis.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnShowVuis.Location = new System.Drawing.Point(464, 184);
            this.btnShowVuis.Name = "btnShowVuis";
            this.btnShowVuis.Size = new System.Drawing.Size(80, 23);
            this.btnShowVuis.TabIndex = 28;
            this.btnShowVuis.Text = "Show Vuis";
            this.btnShowVuis.Click += new System.EventHandler(this.btnShowVuis_Click);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Location = new System.Drawing.Point(8, 56);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(616, 448);
            this.tabControl1.TabIndex = 27;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // tabPage
            // 
            this.tabPage.AutoScroll = true;
            this.tabPage.Controls.Add(this.label5);
            this.tabPage.Controls.Add(this.label4);
            this.tabPage.Controls.Add(this.linkDeSelectAll);
            this.tabPage.Controls.Add(this.linkSelectAll);
            this.tabPage.Controls.Add(this.label2);
            this.tabPage.Controls.Add(this.chkFields);
            this.tabPage.Controls.Add(this.btnCreateClass);
            this.tabPage.Controls.Add(this.btnShowMenus);
            this.tabPage.Controls.Add(this.btnShowActiveLink);
            this.tabPage.Controls.Add(this.btnShowVuis);
            this.tabPage.Location = new System.Drawing.Point(4, 22);
            this.tabPage.Name = "tabPage";
            this.tabPage.Size = new System.Drawing.Size(608, 422);
            this.tabPage.TabIndex = 0;
            this.tabPage.Text = "Choose Fields";
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(88, 384);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(16, 23);
            this.label4.TabIndex = 23;
            this.label4.Text = "/";
            // 
            // linkDeSelectAll
            // 
            this.linkDeSelectAll.Location = new System.Drawing.Point(104, 384);
            this.linkDeSelectAll.Name = "linkDeSelectAll";
            this.linkDeSelectAll.Size = new System.Drawing.Size(72, 16);
            this.linkDeSelectAll.TabIndex = 22;
            this.linkDeSelectAll.TabStop = true;
            this.linkDeSelectAll.Text = "DeSelect All";
            this.linkDeSelectAll.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkDeSelectAll_LinkClicked);
            // 
            // linkSelectAll
            // 
            this.linkSelectAll.Location = new System.Drawing.Point(32, 384);
            this.linkSelectAll.Name = "linkSelectAll";
            this.linkSelectAll.Size = new System.Drawing.Size(56, 16);
            this.linkSelectAll.TabIndex = 21;
            this.linkSelectAll.TabStop = true;
            this.linkSelectAll.Text = "Select All";
            this.linkSelectAll.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkSelectAll_LinkClicked);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(24, 16);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(272, 16);
            this.label2.TabIndex = 1;
            this.label2.Text = "Choose the fields you would like to include";
            // 
            // chkFields
            // 
            this.chkFields.Location = new System.Drawing.Point(24, 40);
            this.chkFields.Name = "chkFields";
            this.chkFields.ScrollAlwaysVisible = true;
            this.chkFields.Size = new System.Drawing.Size(360, 334);
            this.chkFields.TabIndex = 0;
            this.chkFields.ThreeDCheckBoxes = true;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.label3);
            this.tabPage2.Controls.Add(this.txtResults);
            this.tabPage2.Controls.Add(this.btnClear);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Size = new System.Drawing.Size(608, 422);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "View Code";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(16, 16);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(376, 16);
            this.label3.TabIndex = 8;
            this.label3.Text = "The generated code is below. (double click to copy to clipboard)";
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(448, 96);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(96, 16);
            this.label5.TabIndex = 26;
            this.label5.Text = "Other options";
            // 
            // APIUtility
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(640, 518);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.comboBoxForms);
            this.Name = "APIUtility";
            this.Text = "BMC ARSystem .NET API Utility";
            this.Load += new System.EventHandler(this.APIUtility_Load);
            this.tabControl1.ResumeLayout(false);
            this.tabPage.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.ResumeLayout(false);
        }
		#endregion Windows Form Designer generated code

        #region Main Entry Point
        /// <summary>
        /// Windows Forms and the clipboard copy in txtResults_DoubleClick need a single-threaded
        /// apartment.
        /// </summary>
        [STAThread]
        static void Main() 
        {
            // Runs the message loop until this form closes or Application.Exit is called.
            Application.Run(new APIUtility());
           
        }
        #endregion Main Entry Point

        #region Login Event Handler
        /// <summary>
        /// Runs once when the form first loads: ask for credentials, log in, then fill the form
        /// list. Any failure in login or listing ends the application.
        /// </summary>
        private void APIUtility_Load(object sender, System.EventArgs e)
        {
            Login myLogin = new Login();
            // Modal, so the code below runs only after the dialog is dismissed.
            myLogin.ShowDialog();
            if (!myLogin.Cancelled)
            {
                try
                {
                    // Throws on bad credentials or a missing client library; the catch below
                    // reports it and exits.
                    server_.Login(myLogin.Server , myLogin.User , myLogin.Password );
                    forms_ = server_.GetListForm();
                    // Sorting has to happen before the insert, or the placeholder would be sorted
                    // in among the real form names.
                    forms_.Sort();
                    forms_.Insert(0, "Choose a Form");
                    comboBoxForms.DataSource = forms_;
                    // Leaving the placeholder selected sends comboBoxForms_SelectedIndexChanged
                    // down its else branch when the event fires, which disables the action buttons
                    // until a real form is chosen.
                    comboBoxForms.SelectedIndex = 0;
                }
                catch (Exception ex)
                {
                    MessageBox.Show("An error occured while authenticating to Remedy server." + Environment.NewLine + Environment.NewLine 
                        + "Make sure you are using the correct credentials and also that you have the BMC ARSystem .NET API installed on this machine." + Environment.NewLine + Environment.NewLine + "Exception: " + ex.Message, "Authentication Error");
                    // Exits the message loop, so the tool never runs without a working server
                    // connection.
                    Application.Exit();
                }
            }
            else
            {
                // Login was cancelled, so the form closes and Application.Run returns.
                this.Close();
            }
        }
        #endregion Login Event Handler

        #region Create C# Class
        /// <summary>
        /// Assembles the whole generated class in txtResults. The class and constructor names both
        /// come from GetDotNetFieldName(formName), so they match. The methods follow the same order
        /// as the calls below. FixNull is written last; that still compiles, because C# member
        /// order does not matter.
        /// </summary>
        private void CreateClass(string formName)
        {
            // Clearing first means repeated calls, such as a tab switch plus a button click, leave
            // one copy of the class rather than several.
            txtResults.Text = string.Empty;
            ShowResults("//class definition");
            ShowResults("public class " + GetDotNetFieldName(formName));
            ShowResults("{");
            this.ShowResults("private string server;");
            this.ShowResults("private string username;");
            this.ShowResults("private string password;");
            CreateClassConstructor(formName);
            CreateClassMembers(formName);
            CreateClassSelectOneMethod(formName);
            CreateClassInsertMethod(formName);
            CreateClassSelectListMethod(formName);
            CreateHelperMethods(formName);
            ShowResults("}");
            
        }
        #endregion Create C# Class
        #region Create C# Class Helper
        /// <summary>
        /// Writes the FixNull helper. The generated select methods call it to turn a null field
        /// value into string.Empty and anything else into its ToString().
        /// </summary>
        private void CreateHelperMethods(string formName)
        {
            ShowResults("#region HelperMethods");
            ShowResults("#region FixNull");
            ShowResults("private string FixNull(object o) {");
            ShowResults("\tif (o == null) { ");
            ShowResults("\t\treturn string.Empty;");
            ShowResults("\t} else {");
            ShowResults("\t\treturn o.ToString();");
            ShowResults("\t}");
            ShowResults("}");
            ShowResults("#endregion FixNull");
            ShowResults("#endregion HelperMethods");

        }
        #endregion Create C# Class Helper
        #region Create C# Class Constructor
        /// <summary>
        /// The generated constructor only stores the credentials; every generated method logs in
        /// again with them.
        /// </summary>
        private void CreateClassConstructor(string formName)
        {
            ShowResults("//constructor");
            ShowResults("public " + this.GetDotNetFieldName(formName) + "(string server, string username, string password)");
            ShowResults("{");
            ShowResults("this.server = server;");
            ShowResults("this.username = username;");
            ShowResults("this.password = password;");
            ShowResults("}");
            ShowResults("");
        }
        #endregion Create C# Class Constructor
        #region Create C# Class Members
        /// <summary>
        /// Writes one public string member per checked field, followed by a comment with the
        /// field's name, id, type and, for selection fields, its value list. Example: field "Short
        /// Description", id 8, a CharacterField, gives "public string ShortDescription;\t//Short
        /// Description [8] - CharacterField".
        /// </summary>
        private void CreateClassMembers(string formName)
        {
            
            ShowResults("#region MEMBERS");
            // ShowEnumerationOptions makes a server call for each selection field, so this loop
            // can be slow on forms with many of them.
            foreach (BMC.ARSystem.Field currentField in this.chkFields.CheckedItems)
                ShowResults("public string " + GetDotNetFieldName(currentField.Name) + ";\t//" + currentField.Name + " [" + currentField.FieldId + "] - " + GetFriendlyFieldType(currentField) + ShowEnumerationOptions(formName, currentField));
            ShowResults("#endregion MEMBERS");
            ShowResults("");
        }
        #endregion Create C# Class Members
        #region Create C# Class Insert Method
        /// <summary>
        /// Writes an insert method that copies each checked member into a FieldValueList keyed by
        /// field id, creates an entry, and returns the new entry id as a string.
        /// </summary>
        private void CreateClassInsertMethod(string formName)
        {
            ShowResults("#region Insert Method");
            ShowResults("public string " + GetDotNetFieldName(formName) + "_Insert(" + GetDotNetFieldName(formName) + " obj)");
            ShowResults("{");
            // The form name is written into the generated code as a literal taken from the combo
            // box text. Callers pass that same text as formName.
            ShowResults("string formName = \"" + comboBoxForms.Text + "\";");
            ShowResults("BMC.ARSystem.FieldValueList fieldValues = new BMC.ARSystem.FieldValueList();");

            foreach (BMC.ARSystem.Field currentField in this.chkFields.CheckedItems)
            {
                // Field ids are written as numbers, so the generated code talks to the server by
                // id; the member names only serve the C# side.
                ShowResults("\tfieldValues[" + currentField.FieldId + "] = obj." + GetDotNetFieldName(currentField.Name) + ";" +
                    "    //" + currentField.Name + " - " + GetFriendlyFieldType(currentField));
            }
            ShowResults("\tBMC.ARSystem.Server _server = new BMC.ARSystem.Server();");
            // The generated login passes a fourth, empty argument after the stored server, user
            // and password.
            ShowResults("\t_server.Login(this.server, this.username, this.password,\"\");");
            ShowResults("\tBMC.ARSystem.EntryIdList entryId = _server.CreateEntry(formName, fieldValues);");
            ShowResults("\treturn entryId.ToString();");

            ShowResults("} //end insert method");
            this.ShowResults("#endregion Insert Method");
            ShowResults("");
        }
        #endregion Create C# Class Insert Method 
        #region Create C# Class Select One Method
        /// <summary>
        /// Writes a Get&lt;Form&gt;(whereClause) method that queries the form with the given
        /// qualification and fills an object from the first matching entry only.
        /// </summary>
        private void CreateClassSelectOneMethod(string formName)
        {
            ShowResults("#region Get" + GetDotNetFieldName(formName) + " Method");
            ShowResults("public " + GetDotNetFieldName(formName) + " Get" + GetDotNetFieldName(formName) + "(string whereClause)");
            ShowResults("{");
            ShowResults("BMC.ARSystem.EntryListFieldList entryListFieldList = new BMC.ARSystem.EntryListFieldList();");
            foreach (BMC.ARSystem.Field currentField in this.chkFields.CheckedItems)
            {
                // Both branches write the same AddField line, so the net effect is that every
                // checked field goes into the query list except those whose exact type is
                // DiaryField.
                if(currentField.GetType() == typeof(BMC.ARSystem.SelectionField))
                    ShowResults("entryListFieldList.AddField(" + currentField.FieldId + ",0,\"\");   //" + currentField.Name);               
                else if(currentField.GetType() != typeof(BMC.ARSystem.DiaryField))
                    ShowResults("entryListFieldList.AddField(" + currentField.FieldId + ",0,\"\");   //" + currentField.Name);
            }
            ShowResults("BMC.ARSystem.Server _server = new BMC.ARSystem.Server();");
            ShowResults("_server.Login(this.server, this.username, this.password,\"\");");
            // whereClause is passed through unchanged; the two zeros are written as literal
            // arguments to GetListEntryWithFields.
            ShowResults("BMC.ARSystem.EntryFieldValueList entryListFieldValues = _server.GetListEntryWithFields(\"" + formName + "\", whereClause, entryListFieldList, 0, 0);");
            ShowResults("//interogate entryListFieldValues result object");
            ShowResults("if (entryListFieldValues.Count > 0) { ");
            
            // The object gets the same credentials, so the returned instance can run its own
            // queries and inserts.
            ShowResults(GetDotNetFieldName(formName) + " obj = new " + GetDotNetFieldName(formName) + "(this.server, this.username, this.password);");
            ShowResults("//populate class values... ");
            // Must be written inside the Count > 0 branch, because the assignments it writes read
            // entry [0].
            CreateClassAssignmentValues(formName);
            ShowResults("return obj;");
            ShowResults("} else {");
            // With no match the generated method returns an empty object rather than null, so
            // callers must check its members.
            ShowResults("\treturn new " + GetDotNetFieldName(formName) + "(this.server, this.username, this.password);");

            ShowResults("}");
            ShowResults("} //end select method");
            this.ShowResults("#endregion Select Method");
            ShowResults("");
        }
        #endregion Create C# Class Select One Method
        #region Create C# Class by SelectListMethod
        /// <summary>
        /// Writes a Get&lt;Form&gt;List(whereClause) method that returns every matching entry as a
        /// row of a one-table DataSet, with one string column per checked field.
        /// </summary>
        private void CreateClassSelectListMethod(string formName)
        {
            ShowResults("#region Get" + GetDotNetFieldName(formName) + "List Method");
            ShowResults("public DataSet Get" + GetDotNetFieldName(formName) + "List(string whereClause)");
            ShowResults("{");
            ShowResults("BMC.ARSystem.EntryListFieldList entryListFieldList = new BMC.ARSystem.EntryListFieldList();");
            foreach (BMC.ARSystem.Field currentField in this.chkFields.CheckedItems)
            {
                // Same filtering as the single-entry method: diary fields are left out of the
                // query list.
                if(currentField.GetType() == typeof(BMC.ARSystem.SelectionField))
                    ShowResults("entryListFieldList.AddField(" + currentField.FieldId + ",0,\"\");   //" + currentField.Name);               
                else if(currentField.GetType() != typeof(BMC.ARSystem.DiaryField))
                    ShowResults("entryListFieldList.AddField(" + currentField.FieldId + ",0,\"\");   //" + currentField.Name);
            }
            this.ShowResults("DataTable dt = new DataTable();");
            foreach (BMC.ARSystem.Field field in this.chkFields.CheckedItems)
            {
                // Column names come from GetDotNetFieldName. Two fields whose names reduce to the
                // same identifier would give duplicate column names, which DataTable rejects when
                // the generated code runs.
                ShowResults("dt.Columns.Add(\"" + GetDotNetFieldName(field.Name) + "\", typeof(System.String));");
            }

            ShowResults("BMC.ARSystem.Server _server = new BMC.ARSystem.Server();");
            ShowResults("_server.Login(this.server, this.username, this.password,\"\");");
            ShowResults("BMC.ARSystem.EntryFieldValueList entryListFieldValues = _server.GetListEntryWithFields(\"" + formName + "\", whereClause, entryListFieldList, 0, 0);");
            // The loop variable is written as "ii" and the entry as "e", so each generated row
            // holds one entry's values.
            ShowResults("for (int ii = 0; ii < entryListFieldValues.Count; ii++) {");
            ShowResults("\tBMC.ARSystem.EntryFieldValue e = (BMC.ARSystem.EntryFieldValue)entryListFieldValues[ii];");
            ShowResults("\tDataRow dr = dt.NewRow();");
            foreach (BMC.ARSystem.Field field in this.chkFields.CheckedItems)
            {
                // Unlike the query list, this loop covers every checked field, diary fields
                // included, and reads each value by field id through FixNull.
                ShowResults("\tdr[\"" + this.GetDotNetFieldName(field.Name) + "\"] = FixNull(e.FieldValues[" + field.FieldId + "]);");               
            }
            ShowResults("\tdt.Rows.Add(dr);");
            ShowResults("\tdr = null;");
            ShowResults("}");

            ShowResults("DataSet ds = new DataSet();");
            ShowResults("ds.Tables.Add(dt);");
            ShowResults("return ds;");
            ShowResults("}");
            this.ShowResults("#endregion Select Method");
            ShowResults("");
        }
        #endregion Create C# Class by SelectListMethod
        #region Class Assignment Values
        /// <summary>
        /// Writes the assignments that copy the first returned entry into obj. Diary fields are
        /// skipped here, matching the query list built by CreateClassSelectOneMethod.
        /// </summary>
        private void CreateClassAssignmentValues(string formName)
        {
            ShowResults("BMC.ARSystem.EntryFieldValue e = (BMC.ARSystem.EntryFieldValue)entryListFieldValues[0];");
            foreach (BMC.ARSystem.Field currentField in this.chkFields.CheckedItems)
            {
                if (currentField.GetType() != typeof(BMC.ARSystem.DiaryField))
                {
                    ShowResults("obj." + GetDotNetFieldName(currentField.Name) + " = FixNull(e.FieldValues[" + currentField.FieldId + "]);");
                }
            }
        }
        #endregion Class Assignment Values

        #region Disable buttons

        /// <summary>
        /// Used while the placeholder is selected, so actions that need a form cannot be started.
        /// </summary>
        private void DisableButtons()
        {
            this.btnCreateClass.Enabled = false;
            this.btnShowActiveLink.Enabled = false;
            this.btnShowVuis.Enabled = false;
            this.btnShowMenus.Enabled = false;
            
        }
        #endregion Disable Buttons

        #region Show Text
        /// <summary>
        /// Builds a "[number=label,...]" string for a selection field, or returns an empty string
        /// for any other field. It fetches the field again from the server to read its limit. If
        /// the limit is null the result is "".
        /// </summary>
        private string ShowEnumerationOptions(string formName, BMC.ARSystem.Field field)
        {
            
            if(field.GetType() == typeof(BMC.ARSystem.SelectionField))
            {
                // The field in the checked list may not carry its limit, so the full definition is
                // fetched by form name and field id.
                BMC.ARSystem.SelectionField selectionField = (BMC.ARSystem.SelectionField)server_.GetField(formName, field.FieldId);
                BMC.ARSystem.SelectionLimit selectionLimit = (BMC.ARSystem.SelectionLimit)selectionField.Limit;
                string enumString = "";
                if(selectionLimit != null)
                {
                    ArrayList listEnums = selectionLimit.Values;
            
                    if(selectionLimit.Style == BMC.ARSystem.SelectionLimit.LimitStyle.CUSTOM)
                    {
                        // Custom style: Values holds plain labels, and each number comes from
                        // GetSelectionFieldValue. If that finds "New" and "Assigned" at positions
                        // 0 and 1, the result is "[0=New,1=Assigned]".
                        for(int ii = 0; ii < ((listEnums == null)? 0 : listEnums.Count); ii++)
                        {
                            enumString = enumString + GetSelectionFieldValue(field, listEnums[ii].ToString()) + "=" + listEnums[ii].ToString() + ",";
                        }
                    }
                    else
                    {
                        // Other styles: each value is an object[] pair with the label at [0] and
                        // the number at [1]. For example, {"Low",0} and {"High",2} give
                        // "[0=Low,2=High]".
                        for(int jj = 0; jj < ((listEnums == null)? 0 : listEnums.Count); jj++)
                        {
                            object[] enumerationItem = listEnums[jj] as object[];
                            enumString = enumString + enumerationItem[1] + "=" + enumerationItem[0] + ",";  
                        }
                    }
                    // Strips the trailing comma that every loop pass appends. A limit with no
                    // values gives "[]".
                    enumString = "[" + enumString.Substring(0, Math.Max(0, enumString.Length-1)) + "]"; 
                    
                    
                }
                return enumString;
            }
            else
                return string.Empty;
                
        }
        /// <summary>
        /// Returns the number for a selection label, or -1 when the label is null or empty, the
        /// field is not a SelectionField, it has no SelectionLimit, or no item matches. Matching
        /// uses String.CompareTo, which compares by the current culture.
        /// </summary>
        public int GetSelectionFieldValue(BMC.ARSystem.Field field, string str)
        {
            if ( str != null && str.Length > 0)
            {
                BMC.ARSystem.SelectionField asFieldObj = field as BMC.ARSystem.SelectionField;
                if (asFieldObj != null)
                {
                    BMC.ARSystem.SelectionLimit limitObj = asFieldObj.Limit as BMC.ARSystem.SelectionLimit;
                    if ( limitObj != null )
                    {
                        ArrayList allItems = limitObj.Values;
                        if(limitObj.Style == BMC.ARSystem.SelectionLimit.LimitStyle.CUSTOM)
                        {
                            for ( int ii = 0; ii < ((allItems == null) ? 0 : allItems.Count);	ii ++)
                            {
                                // For custom-style limits the number is the label's position in
                                // Values.
                                if(str.CompareTo(allItems[ii].ToString()) == 0)
                                    return ii;
                            }

                        }
                        else
                        {
                            for ( int jj = 0; jj < ((allItems == null) ? 0 : allItems.Count); jj++ )
                            {
                                object[] itemAsArray = allItems[jj] as object[];
                                // For other styles the number is the second element of the
                                // matching pair.
                                if (str.CompareTo( itemAsArray[0].ToString()) == 0)
                                    return Convert.ToInt32( itemAsArray[1]);
                            }
                        }
                    }
                }
            }

            return -1;
        }
       /// <summary>
       /// Strips the namespace from the runtime type name, so BMC.ARSystem.CharacterField becomes
       /// "CharacterField".
       /// </summary>
       public string GetFriendlyFieldType(BMC.ARSystem.Field field)
       {
           return field.GetType().ToString().Replace("BMC.ARSystem.","");
       }
        /// <summary>
        /// Rebuilds the whole Text string on each call, so the cost of each append grows with the
        /// length of the output.
        /// </summary>
        private void ShowResults(string text)
        {
                txtResults.Text = txtResults.Text + text + Environment.NewLine;
        }
        #endregion Show text

        #region Add Fields to Checked List Box
        /// <summary>
        /// Reloads chkFields for a form. Only data fields are added, each one checked, as Field
        /// objects in the order the dictionary returns them.
        /// </summary>
        private void AddFieldsToCheckBox(string formName)
        {
            chkFields.Items.Clear();
            // Keyed collection of the form's fields; only its values are used here.
            IDictionary myFields = server_.GetAllFields(formName);
            foreach (BMC.ARSystem.Field myField in myFields.Values)
            {
                if (myField.IsDataField())
                    chkFields.Items.Add(myField, CheckState.Checked);
            }
        }
        #endregion Add Fields to Checked List Box

        #region Get .NET Field Name
        /// <summary>
        /// Turns an AR System form or field name into a C# identifier by deleting punctuation and
        /// spaces, then dropping any leading digits. Example: "2nd-Level Queue" becomes
        /// "ndLevelQueue" and "12 Items" becomes "Items". An empty input, or a name made only of
        /// removed characters, makes Substring(0,1) throw.
        /// </summary>
        private string GetDotNetFieldName(string s)
        {
            string[] removeChars = new string[]{"\'", ":"," ","-","?","$","%","#","@","!","^","&"
                                        ,"*","(",")","-","+","=",".",",","/","?","[","]","{","}","|",";","<",">","`","~","_"};
            foreach(string itemToRemove in removeChars)
                s = s.Replace(itemToRemove, "");
            
            string firstChar = s.Substring(0,1);
            char[] numbers = new char[]{'1','2','3','4','5','6','7','8','9','0'};
            if(firstChar.IndexOfAny(numbers) >= 0)
                s = s.TrimStart(numbers);

            return s;
            
        }
        #endregion Get .NET Field Name

        #region Show Menus
        /// <summary>
        /// Lists the menus returned for the selected form's name and shows them in a message box
        /// rather than in the code view.
        /// </summary>
        private void ShowMenus()
        {
            string formName = comboBoxForms.Text;

            ArrayList listMenus = server_.GetListMenu(formName);
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            for (int ii = 0; ii < listMenus.Count; ii++)
            {
                sb.Append("Menu: " + listMenus[ii].ToString() + Environment.NewLine);
            }
            System.Windows.Forms.MessageBox.Show("The following menus were found: " + Environment.NewLine + sb.ToString());
        }
        #endregion Show Menus

        #region Other Functions
        /// <summary>
        /// Seconds from 1970-01-01 to dtToConvert after converting it to UTC. For example,
        /// 1970-01-02 00:00 UTC gives 86400. The fraction is cut off by the cast.
        /// </summary>
        public static long DateTimeToUnixTimeStamp(DateTime dtToConvert)
        {
            DateTime dUnixEpoc = new DateTime(1970,1,1,0,0,0,0);
            TimeSpan tsTimeStamp = dtToConvert.ToUniversalTime() - dUnixEpoc;
            return (long)tsTimeStamp.TotalSeconds;
        }
        /// <summary>
        /// DateTime.Now is read once, so the day and the time always come from the same moment.
        /// </summary>
        public static long GetNumberOfSecondsSinceMidnight()
        {
            DateTime now = DateTime.Now;
            // Midnight of the same local day. At 01:02:03 the result is 3723.
            DateTime dt =new DateTime(now.Year, now.Month , now.Day, 0, 0, 0);
            TimeSpan tsTimeStamp = now - dt;
            return (long)tsTimeStamp.TotalSeconds;
        }
        /// <summary>
        /// Prints a menu item's label after indent spaces and " - ". For example, indent 2 and
        /// label "Open" give "   - Open". If the item has a submenu, the number of its entries is
        /// printed on the next line.
        /// </summary>
        public void PrintMenu(BMC.ARSystem.MenuItem menuItem, int indent)
        {
            // Switching tabs first regenerates the class when View Code was not showing, so the
            // item is printed under it.
            this.tabControl1.SelectedIndex = 1;
            this.ShowResults(new string(' ',indent ) + " - " + menuItem.Label);
            ArrayList subMenu = menuItem.SubMenu;
            if (subMenu != null)
                ShowResults("" + subMenu.Count);
        }
        #endregion Other Functions   

        #region Event Handlers
        /// <summary>
        /// Setting the tab may already run tabControl1_SelectedIndexChanged and build the class.
        /// CreateClass clears the text first, so calling it again still leaves a single copy.
        /// </summary>
        private void btnCreateClass_Click(object sender, System.EventArgs e)
        {
            if (comboBoxForms.SelectedIndex != 0)
            {
                this.tabControl1.SelectedIndex = 1;
                this.CreateClass(comboBoxForms.Text);
            }
            else
                System.Windows.Forms.MessageBox.Show(this.selectFormErrorMessage, "No Form Selected");

        }

        private void btnClear_Click(object sender, System.EventArgs e)
        {
            txtResults.Text = string.Empty;
        }

        /// <summary>
        /// Unlike CreateClass, this appends members without clearing. The tab switch afterwards
        /// runs the tab handler when View Code was not already showing, and that rebuilds the full
        /// class.
        /// </summary>
        private void btnCreateClassMembers_Click(object sender, System.EventArgs e)
        {
            if (comboBoxForms.SelectedIndex != 0)
            {
                string formName = comboBoxForms.Text;
                CreateClassMembers(formName);
                this.tabControl1.SelectedIndex = 1;
            }
            else
                System.Windows.Forms.MessageBox.Show(this.selectFormErrorMessage, "No Form Selected");
            
        }

        private void btnShowMenus_Click(object sender, System.EventArgs e)
        {
            if (comboBoxForms.SelectedIndex != 0)
                ShowMenus();
            else
                System.Windows.Forms.MessageBox.Show(this.selectFormErrorMessage, "No Form Selected");
        }

        /// <summary>
        /// Selects all the output and copies it to the clipboard, as label3 tells the user.
        /// </summary>
        private void txtResults_DoubleClick(object sender, System.EventArgs e)
        {
            this.txtResults.SelectAll();
            this.txtResults.Copy();
        }

        /// <summary>
        /// Writes the form's vui names below whatever the code view already holds, after the tab
        /// switch has had its chance to regenerate the class.
        /// </summary>
        private void btnShowVuis_Click(object sender, System.EventArgs e)
        {
            if (comboBoxForms.SelectedIndex != 0)
            {
                this.tabControl1.SelectedIndex = 1;
                ShowResults("");
                ShowResults("The following Vuis were found:");
                string formName = comboBoxForms.Text;
                ArrayList vuis = server_.GetListVui(formName);
                foreach (BMC.ARSystem.Vui currentVui in vuis)
                {
                    ShowResults(currentVui.Name);
                }
            }
            else
                System.Windows.Forms.MessageBox.Show(this.selectFormErrorMessage, "No Form Selected");

        }

        private void btnShowActiveLink_Click(object sender, System.EventArgs e)
        {
            if (comboBoxForms.SelectedIndex != 0)
            {
                // Switching tabs first may fire tabControl1_SelectedIndexChanged. That
                // regenerates the class, and the active link list is written under it.
                this.tabControl1.SelectedIndex = 1;
                ShowResults("");
                ShowResults("The following ActiveLinks were found:");
                string formName = comboBoxForms.Text;
                // Each item is written with ToString(), so the text shown depends on what the API
                // returns.
                ArrayList listActiveLink = server_.GetListActiveLink(formName);
                foreach (object currentActiveLink in listActiveLink)
                {
                    ShowResults(currentActiveLink.ToString());
                }
            }
            else
                System.Windows.Forms.MessageBox.Show(this.selectFormErrorMessage, "No Form Selected");
        }

        /// <summary>
        /// Lists the items of the menu named by the combo box's selected value in a message box.
        /// </summary>
        private void button1_Click(object sender, System.EventArgs e)
        {
            string returnMessage = "The following Menus were found" + Environment.NewLine;
            ArrayList list = server_.ExpandMenu(comboBoxForms.SelectedValue.ToString());
            foreach (BMC.ARSystem.MenuItem menuItem in list)
            {
                returnMessage = returnMessage + "Menu Item: " + menuItem.Label + Environment.NewLine;  						
            }
            MessageBox.Show(returnMessage);

        }

        /// <summary>
        /// Picking a real form enables the actions, clears old output, loads that form's fields and
        /// returns to the Choose Fields tab. Choosing the placeholder only disables the buttons.
        /// </summary>
        private void comboBoxForms_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (comboBoxForms.SelectedIndex != 0)
            {
                this.btnCreateClass.Enabled = true;                
                this.btnShowActiveLink.Enabled = true;
                this.btnShowVuis.Enabled = true;
                this.btnShowMenus.Enabled = true;
                this.txtResults.Text = string.Empty;
                AddFieldsToCheckBox(comboBoxForms.SelectedValue.ToString());
                this.tabControl1.SelectedIndex = 0;
            }
            else
                this.DisableButtons();
            
        }

        /// <summary>
        /// Runs on every switch to View Code, so the generated class always reflects the fields
        /// that are checked at that moment.
        /// </summary>
        private void tabControl1_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (this.tabControl1.SelectedIndex == 1)
                if (comboBoxForms.SelectedIndex != 0)
                    this.CreateClass(this.comboBoxForms.Text);
                else
                    System.Windows.Forms.MessageBox.Show(this.selectFormErrorMessage, "No Form Selected");

        }
        /// <summary>
        /// Sets every item in chkFields to checkedState, one index at a time.
        /// </summary>
        private void chkFieldsSelectItems(bool checkedState)
        {
            for (int intcounter = 0; intcounter < this.chkFields.Items.Count; intcounter++)
            {
                this.chkFields.SetItemChecked(intcounter, checkedState);
            }
        }
        #endregion Event Handlers

        /// <summary>
        /// Checks every field so that all of them are included in the generated code.
        /// </summary>
        private void linkSelectAll_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            chkFieldsSelectItems(true);
        }

        private void linkDeSelectAll_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            // Unchecks every field. Generating with none checked still writes the class frame,
            // with empty member, query and row-copy sections.
            chkFieldsSelectItems(false);
        }
    }
}
