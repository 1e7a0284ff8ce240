/*
 * Provides the options page where the user orders and enables the search locations and currencies
 * and picks which suppliers to use, all stored in the CiivaSupplierPreferences object given to the
 * constructor. The constructor builds the three tree lists' columns and editors in code.
 * SetStateControlsImpl then loads working copies of the stored lists into the controls, and
 * GetStateControlsImpl writes the on-screen state back and saves it. Toggling a location rebuilds
 * the supplier list from CiivaSettings.GetSuppliersByLocations while keeping earlier checks. The
 * supplier list is filtered by a name text box and by clicking the Verified and Enabled headers,
 * which cycle three-state filters that are combined into one filter string.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Altium.Ciiva;
using Altium.Ciiva.Dto;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Data;
using DevExpress.XtraTreeList.Nodes;
using DXP;
using PartSource.Ciiva;
using PartSource.Ciiva.Settings;
using SupplierPreferences;

namespace SupplierCiiva.Ciiva
{
	public partial class CiivaOptionsForm : SupplierOptionsForm
	{
		/// <summary>
		/// Field names of the supplier columns. The "Enabled" name is also the field name of the
		/// currency and location check columns, so CFieldSupplierEnabled reads the check cell in
		/// all three lists.
		/// </summary>
		private const string CFieldSupplierSupplierId = "SupId";
		private const string CFieldSupplierSupplierName = "SupplierName";
		private const string CFieldSupplierVerified = "Verified";
		private const string CFieldSupplierEnabled = "Enabled";

		/// <summary>
		/// Supplies the initial lists and receives the saved ones; _client is only passed on to the
		/// data manager.
		/// </summary>
		private readonly CiivaSupplierPreferences _supplierPreferences;
		private readonly IClient _client;

		/// <summary>
		/// Columns are created in InitializeControls, not by the designer, and are filled by
		/// position in the AppendNode calls, so column order must match the value arrays.
		/// </summary>
		private TreeListColumn _colLocationName;
		private TreeListColumn _colLocationEnabled;

		private TreeListColumn _colCurrencyName;
		private TreeListColumn _colCurrencyEnabled;

		private TreeListColumn _colSupllierName;
		private TreeListColumn _colSupllierId;
		private TreeListColumn _colSupllierEnabled;
		private TreeListColumn _colSupllierPrefered;

		/// <summary>
		/// Check editors drawn with the DPI-dependent pictures from _workingImages; the picture
		/// editor shows the preferred-supplier mark.
		/// </summary>
		private RepositoryItemCheckEdit _itemSupplierEnabledCheckEditor;
		private RepositoryItemCheckEdit _itemCurrencyEnabledCheckEditor;
		private RepositoryItemCheckEdit _itemLocationEnabledCheckEditor;
		private RepositoryItemPictureEdit _itemPictureEditor;

		/// <summary>
		/// Working lists edited by the move buttons and check boxes; the stored preferences change
		/// only when GetStateControlsImpl or SetDefaultStateImpl assigns them.
		/// </summary>
		private List<CurrencyOrder> _currenciesList;
		private List<LocationOrder> _locationList;

		/// <summary>
		/// Filter string last applied by UpdateSupplierFilter, kept so the filter-changed handler
		/// can tell this form's own filter from one set elsewhere.
		/// </summary>
		private string _lastSupplierFilter = string.Empty;
		/// <summary>
		/// Header filters: null means no filter, true and false filter on the Verified or Enabled
		/// value; cycled by ToggleBoolFilter.
		/// </summary>
		private bool? _isVerifiedSupplierFilter = null;
		private bool? _isEnabledSupplierFilter = null;
		/// <summary>
		/// Set only while ClearSupplierFilter runs, so the filter-changed event it causes is
		/// ignored.
		/// </summary>
		private bool _isStoreSupplierFilter = false;

		/// <summary>
		/// Set by DPI in InitializeControls; by the designer keys, index 0 is the preferred mark, 1
		/// the checked box and 2 the unchecked box.
		/// </summary>
		private System.Windows.Forms.ImageList _workingImages;

		/// <summary>
		/// The order matters: InitializeComponent creates the controls and image lists that
		/// InitializeControls uses, and the editor events can only be attached after
		/// InitializeControls has created the editors.
		/// </summary>
		public CiivaOptionsForm(CiivaSupplierPreferences supplierPreferences, IClient client)
		{
			_supplierPreferences = supplierPreferences;
			_client = client;

			InitializeComponent();

			InitializeControls();

			_itemSupplierEnabledCheckEditor.EditValueChanged += itemSupplierCheckEditor_EditValueChanged;
			_itemCurrencyEnabledCheckEditor.EditValueChanged += itemCurrencyCheckEditor_EditValueChanged;
			_itemLocationEnabledCheckEditor.EditValueChanged += itemLocationCheckEditor_EditValueChanged;

			// Each currency row gets its flag image from the state image list by currency code.
			listCurencies.TreeList.GetStateImage += GetStateCurrencyImage;

			// The designer turns the header on; it is hidden here for this page.
			IsHeaderVisible = false;
		}

		/// <summary>
		/// Tag is the CurrencyOrder attached in RefreshListCurencies; an unknown code gives index
		/// -1.
		/// </summary>
		private void GetStateCurrencyImage(object sender, GetStateImageEventArgs e)
		{
			e.NodeImageIndex = GetCurrencyImageIndexByCode(((CurrencyOrder)e.Node.Tag).CurrencyCode);
		}

		/// <summary>
		/// Moves the focused currency one row up; the designer attaches this handler to the button
		/// captioned "Move Up".
		/// </summary>
		private void btnCurrencyUp_Click(object sender, EventArgs e)
		{
			MoveCurrencyNode(-1);
		}

		private void btnCurrencyDown_Click(object sender, EventArgs e)
		{
			MoveCurrencyNode(+1);
		}

		private void btnChackedAll_Click(object sender, EventArgs e)
		{
			CheckAllSuppliers();
		}

		private void btnUnChackedAll_Click(object sender, EventArgs e)
		{
			UnCheckAllSuppliers();
		}

		private void btnLocationUp_Click(object sender, EventArgs e)
		{
			MoveLocationNode(-1);
		}

		private void btnLocationDown_Click(object sender, EventArgs e)
		{
			MoveLocationNode(+1);
		}

		/// <summary>
		/// The data manager gets the same preferences and client as the form.
		/// </summary>
		protected override IOptionsFormDataManager CreateDataManager()
		{
			return new OptionsFormDataManagerSuppliersCiiva(_supplierPreferences, _client);
		}

		/// <summary>
		/// Compares the working lists and the currently checked suppliers with the stored
		/// preference; a difference in any one of the three reports the page as modified.
		/// </summary>
		protected override bool GetModifiedImpl()
		{
			// проверка изменения состояния контролов на экране с текущим состоянием
			bool locationModified = !CiivaPreference.IsEqualsLocations(_locationList, _supplierPreferences.Preference.OrderedLocations);
			bool currenciesModified = !CiivaPreference.IsEqualsCurrencies(_currenciesList, _supplierPreferences.Preference.OrderedCurrencies);
			bool suppliersModified = !CiivaPreference.IsEqualsSuppliers(GetSelectedSuppliers(), _supplierPreferences.Preference.SelectedSuppliers);

			return locationModified || currenciesModified || suppliersModified;
		}

		/// <summary>
		/// Base state first, then the lists are rebuilt from the preferences, which discards
		/// unsaved edits in the working lists.
		/// </summary>
		protected override void SetStateControlsImpl()
		{
			base.SetStateControlsImpl();

			InitDataControls();
		}

		/// <summary>
		/// Writes the working lists and checked suppliers into the preference object, then saves
		/// them to the settings file.
		/// </summary>
		protected override void GetStateControlsImpl()
		{
			base.GetStateControlsImpl();

			// Получение текущих выбранных параметров с контролов и складирование в настройках программы

			_supplierPreferences.Preference.OrderedLocations = _locationList.Clone();
			_supplierPreferences.Preference.OrderedCurrencies = _currenciesList.Clone();
			_supplierPreferences.Preference.SelectedSuppliers = GetSelectedSuppliers();

			// Сохранение установленных опций в файле настроек
			_supplierPreferences.Save();
		}

		/// <summary>
		/// Defaults replace the stored values, the controls are rebuilt from them, and the result
		/// is saved at once.
		/// </summary>
		protected override void SetDefaultStateImpl()
		{
			CiivaPreference defPreference = CiivaPreference.GetDefaultPreference();

			_supplierPreferences.Preference.OrderedLocations = defPreference.OrderedLocations;
			_supplierPreferences.Preference.OrderedCurrencies = defPreference.OrderedCurrencies;
			_supplierPreferences.Preference.SelectedSuppliers = defPreference.SelectedSuppliers;

			SetStateControlsImpl();

			_supplierPreferences.Save();
		}

		/// <summary>
		/// Устанавливает режим запрета или разрешения редактирования в компонентах
		/// </summary>
		/// <param name="argReadOnly"></param>
		protected override void SetReadOnly(bool argReadOnly)
		{
			base.SetReadOnly(argReadOnly);

			// Only the lists and the six buttons are locked; the name filter box and header clicks
			// keep working, so filtering stays available in read-only mode.
			listOfSuppliers.OptionsBehavior.ReadOnly = argReadOnly;
			listCurencies.OptionsBehavior.ReadOnly = argReadOnly;
			listLocations.OptionsBehavior.ReadOnly = argReadOnly;

			btnChackedAll.Enabled = !argReadOnly;
			btnUnChackedAll.Enabled = !argReadOnly;
			btnCurrencyDown.Enabled = !argReadOnly;
			btnCurrencyUp.Enabled = !argReadOnly;
			btnLocationDown.Enabled = !argReadOnly;
			btnLocationUp.Enabled = !argReadOnly;
		}

		/// <summary>
		/// Collects the Supplier tag of each root node whose Enabled cell is true; a null cell
		/// counts as unchecked. All nodes are appended without a parent, so root nodes are the
		/// whole list.
		/// </summary>
		private List<Supplier> GetSelectedSuppliers()
		{
			var currentSelectedSuppliers = new List<Supplier>();

			var allNodes = listOfSuppliers.Nodes.ToList();
			foreach (TreeListNode node in allNodes)
			{
				var nodeEnabled = node.GetValue(CFieldSupplierEnabled);
				if (nodeEnabled != null && (bool)nodeEnabled)
				{
					currentSelectedSuppliers.Add((Supplier)node.Tag);
				}
			}

			return currentSelectedSuppliers;
		}

		/// <summary>
		/// Returns the LocationOrder tags of the checked location rows; FullRefreshSupplierList
		/// passes them to CiivaSettings to get the suppliers to show.
		/// </summary>
		private List<LocationOrder> GetSelectedLocations()
		{
			var result = new List<LocationOrder>();

			var allNodes = listLocations.Nodes.ToList();
			foreach (TreeListNode node in allNodes)
			{
				var nodeEnabled = node.GetValue(CFieldSupplierEnabled);
				if (nodeEnabled != null && (bool)nodeEnabled)
				{
					result.Add((LocationOrder)node.Tag);
				}
			}

			return result;
		}

		#region Control Events

		private void itemSupplierCheckEditor_EditValueChanged(object sender, EventArgs e)
		{
			// необходимо, что бы значение передавалось в модель таблицы без ожидания потери фокуса текущей ячейкой
			listOfSuppliers.TreeList.PostEditor();
		}

		private void itemCurrencyCheckEditor_EditValueChanged(object sender, EventArgs e)
		{
			// необходимо, что бы значение передавалось в модель таблицы без ожидания потери фокуса текущей ячейкой
			listCurencies.TreeList.PostEditor();

			// The tree list holds the same CurrencyOrder objects as _currenciesList, so copying
			// the posted value into the tag updates the working list that GetModifiedImpl
			// compares.
			TreeListNode currentNode = listCurencies.FocusedNode;
			if (currentNode == null) return;

			object nodeOrderState = currentNode.GetValue(CFieldSupplierEnabled);

			if (nodeOrderState != null)
				((CurrencyOrder)currentNode.Tag).Enabled = (bool)nodeOrderState;
		}

		private void itemLocationCheckEditor_EditValueChanged(object sender, EventArgs e)
		{
			// необходимо, что бы значение передавалось в модель таблицы без ожидания потери фокуса текущей ячейкой
			listLocations.TreeList.PostEditor();

			// Same mirroring as for currencies, into the LocationOrder tag.
			TreeListNode currentNode = listLocations.FocusedNode;
			if (currentNode == null) return;

			object nodeOrderState = currentNode.GetValue(CFieldSupplierEnabled);

			if (nodeOrderState != null)
				((LocationOrder)currentNode.Tag).Enabled = (bool)nodeOrderState;

			// Сразу же перестроить список поставщиков
			FullRefreshSupplierList(true);
		}

		/// <summary>
		/// Only the cell values change; tags are untouched, and GetSelectedSuppliers reads these
		/// cells later.
		/// </summary>
		private void UnCheckAllSuppliers()
		{
			// Снятие с всех позиций в списке поставщиков галочек
			var allNodes = listOfSuppliers.Nodes.ToList();
			foreach (TreeListNode node in allNodes)
			{
				node.SetValue(CFieldSupplierEnabled, false);
			}
		}

		private void CheckAllSuppliers()
		{
			// Установка на все позиции в списке поставщиков галочек
			var allNodes = listOfSuppliers.Nodes.ToList();
			foreach (TreeListNode node in allNodes)
			{
				node.SetValue(CFieldSupplierEnabled, true);
			}
		}

		/// <summary>
		/// Returns below zero when the row is already at the edge, and then nothing is refreshed;
		/// otherwise the list is rebuilt in the new order and the moved row is focused again.
		/// </summary>
		private void MoveCurrencyNode(int direction)
		{
			//Делает смещение нода вверх/вниз и позиционируется на ноде курсором
			int newOrder = MoveCurrencyItem(direction);

			if (newOrder >= 0)
			{
				RefreshListCurencies();
				listCurencies.FocusedNode = listCurencies.Nodes[newOrder];
			}
		}

		/// <summary>
		/// Uses the node Id as the row position, which holds because the list is rebuilt in Order
		/// sequence, and the returned Order equals the row only when Orders run 0..n-1. The focused
		/// item and its neighbour swap Order values: focused at row 2 with Order 2 and direction -1
		/// gives it Order 1, the row-1 item gets Order 2, and 1 is returned. With no focused node
		/// or a tag that is not a CurrencyOrder, the result stays 0.
		/// </summary>
		private int MoveCurrencyItem(int direction)
		{
			int newOrder = 0;

			var currentNode = listCurencies.TreeList.FocusedNode;
			if (currentNode != null)
			{
				var currentOrder = currentNode.Id;

				if (currentOrder == 0 && direction < 0)
					return -1;

				if (currentOrder == listCurencies.Nodes.Count - 1 && direction > 0)
					return -1;

				var currentCurrency = currentNode.Tag as CurrencyOrder;
				if (currentCurrency != null)
				{
					currentCurrency.Order += direction;
					currentOrder = currentOrder + direction;
					newOrder = currentCurrency.Order;

					var secondNode = listCurencies.TreeList.Nodes[currentOrder];
					if (secondNode != null)
					{
						var secondCurrency = secondNode.Tag as CurrencyOrder;
						if (secondCurrency != null)
						{
							secondCurrency.Order = secondCurrency.Order - direction;
						}
					}
				}
			}

			return newOrder;
		}

		/// <summary>
		/// Same flow as MoveCurrencyNode for the location list.
		/// </summary>
		private void MoveLocationNode(int direction)
		{
			//Делает смещение нода вверх/вниз и позиционируется на ноде курсором
			int newOrder = MoveLocationItem(direction);

			if (newOrder >= 0)
			{
				RefreshListLocations();
				listLocations.FocusedNode = listLocations.Nodes[newOrder];
			}
		}

		/// <summary>
		/// Same swap of Order values as MoveCurrencyItem, applied to LocationOrder tags; for
		/// example, focused row 0 with direction +1 gets Order 1 and the row-1 item gets Order 0.
		/// </summary>
		private int MoveLocationItem(int direction)
		{
			int newOrder = 0;

			var currentNode = listLocations.TreeList.FocusedNode;
			if (currentNode != null)
			{
				var currentOrder = currentNode.Id;

				if (currentOrder == 0 && direction < 0)
					return -1;

				if (currentOrder == listLocations.Nodes.Count - 1 && direction > 0)
					return -1;

				var currentLocation = currentNode.Tag as LocationOrder;
				if (currentLocation != null)
				{
					currentLocation.Order += direction;
					currentOrder = currentOrder + direction;
					newOrder = currentLocation.Order;

					var secondNode = listLocations.TreeList.Nodes[currentOrder];
					if (secondNode != null)
					{
						var secondLocation = secondNode.Tag as LocationOrder;
						if (secondLocation != null)
						{
							secondLocation.Order = secondLocation.Order - direction;
						}
					}
				}
			}

			return newOrder;
		}
		#endregion

		#region Functions

		/// <summary>
		/// Locations are loaded first because the supplier list is built from the checked
		/// locations. The list is built unchecked, then each saved supplier is found by SupId and
		/// checked. Saved suppliers not offered for the current locations get no row, so
		/// GetSelectedSuppliers will not return them.
		/// </summary>
		private void InitDataControls()
		{
			_locationList = _supplierPreferences.Preference.OrderedLocations.Clone();

			RefreshListLocations();

			_currenciesList = _supplierPreferences.Preference.OrderedCurrencies.Clone();

			RefreshListCurencies();

			FullRefreshSupplierList(false);
			var suppIdColumn = listOfSuppliers.Columns[CFieldSupplierSupplierId];
			foreach (var item in _supplierPreferences.Preference.SelectedSuppliers)
			{
				// The hidden SupId column is the match key, so a supplier is found even if its
				// name or order changed.
				var supplierNode = listOfSuppliers.Nodes.FirstOrDefault(n => Equals(item.SupId, n.GetValue(suppIdColumn)));
				if (supplierNode != null)
				{
					supplierNode.SetValue(CFieldSupplierEnabled, true);
				}
			}
		}

		/// <summary>
		/// Rebuilds the list in Order sequence; code and enabled flag fill the two columns by
		/// position, and the CurrencyOrder object itself goes into Tag.
		/// </summary>
		void RefreshListCurencies()
		{
			listCurencies.Nodes.Clear();

			var orderByCurency = _currenciesList.OrderBy(c => c.Order);

			foreach (var currency in orderByCurency)
			{
				listCurencies.TreeList.AppendNode(new object[] { currency.CurrencyCode, currency.Enabled }, null, currency);
			}
		}

		/// <summary>
		/// With isRestoreSelection, the old rows and checks are recorded first. The new list,
		/// sorted by name, starts all unchecked; then a supplier that was listed before gets back
		/// its old check, and one that was not listed before is checked. Example: old rows A
		/// (checked) and B (unchecked), a new location adds C: result A checked, B unchecked, C
		/// checked. Without it, every row stays unchecked.
		/// </summary>
		private void FullRefreshSupplierList(bool isRestoreSelection)
		{
			List<Supplier> supplierSource = null;
			List<Supplier> selectedSuppliers = null;

			if (isRestoreSelection)
			{
				// Сохранение выделенных в гриде поставщиков для последующего восстановления

				supplierSource = new List<Supplier>();
				selectedSuppliers = new List<Supplier>();
				var currentSuppliersNodes = listOfSuppliers.Nodes.ToList();
				foreach (TreeListNode node in currentSuppliersNodes)
				{
					var supplier = (Supplier)node.Tag;
					supplierSource.Add(supplier);
					var nodeEnabled = node.GetValue(CFieldSupplierEnabled);
					if (nodeEnabled != null && (bool)nodeEnabled)
					{
						selectedSuppliers.Add(supplier);
					}
				}
			}

			var locations = GetSelectedLocations();

			var newSupplierList = CiivaSettings.GetSuppliersByLocations(locations).OrderBy(c => c.SupName);

			listOfSuppliers.Nodes.Clear();

			foreach (var supplier in newSupplierList)
			{
				// Values by column position: SupId, SupName, the preferred image or null (shown as
				// the picture editor's blank NullText), and Enabled set to false.
				listOfSuppliers.TreeList.AppendNode(new object[]
				 {
					 supplier.SupId, 
					 supplier.SupName, 
					 supplier.IsPreferred ? _workingImages.Images[0] : null, 
					 false
				 }, null, supplier);                
			}

			// Восстановление выделенных поставщиков
			if (isRestoreSelection)
			{
				// Matching is by SupId from the hidden column, not by object identity, because the
				// new list may hold new Supplier objects.
				var supplierIdColumn = listOfSuppliers.Columns[CFieldSupplierSupplierId];

				var newNodes = listOfSuppliers.Nodes.ToList();

				foreach (var node in newNodes)
				{
					// Выделение среди текущего списка поставщиков поставщиков из прошлого списка для устранения отображения изменения в списке из-за перестройки
					Supplier nodeSupplier = null;
					{
						var nodeSupplierId = node.GetValue(supplierIdColumn);
						nodeSupplier = supplierSource.FirstOrDefault(c => Equals(c.SupId, nodeSupplierId));
						if (nodeSupplier != null)
						{
							// Поиск среди ранее выделенных поставщиков выделенного в прошлый проход
							nodeSupplier = selectedSuppliers.FirstOrDefault(c => Equals(c.SupId, nodeSupplierId));
							if (nodeSupplier != null)
							{
								// Вернуть состояние включения из прошлого списка
								node.SetValue(CFieldSupplierEnabled, true);
							}
						}
						else
						{
							// Возможно добавлен новый элемент, включить признак из прошлых обновлений списка
							node.SetValue(CFieldSupplierEnabled, true);
						}
					}
				}
			}
		}

		/// <summary>
		/// Same rebuild as RefreshListCurencies, with location name and enabled flag and the
		/// LocationOrder as Tag.
		/// </summary>
		void RefreshListLocations()
		{
			listLocations.Nodes.Clear();

			var orderByLocation = _locationList.OrderBy(c => c.Order);

			foreach (var location in orderByLocation)
			{
				listLocations.TreeList.AppendNode(new object[] { location.LocationName, location.Enabled }, null, location);
			}
		}

		/// <summary>
		/// At 192 DPI or more, the 32x32 image lists are used, including for currency flags;
		/// otherwise the 16x16 lists. All three check editors share the chosen checked and
		/// unchecked pictures.
		/// </summary>
		private void InitializeControls()
		{
			using (var g = this.CreateGraphics())
			{
				if (g.DpiX >= 192)
				{
					_workingImages = imagesHightDPI;
					listCurencies.StateImageList = imageCurrenciesHiDPI;
				}
				else
				{
					_workingImages = images;
					listCurencies.StateImageList = imageCurrencies;
				}
			}

			_itemSupplierEnabledCheckEditor = new RepositoryItemCheckEdit
			{
				PictureChecked = _workingImages.Images[1],
				PictureUnchecked = _workingImages.Images[2],
				PictureGrayed = null,
				CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.UserDefined
			};

			_itemCurrencyEnabledCheckEditor = new RepositoryItemCheckEdit
			{
				PictureChecked = _workingImages.Images[1],
				PictureUnchecked = _workingImages.Images[2],
				PictureGrayed = null,
				CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.UserDefined
			};

			_itemLocationEnabledCheckEditor = new RepositoryItemCheckEdit
			{
				PictureChecked = _workingImages.Images[1],
				PictureUnchecked = _workingImages.Images[2],
				PictureGrayed = null,
				CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.UserDefined
			};

			_itemPictureEditor = new RepositoryItemPictureEdit
			{
				BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder,
				Name = "repositoryItemPictureEditor",
				SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Clip,
				NullText = " "
			};

			// Filtering is turned on for the supplier list, but the built-in filter editor and MRU
			// list are off, so filters come from the custom header clicks and name box.
			listOfSuppliers.TreeList.RepositoryItems.AddRange(new RepositoryItem[] { _itemSupplierEnabledCheckEditor, _itemPictureEditor });
			listOfSuppliers.TreeList.OptionsBehavior.EnableFiltering = true;
			listOfSuppliers.TreeList.OptionsFilter.AllowFilterEditor = false;
			listOfSuppliers.TreeList.OptionsFilter.AllowMRUFilterList = false;
			listOfSuppliers.TreeList.ColumnFilterChanged += HandleSupplierListColumnFilterChanged;
			listOfSuppliers.TreeList.MouseUp += HandleSupplierListMouseUp;

			listCurencies.TreeList.RepositoryItems.AddRange(new RepositoryItem[] { _itemCurrencyEnabledCheckEditor });
			listCurencies.TreeList.OptionsBehavior.EnableFiltering = true;
			listCurencies.TreeList.OptionsFilter.AllowFilterEditor = false;

			listLocations.TreeList.RepositoryItems.AddRange(new RepositoryItem[] { _itemLocationEnabledCheckEditor });
			listLocations.TreeList.OptionsBehavior.EnableFiltering = true;
			listLocations.TreeList.OptionsFilter.AllowFilterEditor = false;

			#region colSupllierId

			// Hidden column that holds SupId so rows can be matched by id in InitDataControls and
			// FullRefreshSupplierList.
			_colSupllierId = new TreeListColumn
				 {
					 Caption = CFieldSupplierSupplierId,
					 FieldName = CFieldSupplierSupplierId,
					 MinWidth = 50,
					 Name = "colSupllierId",
					 Visible = false
				 };

			_colSupllierId.OptionsColumn.AllowEdit = false;
			_colSupllierId.OptionsColumn.ReadOnly = true;
			_colSupllierId.OptionsColumn.AllowSort = false;
			_colSupllierId.OptionsFilter.AllowFilter = false;
			_colSupllierId.UnboundType = UnboundColumnType.String;
			#endregion

			#region colSupllierName

			_colSupllierName = new TreeListColumn
				 {
					 Caption = "Supplier",
					 FieldName = CFieldSupplierSupplierName,
					 MinWidth = 50,
					 Name = "colSupllierName",
					 Visible = true,
					 VisibleIndex = 0
				 };

			_colSupllierName.OptionsColumn.AllowEdit = false;
			_colSupllierName.OptionsColumn.ReadOnly = true;
			_colSupllierName.OptionsColumn.AllowSort = true;
			_colSupllierName.OptionsFilter.AllowFilter = false;
			_colSupllierName.UnboundType = UnboundColumnType.String;

			#endregion

			#region colPrefered

			// Shows the preferred image; the column is read-only, and its value being an image or
			// null is what the Verified filter tests.
			_colSupllierPrefered = new TreeListColumn
				 {
					 Caption = CFieldSupplierVerified,
					 FieldName = CFieldSupplierVerified,
					 Name = "colSupllierPrefered",
					 Visible = true,
					 VisibleIndex = 1,
					 MinWidth = 50,
					 UnboundType = UnboundColumnType.Boolean,
					 ColumnEdit = _itemPictureEditor
				 };

			_colSupllierPrefered.OptionsFilter.AllowFilter = false;
			_colSupllierPrefered.OptionsFilter.AllowAutoFilter = true;
			_colSupllierPrefered.OptionsColumn.AllowSort = false;
			_colSupllierPrefered.OptionsColumn.FixedWidth = true;
			_colSupllierPrefered.OptionsColumn.AllowEdit = false;
			_colSupllierPrefered.OptionsFilter.ShowEmptyDateFilter = false;
			_colSupllierPrefered.Width = 50;
			#endregion

			#region colSupllierEnabled

			_colSupllierEnabled = new TreeListColumn
			{
				Caption = CFieldSupplierEnabled,
				FieldName = CFieldSupplierEnabled,
				Name = "colSupllierEnabled",
				Visible = true,
				VisibleIndex = 2,
				MinWidth = 50,
				UnboundType = UnboundColumnType.Boolean,
				ColumnEdit = _itemSupplierEnabledCheckEditor
			};

			_colSupllierEnabled.OptionsFilter.AllowFilter = false;
			_colSupllierEnabled.OptionsFilter.AllowAutoFilter = true;
			_colSupllierEnabled.OptionsColumn.AllowSort = false;
			_colSupllierEnabled.OptionsColumn.FixedWidth = true;
			_colSupllierEnabled.OptionsFilter.ShowEmptyDateFilter = false;
			_colSupllierEnabled.Width = 50;
			#endregion

			listOfSuppliers.Columns.AddRange(new[] { _colSupllierId, _colSupllierName, _colSupllierPrefered, _colSupllierEnabled });

			_itemSupplierEnabledCheckEditor.AutoHeight = false;
			_itemSupplierEnabledCheckEditor.Name = "ItemSupplierEnabledCheckEditor";

			// The name column takes the list width minus the check column, measured when the form
			// is built.
			_colSupllierName.Width = listOfSuppliers.Width - _colSupllierEnabled.Width;

			#region colCurrencyName

			_colCurrencyName = new TreeListColumn
				 {
					 Caption = "Currency",
					 FieldName = "CurrencyCode",
					 MinWidth = 50,
					 Name = "colCurrencyName",
					 Visible = true,
					 VisibleIndex = 0
				 };

			_colCurrencyName.OptionsColumn.AllowEdit = false;
			_colCurrencyName.OptionsColumn.ReadOnly = true;
			_colCurrencyName.OptionsColumn.AllowSort = false;
			_colCurrencyName.UnboundType = UnboundColumnType.String;

			#endregion

			#region colCurrencyEnabled

			_colCurrencyEnabled = new TreeListColumn
				 {
					 Caption = CFieldSupplierEnabled,
					 FieldName = CFieldSupplierEnabled,
					 Name = "colCurrencyEnabled",
					 Visible = true,
					 VisibleIndex = 1,
					 MinWidth = 50,
					 UnboundType = UnboundColumnType.Boolean,
					 ColumnEdit = _itemCurrencyEnabledCheckEditor
				 };

			_colCurrencyEnabled.OptionsFilter.AllowFilter = true;
			_colCurrencyEnabled.OptionsFilter.AllowAutoFilter = true;
			_colCurrencyEnabled.OptionsColumn.AllowSort = false;
			_colCurrencyEnabled.OptionsColumn.FixedWidth = true;
			_colCurrencyEnabled.OptionsFilter.ShowEmptyDateFilter = false;
			_colCurrencyEnabled.Width = 50;
			#endregion

			listCurencies.Columns.AddRange(new[] { _colCurrencyName, _colCurrencyEnabled });

			_itemCurrencyEnabledCheckEditor.AutoHeight = false;
			_itemCurrencyEnabledCheckEditor.Name = "ItemCurrencyEnabledCheckEditor";

			_colCurrencyName.Width = listCurencies.Width - _colCurrencyEnabled.Width;

			#region colLocationName

			_colLocationName = new TreeListColumn
				 {
					 Caption = "Location",
					 FieldName = "Location",
					 MinWidth = 50,
					 Name = "colCurrencyName",
					 Visible = true,
					 VisibleIndex = 0
				 };

			_colLocationName.OptionsColumn.AllowEdit = false;
			_colLocationName.OptionsColumn.ReadOnly = true;
			_colLocationName.OptionsColumn.AllowSort = false;
			_colLocationName.UnboundType = UnboundColumnType.String;

			#endregion

			#region colLocationEnabled

			_colLocationEnabled = new TreeListColumn
				 {
					 Caption = CFieldSupplierEnabled,
					 FieldName = CFieldSupplierEnabled,
					 Name = "colLocationEnabled",
					 Visible = true,
					 VisibleIndex = 1,
					 MinWidth = 50,
					 UnboundType = UnboundColumnType.Boolean,
					 ColumnEdit = _itemLocationEnabledCheckEditor
				 };

			_colLocationEnabled.OptionsFilter.AllowFilter = true;
			_colLocationEnabled.OptionsFilter.AllowAutoFilter = true;
			_colLocationEnabled.OptionsColumn.AllowSort = false;
			_colLocationEnabled.OptionsColumn.FixedWidth = true;
			_colLocationEnabled.OptionsFilter.ShowEmptyDateFilter = false;
			_colLocationEnabled.Width = 50;
			#endregion

			listLocations.Columns.AddRange(new[] { _colLocationName, _colLocationEnabled });

			_itemLocationEnabledCheckEditor.AutoHeight = false;
			_itemLocationEnabledCheckEditor.Name = "ItemLocationEnabledCheckEditor";

			_colLocationName.Width = listLocations.Width - _colLocationEnabled.Width;
		}

		#endregion

		#region Helpers

		/// <summary>
		/// The index is looked up in the 16x16 list; both currency image lists have the same keys
		/// in the same order, so it is valid for the HiDPI list too.
		/// </summary>
		private int GetCurrencyImageIndexByCode(string currencyCode)
		{
			return imageCurrencies.Images.Keys.IndexOf(currencyCode);
		}

		#endregion

		#region Filtering Supplier List

		/// <summary>
		/// Резет значения для фильтрации без изменения состояния панели фильтрации
		/// </summary>
		private void ResetSupplierFilter()
		{
			_isVerifiedSupplierFilter = null;
			_isEnabledSupplierFilter = null;

			textBoxSupplierNameFilter.Text = string.Empty;

			_lastSupplierFilter = string.Empty;
		}

		/// <summary>
		/// Сброс фильтрации и настроек панели фильтрации списка поставщиков
		/// </summary>
		private void ClearSupplierFilter()
		{
			// The finally block clears the guard flag even if clearing throws, so later filter
			// changes are still handled.
			_isStoreSupplierFilter = true;
			try
			{
				listOfSuppliers.TreeList.ClearColumnsFilter();
			}
			finally
			{
				_isStoreSupplierFilter = false;
			}
		}

		/// <summary>
		/// Joins two filter parts with " And ", skipping an empty part: "" and "X" give "X", "X"
		/// and "Y" give "X And Y".
		/// </summary>
		private string AddSubFilter(string filter, string subFilter)
		{
			if (string.IsNullOrEmpty(subFilter))
			{
				return filter;
			}

			if (string.IsNullOrEmpty(filter))
			{
				return subFilter;
			}

			return $"{filter} And {subFilter}";
		}

		/// <summary>
		/// Функция построения фильтра по выбранным параметрам 
		/// </summary>
		/// <returns></returns>
		private string BuildSupplierFilter()
		{
			// Example: name text " ab'c " with the Verified filter true gives
			// StartsWith([SupplierName], 'ab''c') And [Verified] Is Not Null; the quote is doubled
			// so it stays inside the string literal.
			string filter = string.Empty;
			var supplierNameFilter = textBoxSupplierNameFilter.Text.Trim();
			if (!string.IsNullOrEmpty(supplierNameFilter))
			{
				filter = AddSubFilter(filter, $"StartsWith([{CFieldSupplierSupplierName}], '{supplierNameFilter.Replace("'", "''")}')");
			}

			if (_isVerifiedSupplierFilter != null)
			{
				if (_isVerifiedSupplierFilter.Value)
				{
					// Preferred rows hold an image in the Verified cell and the others hold null,
					// so a null test separates them.
					filter = AddSubFilter(filter, $"[{CFieldSupplierVerified}] Is Not Null");
				}
				else
				{
					filter = AddSubFilter(filter, $"[{CFieldSupplierVerified}] Is Null");
				}
			}

			if (_isEnabledSupplierFilter != null)
			{
				if (_isEnabledSupplierFilter.Value)
				{
					filter = AddSubFilter(filter, $"[{CFieldSupplierEnabled}] = True");
				}
				else
				{
					filter = AddSubFilter(filter, $"[{CFieldSupplierEnabled}] = False");
				}
			}

			return filter;
		}

		#endregion

		#region Custom Filters
		/// <summary>
		/// Returns when this form is clearing the filter, or when the active filter is exactly the
		/// one UpdateSupplierFilter just added. Any other change resets the custom filter state and
		/// clears the column filters.
		/// </summary>
		public void HandleSupplierListColumnFilterChanged(object sender, EventArgs e)
		{
			if (_isStoreSupplierFilter)
			{
				return;
			}

			if (listOfSuppliers.TreeList.ActiveFilterEnabled
				 && listOfSuppliers.TreeList.ActiveFilterString != string.Empty
				 && _lastSupplierFilter.Equals(listOfSuppliers.TreeList.ActiveFilterString))
			{
				return;
			}

			ResetSupplierFilter();
			ClearSupplierFilter();
		}

		/// <summary>
		/// The old filter is cleared first, then rebuilt from the name box and both header states;
		/// an empty result leaves the list unfiltered.
		/// </summary>
		private void UpdateSupplierFilter()
		{
			ClearSupplierFilter();

			_lastSupplierFilter = string.Empty;

			string filter = BuildSupplierFilter();
			if (!string.IsNullOrEmpty(filter))
			{
				_lastSupplierFilter = filter;

				listOfSuppliers.TreeList.AddFilter(_lastSupplierFilter);
			}
		}
		#endregion

		#region Handling supplier list header
		/// <summary>
		/// Each call moves the state one step in the cycle null, true, false, null.
		/// </summary>
		private void ToggleBoolFilter(ref bool? filter)
		{
			if (filter == null)
			{
				filter = true;
			}
			else
			{
				if (filter.Value)
				{
					filter = false;
				}
				else
				{
					filter = null;
				}
			}
		}

		/// <summary>
		/// Only a left click on the Verified or Enabled header changes a filter; other columns and
		/// areas are ignored.
		/// </summary>
		private void HandleSupplierListMouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button != System.Windows.Forms.MouseButtons.Left)
			{
				return;
			}

			var info = listOfSuppliers.CalcHitInfo(new Point(e.X, e.Y));
			if (info != null
				 && info.HitInfoType == HitInfoType.Column
				 && info.Column != null)
			{
				if (info.Column.FieldName.Equals(CFieldSupplierVerified))
				{
					ToggleBoolFilter(ref _isVerifiedSupplierFilter);
					UpdateSupplierFilter();
					return;
				}

				if (info.Column.FieldName.Equals(CFieldSupplierEnabled))
				{
					ToggleBoolFilter(ref _isEnabledSupplierFilter);
					UpdateSupplierFilter();
					return;
				}
			}
		}

		#endregion

		#region Filter Text Edits
		/// <summary>
		/// Every edit of the name box rebuilds and reapplies the whole supplier filter.
		/// </summary>
		private void HandleSupplierNameFilterTextChanged(object sender, EventArgs e)
		{
			UpdateSupplierFilter();
		}
		#endregion
	}
}
