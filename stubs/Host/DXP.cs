// Plain stand-in for the host program's DXP SDK: the client, its API, transport sets, string
// lists, options pages and the options form data manager, as far as the plug-in uses them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace DXP
{
    public interface IClient
    {
    }

    public interface IClientAPI
    {
        string GetPrevSettings_SpecialKey_SoftwareAltiumAppDXP(int index);
    }

    /// <summary>
    /// The stand-in client. Earlier installations' settings keys come from the
    /// HOST_PREVIOUS_SETTINGS setting, separated by ';', the newest first.
    /// </summary>
    public class Client : IClient, IClientAPI
    {
        public const string PreviousSettingsVariable = "HOST_PREVIOUS_SETTINGS";

        public string GetPrevSettings_SpecialKey_SoftwareAltiumAppDXP(int index)
        {
            var keys = (Environment.GetEnvironmentVariable(PreviousSettingsVariable) ?? string.Empty).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            return index >= 0 && index < keys.Length ? keys[index] : string.Empty;
        }
    }

    public static class IClientHelper
    {
        public static IClientAPI GetClientAPI(IClient client)
        {
            return client as IClientAPI;
        }
    }

    /// <summary>
    /// A set of enumeration ordinals as the host hands it over.
    /// </summary>
    public interface ITransportSet
    {
        bool Contains(int ordinal);
    }

    public class TransportSet : ITransportSet
    {
        readonly HashSet<int> ordinals;

        public TransportSet(params int[] ordinals)
        {
            this.ordinals = new HashSet<int>(ordinals);
        }

        public bool Contains(int ordinal)
        {
            return ordinals.Contains(ordinal);
        }
    }

    public static class SetHelper<T>
    {
        /// <summary>
        /// The members among the first count ordinals of the set, as T values; a null set is empty.
        /// </summary>
        public static List<T> GetEnumSet(ITransportSet set, int count)
        {
            return Enumerable.Range(0, count)
                .Where(i => set != null && set.Contains(i))
                .Select(i => (T)Enum.ToObject(typeof(T), i))
                .ToList();
        }
    }

    public interface IStrings
    {
        int GetCount();

        string GetItem(int index);
    }

    public class ADStrings : IStrings
    {
        readonly List<string> items = new List<string>();

        public void Add(string item)
        {
            items.Add(item);
        }

        public int GetCount()
        {
            return items.Count;
        }

        public string GetItem(int index)
        {
            return items[index];
        }
    }

    public interface IOptionsPage
    {
        SupplierPreferences.SupplierOptionsForm Form { get; }
    }

    public class OptionsPage : IOptionsPage
    {
        public OptionsPage(SupplierPreferences.SupplierOptionsForm form)
        {
            Form = form;
        }

        public SupplierPreferences.SupplierOptionsForm Form { get; private set; }
    }

    public interface IOptionsFormDataManager
    {
        void LoadSettingsFromPreviousVersion(int previousVersionIndex);
    }

    public abstract class OptionsFormDataManager : IOptionsFormDataManager
    {
        public void LoadSettingsFromPreviousVersion(int previousVersionIndex)
        {
            LoadSettingsFromPreviousVersionImpl(previousVersionIndex);
        }

        protected abstract void LoadSettingsFromPreviousVersionImpl(int previousVersionIndex);
    }
}

namespace Altium.Controls
{
    /// <summary>
    /// The host's control styles; the stand-in has none to set up.
    /// </summary>
    public static class Style
    {
        public static void Init()
        {
        }
    }
}

namespace Altium.Controls.Tree
{
    /// <summary>
    /// The host's tree list: a DevExpress TreeList with a text shown when it is empty.
    /// </summary>
    public class ExTreeListControl : DevExpress.XtraTreeList.TreeList
    {
        public DevExpress.XtraTreeList.TreeList TreeList
        {
            get { return this; }
        }

        public object EmptyAction { get; set; }

        public System.Drawing.Font EmptyActionFont { get; set; }

        public string EmptyActionText { get; set; }

        public System.Drawing.Color EmptyColor { get; set; }

        public string EmptyText { get; set; }

        public System.Drawing.Color EmptyTextColor { get; set; }

        public System.Drawing.Font EmptyTextFont { get; set; }

        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            base.OnPaint(e);
            if (Nodes.Count == 0 && !string.IsNullOrEmpty(EmptyText))
            {
                System.Windows.Forms.TextRenderer.DrawText(e.Graphics, EmptyText, EmptyTextFont ?? Font, ClientRectangle, EmptyTextColor,
                    System.Windows.Forms.TextFormatFlags.HorizontalCenter | System.Windows.Forms.TextFormatFlags.VerticalCenter);
            }
        }
    }
}
