// Plain stand-in for the host program's SupplierPreferences SDK: the settings store of a
// supplier and the base of its options page.
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using DXP;
using Newtonsoft.Json;

namespace SupplierPreferences
{
    /// <summary>
    /// Keeps properties per key path, one JSON file per key under the folder that the
    /// HOST_SETTINGS_DIR setting names (by default HostSettings in the user's application data).
    /// A null path is the current installation's key for the supplier. Enterprise options are the
    /// text of the file that HOST_ENTERPRISE_OPTIONS names, empty when it is unset.
    /// </summary>
    public abstract class SupplierPreferences
    {
        public const string SettingsFolderVariable = "HOST_SETTINGS_DIR";
        public const string EnterpriseOptionsVariable = "HOST_ENTERPRISE_OPTIONS";
        public const string CurrentInstallationKey = @"Software\Host\Current";

        protected SupplierPreferences(IClient client)
        {
        }

        public abstract string GetSupplierName();

        public abstract void Load(string path = null);

        public abstract void LoadFromString(string data);

        public abstract void Save();

        public string GetProperty(string path, string supplierName, string name, string defaultValue)
        {
            string value;
            return ReadKey(path ?? CurrentKey(supplierName)).TryGetValue(name, out value) ? value : defaultValue;
        }

        public void SetProperty(string name, string value)
        {
            var path = CurrentKey(GetSupplierName());
            var properties = ReadKey(path);
            properties[name] = value;
            var file = KeyFile(path);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, JsonConvert.SerializeObject(properties));
        }

        public string GetEnterpriseOptions()
        {
            var file = Environment.GetEnvironmentVariable(EnterpriseOptionsVariable);
            return string.IsNullOrEmpty(file) ? string.Empty : File.ReadAllText(file);
        }

        static string CurrentKey(string supplierName)
        {
            return CurrentInstallationKey + @"\Preferences\IntegratedLibrary\" + supplierName;
        }

        static string KeyFile(string path)
        {
            var folder = Environment.GetEnvironmentVariable(SettingsFolderVariable);
            if (string.IsNullOrEmpty(folder))
            {
                folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "HostSettings");
            }
            return Path.Combine(folder, path.Replace('\\', Path.DirectorySeparatorChar) + ".json");
        }

        static Dictionary<string, string> ReadKey(string path)
        {
            var file = KeyFile(path);
            return File.Exists(file)
                ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(file))
                : new Dictionary<string, string>();
        }
    }

    /// <summary>
    /// Base of a supplier's options page. The host shows it in its options dialog and calls the
    /// public methods, each of which runs the page's override; showing the page runs
    /// SetStateControlsImpl.
    /// </summary>
    public class SupplierOptionsForm : UserControl
    {
        readonly Label header = new Label { Dock = DockStyle.Top, Height = 44, TextAlign = System.Drawing.ContentAlignment.MiddleLeft };

        public SupplierOptionsForm()
        {
            Controls.Add(header);
        }

        public string Caption
        {
            get { return header.Text; }
            set { header.Text = value; }
        }

        public bool IsHeaderVisible
        {
            get { return header.Visible; }
            set { header.Visible = value; }
        }

        public void SetStateControls()
        {
            SetStateControlsImpl();
        }

        public void GetStateControls()
        {
            GetStateControlsImpl();
        }

        public void SetDefaultState()
        {
            SetDefaultStateImpl();
        }

        public bool GetModified()
        {
            return GetModifiedImpl();
        }

        public void SetReadOnlyState(bool readOnly)
        {
            SetReadOnly(readOnly);
        }

        public IOptionsFormDataManager GetDataManager()
        {
            return CreateDataManager();
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Visible && Parent != null && Parent.Visible)
            {
                SetStateControlsImpl();
            }
        }

        protected virtual void SetStateControlsImpl()
        {
        }

        protected virtual void GetStateControlsImpl()
        {
        }

        protected virtual void SetDefaultStateImpl()
        {
        }

        protected virtual bool GetModifiedImpl()
        {
            return false;
        }

        protected virtual void SetReadOnly(bool argReadOnly)
        {
        }

        protected virtual IOptionsFormDataManager CreateDataManager()
        {
            return null;
        }
    }
}
