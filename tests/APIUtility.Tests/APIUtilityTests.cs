/*
 * xUnit tests that drive the APIUtility window against the demo.xml server file on the single UI
 * thread. Each test arms a WinForms timer before the action that opens a modal dialog. The timer's
 * ticks run inside that dialog's message loop, where they fill in the dialog, or read it and then
 * close it. Parallel runs are turned off because every test shares Application.OpenForms and one
 * message queue. xUnit builds a new instance, and so a new window, for each test and disposes it
 * afterwards.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Code.Jalsavan.Tests
{
    // Drives APIUtility as Main does: the shown window's Load runs the Login dialog, and a
    // timer fills in and closes each modal dialog while it is open.
    public class APIUtilityTests : IDisposable
    {
        /// <summary>
        /// The file must sit beside the test assembly; its full path is what the stub Server loads
        /// as the server name.
        /// </summary>
        private static readonly string demoServer = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "demo.xml");
        private readonly APIUtility window = new APIUtility();

        public void Dispose()
        {
            window.Dispose();
        }

        /// <summary>
        /// Polls every 50 ms over a copy of the open forms and acts on the first one that match
        /// accepts. The timer is disposed before act runs, so act fires at most once. Ticks fire
        /// only while a message loop pumps, for example the modal loop of ShowDialog or
        /// MessageBox.Show. So this must be armed before the call that opens the dialog, and it
        /// does nothing until that loop starts.
        /// </summary>
        private static void WhenOpen(Predicate<Form> match, Action<Form> act)
        {
            Timer timer = new Timer();
            timer.Interval = 50;
            timer.Tick += delegate
            {
                foreach (Form form in new ArrayList(Application.OpenForms))
                {
                    if (match(form))
                    {
                        timer.Dispose();
                        act(form);
                        return;
                    }
                }
            };
            timer.Start();
        }

        /// <summary>
        /// Finds the Login text boxes by control name and clicks the accept button, which closes
        /// the dialog with OK. This only arms the timer; the caller must show the window
        /// afterwards.
        /// </summary>
        private static void LogInWith(string password)
        {
            WhenOpen(form => form is Login, form =>
            {
                form.Controls["txtServer"].Text = demoServer;
                form.Controls["txtUser"].Text = "Demo";
                form.Controls["txtPassword"].Text = password;
                ((Button)form.AcceptButton).PerformClick();
            });
        }

        // Caption and text of the next message box, which is closed once read.
        private static string[] NextMessageBox()
        {
            // The array comes back empty and is filled only when a later tick finds the box.
            // Callers must read it after the call that shows the box has returned.
            string[] box = new string[2];
            WhenOpen(form => form.GetType().Name == "MessageBoxForm", form =>
            {
                box[0] = form.Text;
                // The message text is read from the private msgbox_text field of the form type
                // named MessageBoxForm, so this depends on that field name.
                box[1] = (string)form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                form.Close();
            });
            return box;
        }

        /// <summary>
        /// Searches every nested control by Name and takes the first match. It throws
        /// IndexOutOfRangeException when nothing matches.
        /// </summary>
        private T Find<T>(string name) where T : Control
        {
            return (T)window.Controls.Find(name, true)[0];
        }

        private void LogIn()
        {
            // The timer must be armed before Show: Show raises Load, which opens the Login dialog
            // modally and blocks until it closes.
            LogInWith("demo");
            window.Show();
        }

        private void Choose(string formName)
        {
            ComboBox forms = Find<ComboBox>("comboBoxForms");
            // Setting SelectedIndex raises SelectedIndexChanged as a user's pick would. A name
            // that is not listed makes IndexOf give -1, which clears the selection.
            forms.SelectedIndex = forms.Items.IndexOf(formName);
        }

        private void ClickLink(string name)
        {
            LinkLabel link = Find<LinkLabel>(name);
            // OnLinkClicked is protected, so it is invoked by reflection with the label's first
            // link. This raises LinkClicked the way a mouse click would.
            typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(link, new object[] { new LinkLabelLinkClickedEventArgs(link.Links[0]) });
        }

        private ArrayList CheckedNames()
        {
            ArrayList names = new ArrayList();
            // Each item's text is the field's name, since Field.ToString returns Name.
            foreach (object field in Find<CheckedListBox>("chkFields").CheckedItems)
                names.Add(field.ToString());
            return names;
        }

        [Fact]
        public void LogInListsTheServersFormsSortedAfterThePlaceholder()
        {
            LogIn();

            Assert.Equal("BMC ARSystem .NET API Utility", window.Text);
            Assert.Equal(new object[] { "Choose a Form", "Sample:Assets", "Sample:Help Desk" }, new ArrayList(Find<ComboBox>("comboBoxForms").Items).ToArray());
            // Every action button stays disabled until a form is chosen.
            Assert.False(Find<Button>("btnCreateClass").Enabled);
            Assert.False(Find<Button>("btnShowMenus").Enabled);
            Assert.False(Find<Button>("btnShowActiveLink").Enabled);
            Assert.False(Find<Button>("btnShowVuis").Enabled);
        }

        [Fact]
        public void CancelledLogInClosesTheWindow()
        {
            WhenOpen(form => form is Login, form => ((Button)form.CancelButton).PerformClick());
            window.Show();

            // Cancelling during Load may either hide or dispose the window, so the test accepts
            // both.
            Assert.True(window.IsDisposed || !window.Visible);
        }

        [Fact]
        public void WrongPasswordShowsTheAuthenticationError()
        {
            LogInWith("wrong");
            // Also armed before Show: the error box opens after the Login dialog closes, still
            // inside Load.
            string[] box = NextMessageBox();
            window.Show();

            Assert.Equal("Authentication Error", box[0]);
            // Contains is used because the box text carries the exception's type name ahead of its
            // message.
            Assert.Contains("Exception: Authentication failed for user \"Demo\".", box[1]);
            Assert.True(window.IsDisposed || !window.Visible);
            // Takes the quit that Application.Exit posted, which would end the next modal loop.
            Application.DoEvents();
        }

        [Fact]
        public void ChoosingAFormListsItsDataFieldsAllChecked()
        {
            LogIn();
            // Prefilled so the last assert can show that choosing a form clears the results box.
            Find<TextBox>("txtResults").Text = "old output";
            Choose("Sample:Help Desk");

            // Only data fields are listed, eight here, and all of them start checked.
            Assert.Equal(new object[] { "Request ID", "Submitter", "Create Date", "Status", "Short Description", "Priority", "Work Log", "Hours_Spent" }, CheckedNames().ToArray());
            Assert.Equal(8, Find<CheckedListBox>("chkFields").Items.Count);
            Assert.True(Find<Button>("btnCreateClass").Enabled);
            Assert.True(Find<Button>("btnShowMenus").Enabled);
            Assert.True(Find<Button>("btnShowActiveLink").Enabled);
            Assert.True(Find<Button>("btnShowVuis").Enabled);
            Assert.Equal("", Find<TextBox>("txtResults").Text);
        }

        [Fact]
        public void SelectAllAndDeSelectAllCheckEveryField()
        {
            LogIn();
            Choose("Sample:Assets");

            ClickLink("linkDeSelectAll");
            Assert.Empty(CheckedNames());
            ClickLink("linkSelectAll");
            Assert.Equal(5, CheckedNames().Count);
        }

        [Fact]
        public void NextWritesTheClassForTheCheckedFields()
        {
            LogIn();
            // Armed before the tab switch: moving to tab 1 with no form chosen shows the No Form
            // Selected box.
            string[] box = NextMessageBox();
            Find<TabControl>("tabControl1").SelectedIndex = 1;
            Assert.Equal("No Form Selected", box[0]);

            Find<TabControl>("tabControl1").SelectedIndex = 0;
            Choose("Sample:Help Desk");
            CheckedListBox fields = Find<CheckedListBox>("chkFields");
            // Leaves only indices 3, 5 and 7 checked, which are Status, Priority and Hours_Spent
            // in the order asserted for this form.
            for (int ii = 0; ii < fields.Items.Count; ii++)
                fields.SetItemChecked(ii, ii == 3 || ii == 5 || ii == 7);
            Find<Button>("btnCreateClass").PerformClick();

            string code = Find<TextBox>("txtResults").Text;
            Assert.StartsWith("//class definition" + Environment.NewLine + "public class SampleHelpDesk" + Environment.NewLine, code);
            Assert.Contains("public SampleHelpDesk(string server, string username, string password)", code);
            Assert.Contains("public string Status;\t//Status [7] - SelectionField[0=New,1=Assigned,2=Closed]", code);
            Assert.Contains("public string Priority;\t//Priority [536870913] - SelectionField[10=Low,20=Medium,30=High]", code);
            // The member name drops the underscore (HoursSpent), while its comment keeps the field
            // name Hours_Spent and its id.
            Assert.Contains("public string HoursSpent;\t//Hours_Spent [536870915] - IntegerField" + Environment.NewLine, code);
            // Submitter was unchecked, so it appears nowhere in the output.
            Assert.DoesNotContain("Submitter", code);
            Assert.Contains("public SampleHelpDesk GetSampleHelpDesk(string whereClause)", code);
            Assert.Contains("SampleHelpDesk obj = new SampleHelpDesk(this.server, this.username, this.password);", code);
            Assert.DoesNotContain("new SampleHelpDesk()", code);
            Assert.DoesNotContain(" server.GetListEntryWithFields", code);
            Assert.Contains("public string SampleHelpDesk_Insert(SampleHelpDesk obj)", code);
            Assert.Contains("\tfieldValues[536870913] = obj.Priority;", code);
            Assert.Contains("public DataSet GetSampleHelpDeskList(string whereClause)", code);
            Assert.Contains("private string FixNull(object o) {", code);
        }

        [Fact]
        public void ShowMenusListsTheFormsMenus()
        {
            LogIn();
            Choose("Sample:Help Desk");
            // Armed after Choose and right before the click, so the box read is the one listing
            // the menus.
            string[] box = NextMessageBox();
            Find<Button>("btnShowMenus").PerformClick();

            string nl = Environment.NewLine;
            Assert.Equal("The following menus were found: " + nl + "Menu: Sample:Status Menu" + nl + "Menu: Sample:Priority Menu" + nl, box[1]);
        }

        [Fact]
        public void ClearEmptiesViewCode()
        {
            LogIn();
            Choose("Sample:Assets");
            ClickLink("linkDeSelectAll");
            // Switching to tab 1 with a form chosen writes the class into txtResults even when no
            // field is checked.
            Find<TabControl>("tabControl1").SelectedIndex = 1;
            Assert.Contains("public class SampleAssets", Find<TextBox>("txtResults").Text);

            Find<Button>("btnClear").PerformClick();
            Assert.Equal("", Find<TextBox>("txtResults").Text);
        }

        // Runs list with Sample:Help Desk chosen and no field checked, and gives View Code, whose
        // regenerated class must stand above what list wrote.
        private string ViewCodeAfter(Action list)
        {
            LogIn();
            Choose("Sample:Help Desk");
            ClickLink("linkDeSelectAll");
            list();
            // Processes pending messages so whatever list queued has run before the text is read.
            Application.DoEvents();
            string code = Find<TextBox>("txtResults").Text;
            Assert.StartsWith("//class definition" + Environment.NewLine + "public class SampleHelpDesk", code);
            return code;
        }

        [Fact]
        public void ShowActiveLinkListsThemUnderTheClass()
        {
            string nl = Environment.NewLine;
            // The list comes after the class's closing brace and one blank line.
            Assert.EndsWith("}" + nl + nl + "The following ActiveLinks were found:" + nl + "Sample:HD:SetSubmitter" + nl + "Sample:HD:CloseRequest" + nl,
                ViewCodeAfter(() => Find<Button>("btnShowActiveLink").PerformClick()));
        }

        [Fact]
        public void ShowVuisListsThemUnderTheClass()
        {
            string nl = Environment.NewLine;
            Assert.EndsWith("}" + nl + nl + "The following Vuis were found:" + nl + "Default Admin View" + nl + "Web View" + nl,
                ViewCodeAfter(() => Find<Button>("btnShowVuis").PerformClick()));
        }

        [Fact]
        public void PrintMenuPrintsTheItemUnderTheClass()
        {
            BMC.ARSystem.Server server = new BMC.ARSystem.Server();
            server.Login(demoServer, "Demo", "demo");
            // A separate stub Server, logged in to the same file, supplies the first item of
            // Sample:Status Menu to pass to PrintMenu.
            BMC.ARSystem.MenuItem open = (BMC.ARSystem.MenuItem)server.ExpandMenu("Sample:Status Menu")[0];

            string nl = Environment.NewLine;
            Assert.EndsWith("}" + nl + "   - Open" + nl + "2" + nl, ViewCodeAfter(() => window.PrintMenu(open, 2)));
        }

        [Fact]
        public void GetSelectionFieldValueGivesTheLabelsNumberOrMinusOne()
        {
            BMC.ARSystem.Server server = new BMC.ARSystem.Server();
            server.Login(demoServer, "Demo", "demo");
            BMC.ARSystem.Field status = server.GetField("Sample:Help Desk", 7);
            BMC.ARSystem.Field priority = server.GetField("Sample:Help Desk", 536870913);

            // A selection field maps a label to its number: Closed gives 2 and High gives 30. An
            // unknown label, an empty string or null each give -1. So does field 1, which is not a
            // selection field.
            Assert.Equal(2, window.GetSelectionFieldValue(status, "Closed"));
            Assert.Equal(30, window.GetSelectionFieldValue(priority, "High"));
            Assert.Equal(-1, window.GetSelectionFieldValue(priority, "Urgent"));
            Assert.Equal(-1, window.GetSelectionFieldValue(status, ""));
            Assert.Equal(-1, window.GetSelectionFieldValue(status, null));
            Assert.Equal(-1, window.GetSelectionFieldValue(server.GetField("Sample:Help Desk", 1), "New"));
        }

        [Fact]
        public void DateTimeToUnixTimeStampTruncatesSecondsSinceTheEpoch()
        {
            // Worked example: 1 minute 30.9 seconds after the epoch in UTC gives 90, because the
            // 900 ms are dropped.
            Assert.Equal(90, APIUtility.DateTimeToUnixTimeStamp(new DateTime(1970, 1, 1, 0, 1, 30, 900, DateTimeKind.Utc)));
        }
    }
}
