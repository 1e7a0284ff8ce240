/*
 * Drives the supplier options page through its real controls and checks what it shows, what it
 * marks modified and what it saves. Each test instance points the settings folder variable at a
 * fresh temporary folder, and Store writes a preference there before Show builds the page. Dispose
 * clears the variables and deletes the folder. Private controls are reached by field name through
 * reflection, and clicks are made by invoking the protected mouse handlers at coordinates computed
 * from fixed header and row heights. Column and Checked read back only visible rows, so every
 * assert sees the lists after their filters apply.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DXP;
using Newtonsoft.Json;
using PartSource.Ciiva;
using SCH;
using SDKSupplier;
using SupplierCiiva.Ciiva;
using SupplierPreferences;
using Xunit;

namespace Backend.Tests
{
    /// <summary>
    /// Drives the options page as the host's options dialog does: the page is shown in a window,
    /// and clicks go to its controls. Needs X (Xvfb).
    /// </summary>
    public class OptionsPageTests : IDisposable
    {
        /// <summary>
        /// Pixel heights assumed for each tree list's header and rows; every click position is
        /// computed from them, so taller or shorter rows make clicks land on the wrong row.
        /// </summary>
        const int HeaderHeight = 19;
        const int RowHeight = 18;

        /// <summary>
        /// A new folder per test instance keeps saved settings from leaking from one test into the
        /// next.
        /// </summary>
        readonly string settingsFolder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        Form window;
        SupplierOptionsForm page;

        public OptionsPageTests()
        {
            // Set before any preference object is built, so every load and save in the test goes
            // to this folder.
            Environment.SetEnvironmentVariable(SupplierPreferences.SupplierPreferences.SettingsFolderVariable, settingsFolder);
        }

        public void Dispose()
        {
            // The window holds the page as a child control, so disposing the window disposes the
            // page as well.
            if (window != null) window.Dispose();
            Environment.SetEnvironmentVariable(SupplierPreferences.SupplierPreferences.SettingsFolderVariable, null);
            // Only the import test sets the previous-settings variable, but it is cleared here for
            // every test.
            Environment.SetEnvironmentVariable(Client.PreviousSettingsVariable, null);
            if (Directory.Exists(settingsFolder)) Directory.Delete(settingsFolder, true);
        }

        /// <summary>
        /// Starts from the default preference, not from whatever is on disk, applies the test's
        /// change and saves it, so Show then loads exactly this state.
        /// </summary>
        static void Store(Action<CiivaPreference> change)
        {
            var preferences = new CiivaSupplierPreferences(new Client());
            preferences.LoadFromString(JsonConvert.SerializeObject(CiivaPreference.GetDefaultPreference()));
            change(preferences.Preference);
            preferences.Save();
        }

        static Supplier CreateSupplier()
        {
            return (Supplier)new SupplierEntry().CreateSupplier(new Client());
        }

        void Show(Supplier supplier = null)
        {
            // A test may pass a supplier it already holds; otherwise a new one is created, and it
            // loads from the settings folder.
            page = (supplier ?? CreateSupplier()).GetOptionsPage().Form;
            page.Dock = DockStyle.Fill;
            window = new Form { Width = 1300, Height = 700 };
            window.Controls.Add(page);
            window.Show();
            // Processes pending window messages so the lists have laid out their rows and
            // ClientSize holds real sizes before any click.
            Application.DoEvents();
        }

        T Control<T>(string name)
        {
            // Fields are looked up by their exact names, misspellings included, such as
            // listCurencies; renaming a field on the page makes GetField return null and the test
            // fail with a null reference.
            return (T)page.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(page);
        }

        TreeList List(string name)
        {
            return Control<TreeList>(name);
        }

        static void Mouse(TreeList list, string method, int x, int y)
        {
            // Calls the protected Control handler directly with a single left click, as the window
            // would on a real click, without going through the message loop.
            typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(list, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });
        }

        /// <summary>
        /// Clicks the row's Enabled check box, the last column.
        /// </summary>
        static void ClickCheckBox(TreeList list, int row)
        {
            // y is the middle of the row: for row 0 it is 19 + 0 + 9 = 28, and for row 3 it is 19
            // + 54 + 9 = 82; x is 10 pixels inside the right edge.
            Mouse(list, "OnMouseDown", list.ClientSize.Width - 10, HeaderHeight + row * RowHeight + RowHeight / 2);
        }

        static void ClickHeader(TreeList list, int fromRight)
        {
            // Clicks at half the header height, 9, at the given distance from the right edge, so
            // which column is hit depends on column widths staying as they are.
            Mouse(list, "OnMouseUp", list.ClientSize.Width - fromRight, HeaderHeight / 2);
        }

        static string Column(TreeList list, string field, Func<object, bool> where = null)
        {
            // Skips hidden nodes, applies where to each node's Enabled value when it is given, and
            // joins the named field of the remaining nodes with commas; no rows give an empty
            // string.
            return string.Join(",", list.Nodes.Where(list.IsNodeVisible).Where(n => where == null || where(n.GetValue("Enabled"))).Select(n => n.GetValue(field)));
        }

        static string Checked(TreeList list)
        {
            return Column(list, "SupplierName", v => Equals(v, true));
        }

        [Fact]
        public void PageShowsTheStoredPreference()
        {
            Store(p =>
            {
                // One location is disabled and one supplier is kept; the page must show this as
                // stored without counting it as a change.
                p.OrderedLocations.Single(l => l.LocationName == "Americas").Enabled = false;
                p.SelectedSuppliers.RemoveAll(s => s.SupName != "Mouser");
                p.OrderedCurrencies.Single(c => c.CurrencyCode == "EUR").Enabled = false;
            });

            Show();

            Assert.Equal("Europe,Asia", Column(List("listLocations"), "Location", v => Equals(v, true)));
            Assert.DoesNotContain("EUR", Column(List("listCurencies"), "CurrencyCode", v => Equals(v, true)).Split(','));
            Assert.Equal("Farnell,Mouser,Verical", Column(List("listOfSuppliers"), "SupplierName"));
            Assert.Equal("Mouser", Checked(List("listOfSuppliers")));
            Assert.False(page.GetModified());
        }

        [Fact]
        public void CheckingALocationRebuildsTheSupplierList()
        {
            Store(p =>
            {
                p.OrderedLocations.Single(l => l.LocationName == "Americas").Enabled = false;
                p.SelectedSuppliers.RemoveAll(s => s.SupName != "Farnell");
            });
            Show();

            // Row 0 is the location disabled above; checking it widens the supplier list to five
            // names and changes which are checked, and the page now reports a change.
            ClickCheckBox(List("listLocations"), 0);

            var suppliers = List("listOfSuppliers");
            Assert.Equal("Digikey,Farnell,Mouser,Newark,Verical", Column(suppliers, "SupplierName"));
            Assert.Equal("Digikey,Farnell,Newark", Checked(suppliers));
            Assert.True(page.GetModified());
        }

        [Fact]
        public void CurrenciesAndLocationsMoveAndStopAtTheEnds()
        {
            Show();
            var currencies = List("listCurencies");
            // y = 19 + 18 + 5 = 42 falls in row 1 (pixels 37 to 54), so the second currency gets
            // focus before the move.
            Mouse(currencies, "OnMouseDown", 5, HeaderHeight + RowHeight + 5);

            Control<SimpleButton>("btnCurrencyDown").PerformClick();
            // After the first Down, the order and the focused node are checked; a second Down
            // leaves the first two unchanged, and Up then swaps them.
            Assert.Equal("AUD,USD,TWD", string.Join(",", Column(currencies, "CurrencyCode").Split(',').Take(3)));
            Assert.Equal(0, currencies.FocusedNode.Id);
            Control<SimpleButton>("btnCurrencyDown").PerformClick();
            Assert.StartsWith("AUD,USD", Column(currencies, "CurrencyCode"));
            Control<SimpleButton>("btnCurrencyUp").PerformClick();
            Assert.StartsWith("USD,AUD", Column(currencies, "CurrencyCode"));

            var locations = List("listLocations");
            // y = 19 + 36 + 5 = 60 falls in row 2, the last location, so Down leaves the order
            // alone and Up moves that row one place up.
            Mouse(locations, "OnMouseDown", 5, HeaderHeight + 2 * RowHeight + 5);
            Control<SimpleButton>("btnLocationDown").PerformClick();
            Assert.Equal("Americas,Europe,Asia", Column(locations, "Location"));
            Control<SimpleButton>("btnLocationUp").PerformClick();
            Assert.Equal("Americas,Asia,Europe", Column(locations, "Location"));
        }

        [Fact]
        public void AllSuppliersAreCheckedAndUnchecked()
        {
            Show();
            var suppliers = List("listOfSuppliers");

            Control<SimpleButton>("btnChackedAll").PerformClick();
            Assert.Equal("Digikey,Farnell,Mouser,Newark,Verical", Checked(suppliers));
            Control<SimpleButton>("btnUnChackedAll").PerformClick();
            Assert.Equal(string.Empty, Checked(suppliers));
        }

        [Fact]
        public void SupplierFiltersHideRows()
        {
            Show();
            var suppliers = List("listOfSuppliers");
            var name = Control<TextEdit>("textBoxSupplierNameFilter");

            name.Text = "m";
            Assert.Equal("Mouser", Column(suppliers, "SupplierName"));
            // Filter text containing an apostrophe is taken literally and matches no name.
            name.Text = "O'Brien";
            Assert.Equal(string.Empty, Column(suppliers, "SupplierName"));
            name.Text = string.Empty;

            // Each header click steps a filter through three states. The column 75 pixels from the
            // right shows one group of names, then the other, then all; the column 10 pixels from
            // the right shows checked, then unchecked, then all. The two filters combine, so one
            // click on the second column after two on the first leaves one name.
            ClickHeader(suppliers, 75);
            Assert.Equal("Digikey,Farnell,Mouser", Column(suppliers, "SupplierName"));
            ClickHeader(suppliers, 75);
            Assert.Equal("Newark,Verical", Column(suppliers, "SupplierName"));
            ClickHeader(suppliers, 10);
            Assert.Equal("Newark", Column(suppliers, "SupplierName"));
            ClickHeader(suppliers, 75);
            ClickHeader(suppliers, 10);
            Assert.Equal("Verical", Column(suppliers, "SupplierName"));
            ClickHeader(suppliers, 10);
            Assert.Equal("Digikey,Farnell,Mouser,Newark,Verical", Column(suppliers, "SupplierName"));
        }

        [Fact]
        public void OkSavesAndTheNextLoadShowsIt()
        {
            Show();
            // Row 3 is the fourth supplier, which is checked by default, so this click unchecks
            // it.
            ClickCheckBox(List("listOfSuppliers"), 3);

            // GetStateControls stands in for the host's OK and saves, so a supplier created
            // afterwards loads the change, both in its page and in its sub-supplier list.
            page.GetStateControls();
            window.Dispose();
            var next = CreateSupplier();
            Show(next);

            Assert.Equal("Digikey,Farnell,Mouser", Checked(List("listOfSuppliers")));
            Assert.Equal("Digikey,Farnell,Mouser", PluginTests.SubSuppliers(next));
        }

        [Fact]
        public void DefaultsRestoreAndSaveTheDefaultPreference()
        {
            // An empty selection is stored so that restoring defaults visibly changes the page.
            Store(p => p.SelectedSuppliers.Clear());
            Show();

            // Restores the default preference and saves it, which the new supplier created below
            // then loads.
            page.SetDefaultState();

            Assert.Equal("Digikey,Farnell,Mouser,Newark", Checked(List("listOfSuppliers")));
            Assert.Equal("Digikey,Farnell,Mouser,Newark", PluginTests.SubSuppliers(CreateSupplier()));
        }

        [Fact]
        public void ReadOnlyPageIgnoresClicks()
        {
            Show();
            page.SetReadOnlyState(true);

            // A read-only page must ignore this click, keep the check-all button disabled and
            // report no change.
            ClickCheckBox(List("listOfSuppliers"), 0);

            Assert.Equal("Digikey,Farnell,Mouser,Newark", Checked(List("listOfSuppliers")));
            Assert.False(Control<SimpleButton>("btnChackedAll").Enabled);
            Assert.False(page.GetModified());
        }

        [Fact]
        public void ImportLoadsAnEarlierInstallationsSettings()
        {
            // Built by hand and written in the earlier layout: a JSON object whose Settings entry
            // holds the preference as a JSON string, so the preference is serialized twice.
            var previous = new CiivaPreference();
            previous.OrderedLocations = CiivaSettings.DefaultLocations.ToList();
            previous.OrderedCurrencies = CiivaSettings.DefaultCurrencies;
            previous.SelectedSuppliers.Add(new Altium.Ciiva.Dto.Supplier { SupId = 21, SupName = "Verical" });
            // The file goes under the settings folder at the path given by the previous-settings
            // variable, with its backslashes as folder separators, followed by Preferences and
            // IntegratedLibrary.
            var file = Path.Combine(settingsFolder, "Software", "Host", "Previous", "Preferences", "IntegratedLibrary", "Ciiva.json");
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, JsonConvert.SerializeObject(new Dictionary<string, string> { { "Settings", JsonConvert.SerializeObject(previous) } }));
            Environment.SetEnvironmentVariable(Client.PreviousSettingsVariable, @"Software\Host\Previous");
            Show();

            // Importing only updates the data manager; SetStateControls then copies that data into
            // the controls, so only the supplier from the earlier file is checked.
            page.GetDataManager().LoadSettingsFromPreviousVersion(0);
            page.SetStateControls();

            Assert.Equal("Verical", Checked(List("listOfSuppliers")));
        }
    }
}
