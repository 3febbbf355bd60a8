/*
 * Manages product license keys in a grid. Load builds a protection object and a configuration,
 * refreshes activations and binds the protection's live key list to the grid. CustomDrawCell
 * paints some columns as buttons. The mouse handlers track a pressed cell and a hovered cell as
 * (column, row handle) pairs, and a click only counts when the button goes up on the same cell it
 * went down on; it then goes to activate/release, delete or copy. Released product IDs build up in
 * _Released, and on closing they decide the terminate flag that Execute hands back to the caller.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Adapa.WinForms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using Galmevo.ShotPlus.Properties;
using Galmevo.Utils;
using SHOTPlus.Services;
using System.Threading;

namespace Galmevo.ShotPlus.Forms
{
    public partial class frmProductKeyMgr : DevExpress.XtraEditors.XtraForm, IFormTranslationCheck
    {
        /// <summary>
        /// Created in Initialise and never replaced; ProductKeys reads its list directly, so the
        /// grid's data source and every row lookup below refer to the same list object.
        /// </summary>
        private BDProtection _protection;
        /// <summary>
        /// Built in Initialise from the protection's BDValid() result and "en"; AddKey receives it,
        /// and activation uses it to look up the product ID before activating.
        /// </summary>
        private BDConfiguration _config;
        private List<BDProductInstallKey> ProductKeys { get { return _protection.ProductKeys; } }
        private DevExpress.XtraEditors.Controls.EditorButton _button;
        /// <summary>
        /// Set by CheckForUpdate(string) and consumed and cleared by CheckForUpdate(), which
        /// callers run straight after it.
        /// </summary>
        private bool _needsUpdate;
        /// <summary>
        /// Passes the text to CopyToClipboardToRunInThread, whose thread start delegate takes no
        /// argument.
        /// </summary>
        private string _textToCopy;
        /// <summary>
        /// One glyph EditorButton is created lazily and shared by every painted cell; DrawButton
        /// supplies the bounds and state on each call.
        /// </summary>
        protected EditorButton Button
        {
            get
            {
                if (_button == null)
                    _button = new EditorButton(ButtonPredefines.Glyph);
                return _button;
            }
        }
        /// <summary>
        /// Set in FormClosing and read by Execute once ShowDialog returns; closing the dialog
        /// raises FormClosing before ShowDialog returns, so the value is final by then.
        /// </summary>
        bool _Terminate;
        UserInterfacePrefsMgr _UIPrefs;

        /// <summary>
        /// Shows the form modally and disposes it afterwards; terminate is true only when the
        /// closing check found a released product ID from its list.
        /// </summary>
        static public void Execute(IWin32Window owner, out bool terminate)
        {
            using (var dlg = new frmProductKeyMgr())
            {
                dlg.ShowDialog(owner);
                terminate = dlg._Terminate;
            }
        }

        public frmProductKeyMgr()
        {
            InitializeComponent();
            _UIPrefs = new UserInterfacePrefsMgr(this);
            // Must come after InitializeComponent, because that is where the column objects are
            // created; the field is readonly, so only the constructor can set it.
            BUTTON_COLUMNS = new[] { colActivateOrReleaseLicense, colDeleteLicense, colExpiryDate, colCopyLicenceKey };
        }

        private void frmProductKeyMgr_Load(object sender, EventArgs e)
        {
            _UIPrefs.RememberForm(UIPrefsFormResize.SizeAndPosition);

            Initialise();
        }

        private void frmProductKeyMgr_Shown(object sender, EventArgs e)
        {
            AnalyticsService.Instance.TrackFormView(this);
        }

        private readonly DevExpress.XtraGrid.Columns.GridColumn[] BUTTON_COLUMNS;
        /// <summary>
        /// Null when no button is held down; otherwise it is the cell where the left button went
        /// down, kept until MouseUp.
        /// </summary>
        private Tuple<DevExpress.XtraGrid.Columns.GridColumn, int> pressedButton;
        /// <summary>
        /// The button cell under the cursor, or null; GetButtonState uses it to paint the hot
        /// state.
        /// </summary>
        private Tuple<DevExpress.XtraGrid.Columns.GridColumn, int> highlightedButton;

        private void Initialise()
        {
            // The configuration gets BDValid() as it stands after RefreshActivations.
            // UpdateKeyNames runs after the configuration's cached file update. All of this
            // finishes before the grid is bound, so the first paint shows the updated names.
            _protection = new BDProtection();

            var alerts = new List<BDAlert>();
            var success = _protection.RefreshActivations(alerts);

            _config = new BDConfiguration(_protection.BDValid(), "en");
            GetConfig(_config);
            _protection.UpdateKeyNames(_config);
            gridKeys.DataSource = ProductKeys;
            gridKeys.RefreshDataSource();

            // Only a return value of 1 brings up the warning. The grid is already bound, so the
            // keys show either way.
            if (success == 1)
            {
                XtraMessageBox.Show(this,
                                    StrResources.stUnableToValidateKeys,
                                    StrResources.stWarning,
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// The parameter hides the field of the same name. Exceptions are swallowed: when
        /// CheckServiceException recognises a service error, only its message is logged; anything
        /// else is logged as an exception, and loading carries on.
        /// </summary>
        private void GetConfig(BDConfiguration _config)
        {
            try
            {
                if (_config != null)
                    _config.UpdateCachedFile();
            }
            catch (Exception exception)
            {
                string errorMessage;
                if (!InternetConnection.CheckServiceException(exception, out errorMessage))
                    AppUtils.LogException(exception, false);
                else
                    AppUtils.LogError(errorMessage);
            }
        }

        /// <summary>
        /// Sets both pressed and highlighted, so the cell paints pressed right away; InvalidateRows
        /// repaints every row rather than just this one.
        /// </summary>
        private void gridView1_MouseDown(object sender, MouseEventArgs e)
        {
            var view = sender as GridView;
            GridHitInfo hitInfo;
            if (e.Button == MouseButtons.Left && IsMouseOverButton(view, e, out hitInfo))
            {
                pressedButton = highlightedButton = new Tuple<DevExpress.XtraGrid.Columns.GridColumn, int>(hitInfo.Column, hitInfo.RowHandle);
                view.InvalidateRows();
            }
        }

        /// <summary>
        /// Clears the pressed state and repaints before dispatching, so the button is drawn normal
        /// even while a confirmation box from the action is open.
        /// </summary>
        private void gridView1_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && pressedButton != null)
            {
                var pressedButtonTemp = pressedButton;
                pressedButton = null;
                gridView1.InvalidateRows();
                
                GridHitInfo hitInfo;
                // Dragging off cancels the click. For example, press on Delete in row 2 and
                // release on Delete in row 3: the row handles differ, so nothing runs.
                if (IsMouseOverButton(gridView1, e, out hitInfo) && pressedButtonTemp.Item1 == hitInfo.Column && pressedButtonTemp.Item2 == hitInfo.RowHandle)
                {
                    // colExpiryDate is in BUTTON_COLUMNS, so it can be pressed and highlighted,
                    // but no branch here dispatches it.
                    if (pressedButtonTemp.Item1 == colActivateOrReleaseLicense)
                        ActivateOrReleaseLicense_Click(hitInfo.RowHandle);
                    else if (pressedButtonTemp.Item1 == colDeleteLicense)
                        DeleteLicense_Click(hitInfo.RowHandle);
                    else if (pressedButtonTemp.Item1 == colCopyLicenceKey)
                        CopyLicenceKey_Click(hitInfo.RowHandle);
                }
            }
        }

        private void gridView1_MouseMove(object sender, MouseEventArgs e)
        {
            GridHitInfo hitInfo;
            // Recomputed on every move; the highlight is cleared whenever the cursor is not over a
            // button cell.
            highlightedButton = IsMouseOverButton(gridView1, e, out hitInfo) ? new Tuple<DevExpress.XtraGrid.Columns.GridColumn, int>(hitInfo.Column, hitInfo.RowHandle) : null;
            gridView1.InvalidateRows();
        }

        private void gridView1_MouseLeave(object sender, EventArgs e)
        {
            // Repaints only when something was highlighted, which avoids redrawing on every leave.
            if (highlightedButton != null)
            {
                highlightedButton = null;
                gridView1.InvalidateRows();
            }
        }

        /// <summary>
        /// Widens the int arguments to IntPtr and forwards them to WindowMessages.Post.
        /// </summary>
        public static int PostMessage(IntPtr hWnd, int Msg, int wParam, int lParam) => WindowMessages.Post(hWnd, Msg, (IntPtr)wParam, (IntPtr)lParam);

        /// <summary>
        /// Product IDs released successfully during this session; an ID is removed again when the
        /// same product is activated.
        /// </summary>
        private List<string> _Released = new List<string>();

        private void frmProductKeyMgr_FormClosing(object sender, FormClosingEventArgs e)
        {
            _UIPrefs.Save();
            // The terminate path is taken if any one of these exact, case-sensitive product IDs
            // was released; releasing other products closes the form normally.
            if (_Released.Contains("SP6PRM") || _Released.Contains("SP6ORI") || _Released.Contains("SP6STD") ||
                _Released.Contains("SP6ORIA") || _Released.Contains("SP6PRMA") || _Released.Contains("SP6STDA") ||
                 _Released.Contains("SP6STDB") || _Released.Contains("SP6XORI") || _Released.Contains("SP6XI12") ||
                  _Released.Contains("SP6XI24") || _Released.Contains("SP6XWEB") || _Released.Contains("SP6XWEB2") ||
                  _Released.Contains("SP6XSTIM") || _Released.Contains("SP6XMC") || _Released.Contains("SP6XADRS") || _Released.Contains("SP6XAVM"))
            {
                XtraMessageBox.Show(StrResources.stAfterReleaseClose);
                _Terminate = true;
            }

        }

        private void gridView1_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            // Converts the row handle to a list index and checks its range, so any index outside
            // the list gets default drawing and never indexes ProductKeys.
            int index = gridView1.GetDataSourceRowIndex(e.RowHandle);
            if (index >= 0 && index < ProductKeys.Count)
            {
                var status = ProductKeys[index].GetStatus();
                if (e.Column == colActivateOrReleaseLicense)
                {
                    e.Appearance.FillRectangle(e.Cache, e.Bounds);
                    String At = StrResources.stManageProductKeysActivate;
                    // The caption reads Release only for an Activated key; any other status shows
                    // Activate.
                    if (status == BDProductInstallKeyStatus.Activated) At=StrResources.stManageProductKeysRelease ; 
                    DrawButton(e, At );
                    e.Handled = true;
                    return;
                }
                if (e.Column == colDeleteLicense)
                {
                    e.Appearance.FillRectangle(e.Cache, e.Bounds);
                    // Inactive keys get a Delete button; for any other status the cell is only
                    // filled with the background, leaving it blank.
                    if (status == BDProductInstallKeyStatus.Inactive)
                        DrawButton(e, StrResources.stManageProductKeysDelete);
                    // Setting Handled stops the grid from drawing its own content over the painted
                    // button.
                    e.Handled = true;
                    return;
                }
                if (e.Column == colCopyLicenceKey)
                {
                    e.Appearance.FillRectangle(e.Cache, e.Bounds);
                    DrawButton(e, StrResources.stManageProductKeysCopyLicenceKey);
                    e.Handled = true;
                    return;
                }
            }
        }

        /// <summary>
        /// Paints the button with the grid's active look-and-feel painter, taking its
        /// pressed/hot/normal state from the tracked pairs. The caption is drawn in ControlText
        /// into bounds 2 pixels shorter than the button.
        /// </summary>
        private void DrawButton(RowCellCustomDrawEventArgs e, string caption)
        {
            var info = new EditorButtonObjectInfoArgs(e.Cache, Button, e.Appearance) { Bounds = e.Bounds, State = GetButtonState(e.Column, e.RowHandle) };
            var style = gridKeys.LookAndFeel.ActiveLookAndFeel.ActiveStyle;
            var painter = LookAndFeelPainterHelper.GetPainter(style);
            painter.Button.DrawObject(info);
            info.Bounds = new Rectangle(info.Bounds.Left, info.Bounds.Top, info.Bounds.Width, info.Bounds.Height - 2);
            painter.Button.DrawCaption(info, caption, e.Appearance.Font, SystemBrushes.ControlText, info.Bounds, e.Appearance.GetStringFormat(e.Appearance.GetTextOptions()));
        }

        /// <summary>
        /// Hit info is handed back even when the result is false, so callers can compare the column
        /// and row handle themselves.
        /// </summary>
        private bool IsMouseOverButton(GridView gridView, MouseEventArgs e, out GridHitInfo hitInfo)
        {
            hitInfo = gridView.CalcHitInfo(e.Location);
            return hitInfo.InRowCell && BUTTON_COLUMNS.Contains(hitInfo.Column);
        }

        private ObjectState GetButtonState(DevExpress.XtraGrid.Columns.GridColumn column, int rowHandle)
        {
            // Pressed is checked before hot, because MouseDown sets both pairs to the same cell.
            if (pressedButton != null && column == pressedButton.Item1 && rowHandle == pressedButton.Item2)
                return ObjectState.Pressed;
            else if (highlightedButton != null && column == highlightedButton.Item1 && rowHandle == highlightedButton.Item2)
                return ObjectState.Hot;
            return ObjectState.Normal;
        }

        /// <summary>
        /// If the newly activated or released product key is for components that are downloaded
        /// on demand into the Download directory the ordering of platoons with Blinker units can
        /// fail because the Blinker measurements are created before the Blinker configurations
        /// are downloaded. If the product key is for either Blinker unit or the controller unit
        /// we post a message to the main form for it to call CheckForUpdatesInThread to make
        /// sure the download directory contains the latest configurations
        /// </summary>
        /// <param name="productID">The ID of the product that has just been released or activated</param>
        private void CheckForUpdate(string productID)
        {
            // An exact match on one of three IDs; any other product leaves the flag as it is.
            if (productID == "BLTDSK" || productID == "BLTDSKB" || productID == "BLTDSKA")
            {
                _needsUpdate = true;
            }
        }

        private void CheckForUpdate()
        {
            if (_needsUpdate)
            {
                // Posts once, without waiting, to the main form's window handle, then clears the
                // flag so later calls post nothing until it is set again.
                PostMessage(AppUtils.MainForm.Handle, 1029, 0, 0);
            }
            _needsUpdate = false;
        }

        private void btnAddKey_Click(object sender, EventArgs e)
        {
            // Adding a key needs internet use to be enabled; otherwise only a message is shown.
            if (InternetConnection.Instance.UseInternet)
            {
                int iErrorNUmber;
                if (_protection.AddKey(editNewKey.Text.Trim(), _config, out iErrorNUmber))
                {
                    // The product ID is the text before the first '-'. For example,
                    // "BLTDSK-1234-5678" gives "BLTDSK", which sets the update flag; text with no
                    // dash is used whole.
                    var Parts = editNewKey.Text.Trim().Split('-');
                    CheckForUpdate(Parts[0]);
                    CheckForUpdate();
                    editNewKey.Text = "";
                    gridKeys.RefreshDataSource();
                    // After any successful add, a second message is posted to the main form,
                    // whatever the product.
                    PostMessage(AppUtils.MainForm.Handle, 1030, 0, 0);
                }
                else
                {
                    var message = GetErrorMessage(iErrorNUmber);
                    // Error numbers outside 1–15 map to an empty string, so such failures show
                    // nothing.
                    if (String.IsNullOrEmpty(message) == false)
                    {
                        XtraMessageBox.Show(message);
                    }
                }
            }
            else
            {
                XtraMessageBox.Show(StrResources.stProductKeyMgr);
            }
        }

        /// <summary>
        /// Get the error description from the error number by the fixed order of thecase iterator below
        /// </summary>
        /// <param name="errorNumber">error number to describe</param>
        /// <returns>string with the error description</returns>
        private string GetErrorMessage(int errorNumber)
        {
            // Maps 1–15 to their own resource strings; everything else returns an empty string,
            // which the caller takes as no message.
            switch (errorNumber)
            {
                case 1: return StrResources.stProductKeyMgr1;
                case 2: return StrResources.stProductKeyMgr2;
                case 3: return StrResources.stProductKeyMgr3;
                case 4: return StrResources.stProductKeyMgr4;
                case 5: return StrResources.stProductKeyMgr5;
                case 6: return StrResources.stProductKeyMgr6;
                case 7: return StrResources.stProductKeyMgr7;
                case 8: return StrResources.stProductKeyMgr8;
                case 9: return StrResources.stProductKeyMgr9;
                case 10: return StrResources.stProductKeyMgr10;
                case 11: return StrResources.stProductKeyMgr11;
                case 12: return StrResources.stProductKeyMgr12;
                case 13: return StrResources.stProductKeyMgr13;
                case 14: return StrResources.stProductKeyMgr14;
                case 15: return StrResources.stProductKeyMgr15;
                default: return string.Empty;
            }
        }

        private void btnProxy_Click(object sender, EventArgs e)
        {
            // Opens the settings editor focused on "WebServiceConnector"; listeners are notified
            // only if the user confirms with OK.
            if (AppSettingsMgr.EditSettings(StrResources.stEditProgramSettings,true, "WebServiceConnector") == DialogResult.OK)
                NotificationMgr.PostNotification(new NotifyPreferencesUpdated());
        }

        protected virtual void ActivateOrReleaseLicense_Click(int RowHandle)
        {
            if (RowHandle == GridControl.InvalidRowHandle)
                return;
            int iResult = 0;
            // An Activated key is released; any other status is activated. Only the release path
            // checks for internet and asks for confirmation.
            if (ProductKeys[gridView1.GetDataSourceRowIndex(RowHandle)].GetStatus() == BDProductInstallKeyStatus.Activated)
            {
                if (!InternetConnection.Instance.UseInternet)
                {
                    XtraMessageBox.Show(StrResources.stProductKeyMgr16);
                    return;
                }

                if (MessageBox.Show(StrResources.stProductKeyMgr17,
                                    StrResources.stProductKeyMgr18,
                                    MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    // A result of 0 counts as success, and only then is the product ID recorded as
                    // released. If the user answers No, iResult stays 0 and no message appears.
                    iResult = ProductKeys[gridView1.GetDataSourceRowIndex(RowHandle)].Release(_protection);
                    if (iResult == 0)
                    {
                        _Released.Add(ProductKeys[gridView1.GetDataSourceRowIndex(RowHandle)].ProductID);
                    }
                }
            }
            else
            {
                // Activation goes ahead only when the configuration knows this product ID;
                // otherwise the result is set to 1 and its message shown.
                var bdProductKey = _config.GetKey(ProductKeys[gridView1.GetDataSourceRowIndex(RowHandle)].ProductID);
                if (bdProductKey != null)
                {
                    iResult = ProductKeys[gridView1.GetDataSourceRowIndex(RowHandle)].Activate(_protection);
                    if (iResult == 0)
                    {
                        if (_Released.Contains(ProductKeys[gridView1.GetDataSourceRowIndex(RowHandle)].ProductID))
                        {
                            _Released.Remove(ProductKeys[gridView1.GetDataSourceRowIndex(RowHandle)].ProductID);
                        }
                    }
                }
                else
                    iResult = 1;
            }
            // The grid refresh, the update check and the result message run for both paths,
            // including a declined release.
            gridKeys.RefreshDataSource();
            CheckForUpdate(ProductKeys[gridView1.GetDataSourceRowIndex(RowHandle)].ProductID);
            CheckForUpdate();
            if (iResult != 0)
            {
                XtraMessageBox.Show(GetResultMessage(iResult));
            }
        }

        /// <summary>
        /// Maps result codes to messages in the same way as GetErrorMessage, with an empty string
        /// for unknown codes.
        /// </summary>
        private string GetResultMessage(Int32 result)
        {

            switch (result)
            {
                case 1:
                    return (StrResources.stProductKeyMgrResult1);
                case 2:
                    return (StrResources.stProductKeyMgrResult2);
                case 3:
                    return (StrResources.stProductKeyMgrResult3);
                case 4:
                    return (StrResources.stProductKeyMgrResult4);
                case 5:
                    return (StrResources.stProductKeyMgrResult5);
                case 6:
                    return (StrResources.stProductKeyMgrResult6);
                case 7:
                    return (StrResources.stProductKeyMgrResult7);
                case 8:
                    return (StrResources.stProductKeyMgrResult8);
                case 9:
                    return (StrResources.stProductKeyMgrResult9);
                case 10:
                    return (StrResources.stProductKeyMgrResult10);
                case 11:
                    return (StrResources.stProductKeyMgrResult11);
                case 12:
                    return (StrResources.stProductKeyMgrResult12);
                case 13:
                    return (StrResources.stProductKeyMgrResult13);
                case 14:
                    return (StrResources.stProductKeyMgrResult14);
                case 15:
                    return (StrResources.stProductKeyMgrResult12);
                default:
                    return ("");
            }
        }

        protected virtual void DeleteLicense_Click(int RowHandle)
        {
            // The internet check comes before the row check, so the message appears even for an
            // invalid row.
            if (!InternetConnection.Instance.UseInternet)
            {
                XtraMessageBox.Show(StrResources.stProductKeyMgrNoInternet);
                return;
            }
            // Only Inactive keys can be deleted, which matches where CustomDrawCell draws a Delete
            // button.
            if (RowHandle != GridControl.InvalidRowHandle && 
                ProductKeys[gridView1.GetDataSourceRowIndex(RowHandle)].GetStatus() == BDProductInstallKeyStatus.Inactive)
            {
                // Answering No returns here, before the refresh at the end.
                if (XtraMessageBox.Show(StrResources.stConfirmDelete, StrResources.stConfirmation, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                    return;

                string sName = ProductKeys[gridView1.GetDataSourceRowIndex(RowHandle)].ProductID;
                // Success or failure is reported in the status bar with the product ID, not in a
                // dialog.
                if (_protection.DeleteKey(sName))
                    AppUtils.ShowStatusMessage(string.Format(StrResources.stProductKeyMgrDeleted, sName));
                else
                    AppUtils.ShowStatusMessage(string.Format(StrResources.stProductKeyMgrDeleteProblem, sName));
            }
            gridKeys.RefreshDataSource();
        }

        private void CopyLicenceKey_Click(int rowHandle)
        {
            if (rowHandle == GridControl.InvalidRowHandle)
                return;

            // Copies the key text of the row's item, not the product ID.
            string key = ProductKeys[gridView1.GetDataSourceRowIndex(rowHandle)].Key;
            CopyToClipboard(key);
        }

        /// <summary>
        /// Clipboard actions are allowed in STA threads only.
        /// Handlers are executed in MTA threads, therefore we should use another thread (STA).
        /// </summary>
        /// <param name="textToCopy">The text to be placed on the Windows Clipboard</param>
        protected void CopyToClipboard(string textToCopy)
        {
            // The field is assigned before the thread starts, so the new thread reads this value.
            // The thread is a foreground thread, so the process stays alive until the copy
            // finishes.
            _textToCopy = textToCopy;
            var thread = new Thread(CopyToClipboardToRunInThread);
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = false;
            thread.Start();
        }

        public void CopyToClipboardToRunInThread()
        {
            Clipboard.SetText(_textToCopy);
        }

        #region IFormTranslationCheck

        /// <summary>
        /// Reports one translation view. ShowTranslationView ignores the index and shows the form
        /// without a modal loop; the explicit interface members below pass straight through to the
        /// form's own members.
        /// </summary>
        public int GetNumTranslationViews()
        {
            return 1;
        }

        public void ShowTranslationView(int view)
        {
            Show();
        }

        void IFormTranslationCheck.Hide()
        {
            Hide();
        }

        void IFormTranslationCheck.Close()
        {
            Close();
        }

        Point IFormTranslationCheck.Location { get{ return Location;} set{Location=value;} }

        #endregion
    }
}
