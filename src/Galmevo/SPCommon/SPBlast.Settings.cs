// The open project's page of the blast properties dialog: its header and its design and display settings.
using System;
using System.Windows.Forms;
using Adapa.WinForms;

namespace Galmevo.SPCommon
{
	public partial class SPBlast : IModuleAppSettings
	{
		/// <summary>
		/// Name of the only page this project offers. CreateSettingsPage and GetSettingPageNames
		/// both use it, so a request from the dialog matches the page it was given.
		/// </summary>
		public const string PROPERTIES_PAGE = "Project";

		/// <summary>
		/// Any page name other than PROPERTIES_PAGE yields null. Each call builds a fresh page
		/// filled from the project's current values.
		/// </summary>
		public IModuleAppSettingsPage CreateSettingsPage(string name) => name == PROPERTIES_PAGE ? new ProjectPropertiesPage(this) : null;

		public ModuleAppSettingsItem[] GetSettingPageNames() => new[] { new ModuleAppSettingsItem { PageName = PROPERTIES_PAGE, DataContainer = this } };

		private class ProjectPropertiesPage : UserControl, IModuleAppSettingsPage
		{
			private readonly SPBlast _Project;
			/// <summary>
			/// Add puts each caption in the left column and its control in the right one, so the
			/// rows follow the order of the Field and Number calls in the constructor.
			/// </summary>
			private readonly TableLayoutPanel _Layout = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, AutoScroll = true };
			private readonly TextBox _Title, _Description, _Author, _Mine, _Location, _Customer, _Comment;
			private readonly NumericUpDown _Spacing, _Length, _Contour, _Summary, _Volumes;

			public ProjectPropertiesPage(SPBlast project)
			{
				_Project = project;
				// Captions get a fixed 200 pixels and controls take the rest of the width.
				_Layout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 200));
				_Layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
				Controls.Add(_Layout);
				_Title = Field("Title", project.FileHeader.Title);
				_Description = Field("Description", project.FileHeader.Description);
				_Author = Field("Author", project.FileHeader.Author);
				_Mine = Field("Mine", project.BlastHeader.Mine);
				_Location = Field("Location", project.BlastHeader.Location);
				_Customer = Field("Customer", project.BlastHeader.Customer);
				_Comment = Field("Comment", project.BlastHeader.Comment);
				// Length values are shown after UnitsMgr converts them into the display unit, and
				// Number appends that unit's name to the caption.
				_Spacing = Number("Hole spacing", UnitsMgr.Convert(project.HoleSpacing, UnitType.Length), 2, true);
				_Length = Number("Hole length", UnitsMgr.Convert(project.DefaultHoleLength, UnitType.Length), 2, true);
				_Contour = Number("Contour interval", UnitsMgr.Convert(project.ContourInterval, UnitType.Length), 2, true);
				_Summary = Number("Summary block position", project.UserSettings.SummaryBlockPosition, 0, false);
				_Volumes = Number("Volume calculation mode", project.UserSettings.VolumesCalculationMode, 0, false);
				// Limits the box to the indexes of VolumeCalculationDepthType, counted from zero.
				// For example, three members allow 0 to 2.
				_Volumes.Maximum = Enum.GetValues(typeof(SPVolumeInstance.VolumeCalculationDepthType)).Length - 1;
			}

			/// <summary>
			/// A null header value shows as an empty box.
			/// </summary>
			private TextBox Field(string caption, string value) => Add(caption, new TextBox { Text = value ?? "" });

			private NumericUpDown Number(string caption, double value, int decimals, bool length)
			{
				var box = new NumericUpDown { DecimalPlaces = decimals, Maximum = 100000 };
				// NumericUpDown rejects a Value outside Minimum (0 by default) and Maximum, so the
				// value is clamped first: -2.5 shows as 0 and 250000 shows as 100000.
				box.Value = (decimal)Math.Max(0.0, Math.Min(100000.0, value));
				return Add(caption + (length ? " (" + UnitsMgr.UnitsName(UnitType.Length) + ")" : ""), box);
			}

			private T Add<T>(string caption, T control) where T : Control
			{
				control.Dock = DockStyle.Fill;
				_Layout.Controls.Add(new Label { Text = caption, AutoSize = true, Anchor = AnchorStyles.Left });
				_Layout.Controls.Add(control);
				return control;
			}

			public void SaveSettings()
			{
				// Every value is written inside one undo transaction, so a single undo restores
				// the whole page. MarkForDataUndo runs before the first assignment so the old
				// values are recorded.
				_Project.UndoManager.BeginTransaction("Blast properties");
				_Project.MarkForDataUndo();
				_Project.FileHeader.Title = _Title.Text;
				_Project.FileHeader.Description = _Description.Text;
				_Project.FileHeader.Author = _Author.Text;
				_Project.BlastHeader.Mine = _Mine.Text;
				_Project.BlastHeader.Location = _Location.Text;
				_Project.BlastHeader.Customer = _Customer.Text;
				_Project.BlastHeader.Comment = _Comment.Text;
				// The boxes hold display units, and ConvertExternal is applied so the stored
				// values are in the units that UnitsMgr.Convert read them from.
				_Project.HoleSpacing = UnitsMgr.ConvertExternal((double)_Spacing.Value, UnitType.Length);
				_Project.DefaultHoleLength = UnitsMgr.ConvertExternal((double)_Length.Value, UnitType.Length);
				_Project.ContourInterval = UnitsMgr.ConvertExternal((double)_Contour.Value, UnitType.Length);
				// The casts drop any fraction; these two boxes have no decimal places.
				_Project.UserSettings.SummaryBlockPosition = (int)_Summary.Value;
				_Project.UserSettings.VolumesCalculationMode = (int)_Volumes.Value;
				_Project.UndoManager.CommitTransaction();
				_Project.IsDirty = true;
			}
		}
	}
}
