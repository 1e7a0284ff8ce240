/*
 * Lets the options form import Ciiva settings from an earlier install by asking the client API for
 * that version's settings root and reloading the given preferences from its Ciiva subkey.
 */
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DXP;
using SupplierCiiva.Ciiva;

namespace SupplierCiiva
{
    internal class OptionsFormDataManagerSuppliersCiiva : OptionsFormDataManager
    {
        private readonly CiivaSupplierPreferences supplierPreferences;
        private readonly IClient client;

        public OptionsFormDataManagerSuppliersCiiva(CiivaSupplierPreferences supplierPreferences, IClient client)
        {
            this.supplierPreferences = supplierPreferences;
            this.client = client;
        }

        protected override void LoadSettingsFromPreviousVersionImpl(int previousVersionIndex)
        {
            var clientApi = IClientHelper.GetClientAPI(client);

            // Without a client API or a previous settings path, nothing is loaded and the current
            // preferences stay as they are.
            if (clientApi == null)
            {
                return;
            }
            string strPrevSettingPath = clientApi.GetPrevSettings_SpecialKey_SoftwareAltiumAppDXP(previousVersionIndex);
            if (string.IsNullOrEmpty(strPrevSettingPath))
            {
                return;
            }

            // Turns a root R into R\Preferences\IntegratedLibrary\Ciiva, which Load passes on to
            // GetProperty as the path.
            strPrevSettingPath += "\\Preferences\\IntegratedLibrary\\Ciiva";

            supplierPreferences.Load(strPrevSettingPath);
        }
    }
}
