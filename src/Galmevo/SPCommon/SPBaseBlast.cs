// The core of a blast project: its entities on layers, selection, undo, settings and headers, views, the dirty flag and the project file.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Adapa.WinForms;
using Galmevo.CommonDesign;
using Galmevo.EVLibrary;
using Galmevo.RMLibrary;
using Galmevo.Utils;

namespace Galmevo.SPCommon
{
	public interface IBlastView
	{
		void AttachProject(SPBaseBlast project);

		void RefreshView();
	}

	public class SPBaseBlast : IEntityOwner, IUndoOwner
	{
		public const string FILE_EXTENSION = ".spf";
		public const int FILE_FORMAT_VERSION = 1;
		public const int LAYER_DEFAULT = 0;
		public const int LAYER_BLASTHOLES = 1;
		public const int LAYER_HOLES = 2;
		public const int LAYER_POINTS = 4;
		public const int LAYER_TERRAIN = 5;
		public const int LAYER_LINES = 6;
		public const int LAYER_TEXT = 7;
		public const int LAYER_SURFACES = 9;

		private readonly List<BaseEntity> _Entities = new List<BaseEntity>();
		private readonly List<object> _Views = new List<object>();
		private bool _IsDirty;
		private DateTime _LastRecoveryWrite = DateTime.MinValue;

		/// <summary>
		/// ReadEntities builds entities through BaseEntity.Create from element names and skips
		/// names it cannot create. Registering here runs before any project is built or read.
		/// </summary>
		static SPBaseBlast()
		{
			BaseEntity.Register<SPHole>();
			BaseEntity.Register<SPDummyHole>();
			BaseEntity.Register<SPRow>();
			BaseEntity.Register<SPBaseline>();
			BaseEntity.Register<BaseLeadin>();
			BaseEntity.Register<SPEBSLeadin>();
			BaseEntity.Register<SPSurveyStationClass>();
			BaseEntity.Register<SPMonitorPointClass>();
			BaseEntity.Register<SPSurfaceClass>();
			BaseEntity.Register<SPTie>();
		}

		public SPBaseBlast()
		{
			LayerManager = new BaseLayerManager();
			// Layers 3 and 8 have no constants and are used by number elsewhere, for example 3 for
			// dummy holes in ConvertToDummy.
			LayerManager.AddLayer(LAYER_DEFAULT, "Default", Color.Black);
			LayerManager.AddLayer(LAYER_BLASTHOLES, "Blastholes", Color.Blue);
			LayerManager.AddLayer(LAYER_HOLES, "Holes", Color.Blue);
			LayerManager.AddLayer(3, "Dummy holes", Color.Gray);
			LayerManager.AddLayer(LAYER_POINTS, "Points", Color.DarkGreen);
			LayerManager.AddLayer(LAYER_TERRAIN, "Terrain", Color.SaddleBrown);
			LayerManager.AddLayer(LAYER_LINES, "Lines", Color.Black);
			LayerManager.AddLayer(LAYER_TEXT, "Text", Color.Black);
			LayerManager.AddLayer(8, "Hole labels", Color.Blue);
			LayerManager.AddLayer(LAYER_SURFACES, "Surfaces", Color.Olive);
			// New entities default to the lines layer, not to layer 0.
			LayerManager.DefaultLayer = LayerManager.LayerByID(LAYER_LINES);
			UndoManager = new UndoManager(this);
			// The handler can only raise the dirty flag, never clear it. The recovery write is
			// limited to once every 30 s. _LastRecoveryWrite starts at MinValue, so the first
			// change writes at once; a change 10 s later does not; one at 31 s does.
			UndoManager.Changed += (sender, e) =>
			{
				IsDirty |= UndoManager.CanUndo() || UndoManager.CanRedo();
				if (IsDirty && DateTime.Now - _LastRecoveryWrite > TimeSpan.FromSeconds(30))
				{
					_LastRecoveryWrite = DateTime.Now;
					DataFileMgr.WriteRecoveryFile(WriteProjectFile);
				}
			};
			FileHeader = new FileHeader();
			BlastHeader = new BlastHeader();
			DataFileMgr = new DataFileMgr();
			UserSettings = new SPUserSettings();
			SPDefaultValues = new SPDefaultValues();
			SPDesignData = new SPDesignData();
			UIDefaults = new UIDefaults();
			Resources = new RMResourceMgr();
			// Fresh product data reaches the decks loaded with the products it replaced.
			Resources.ResourcesUpdated += (s, e) =>
			{
				foreach (HoleLoadingDeck d in Holes().SelectMany(h => h.Loading.Decks).Where(d => d.Explosive != null))
					d.Explosive = Resources.Find(d.Explosive.RID) as ExplResource ?? d.Explosive;
				Invalidate(SPInvalidationSet.INVLD_QUANTITIES);
			};
			PickLists = new RMPickLists(Resources);
			HoleVisibilityMgr = new HoleVisibilityMgr(this);
			VolumeCalc = new SPVolumeInstance(this);
		}

		public BaseLayerManager LayerManager { get; }

		public UndoManager UndoManager { get; }

		public FileHeader FileHeader { get; }

		public BlastHeader BlastHeader { get; }

		public DataFileMgr DataFileMgr { get; }

		public SPUserSettings UserSettings { get; }

		public SPDefaultValues SPDefaultValues { get; }

		public SPDesignData SPDesignData { get; }

		public UIDefaults UIDefaults { get; }

		public RMResourceMgr Resources { get; }

		public RMPickLists PickLists { get; }

		public HoleVisibilityMgr HoleVisibilityMgr { get; }

		public SPVolumeInstance VolumeCalc { get; }

		// The radius of the ring the plan view draws round each hole while the target radius button shows it; 0 hides it.
		public double HoleTargetRadius { get; set; }

		public string MainWindowBitmapFilename { get; set; }

		/// <summary>
		/// Returns "" rather than null when no file name is set.
		/// </summary>
		public string FileName => DataFileMgr.Filename ?? "";

		public bool OldFileFormat { get; private set; }

		public bool Readonly => DataFileMgr.ReadOnly;

		/// <summary>
		/// Only the setter's false branch touches the recovery file. The ?. lets the setter run
		/// before DataFileMgr exists.
		/// </summary>
		public bool IsDirty
		{
			get { return _IsDirty; }
			// A clean project has nothing to recover after a crash.
			set { _IsDirty = value; if (!value) DataFileMgr?.ClearRecoveryFile(); }
		}

		public event EventHandler Modified;

		#region Entities

		public IEnumerable<BaseEntity> Entities() => _Entities;

		public IEnumerable<BaseHole> Holes() => _Entities.OfType<BaseHole>();

		public IEnumerable<BaseNode> Nodes => _Entities.OfType<BaseNode>();

		public int HoleCount => _Entities.OfType<BaseHole>().Count();

		public int GetCount() => _Entities.Count;

		/// <summary>
		/// These list properties build a new list on every call, so adding to or removing from the
		/// result leaves the project unchanged.
		/// </summary>
		public List<SPRow> Rows => _Entities.OfType<SPRow>().ToList();

		public List<SPBaseline> Baselines => _Entities.OfType<SPBaseline>().ToList();

		public List<BaseLeadin> Leadins => _Entities.OfType<BaseLeadin>().ToList();

		public List<SPSurveyStationClass> SurveyStations => _Entities.OfType<SPSurveyStationClass>().ToList();

		public List<SPMonitorPointClass> MonitorPoints => _Entities.OfType<SPMonitorPointClass>().ToList();

		public List<EVSurfaceClass> Surfaces => _Entities.OfType<EVSurfaceClass>().ToList();

		/// <summary>
		/// Null and duplicate entities are ignored. The entity is owned and placed on a layer
		/// before it joins the list. This path records no undo, and every add marks quantities
		/// invalid and the project dirty, including adds made while a file is read.
		/// </summary>
		public void AddEntity(BaseEntity entity, bool select = false)
		{
			if (entity == null || _Entities.Contains(entity))
				return;
			entity.Owner = this;
			LayerManager.Place(entity);
			_Entities.Add(entity);
			if (select)
				entity.Selected = true;
			entity.InvalidateDisplay();
			Invalidate(SPInvalidationSet.INVLD_QUANTITIES);
			IsDirty = true;
		}

		public void RemoveEntity(BaseEntity entity)
		{
			// Both the bookkeeping and the dirty flag are applied only when the entity was
			// actually in the project.
			if (_Entities.Remove(entity))
			{
				LayerManager.Remove(entity);
				entity.Selected = false;
				Invalidate(SPInvalidationSet.INVLD_QUANTITIES);
				IsDirty = true;
			}
		}

		/// <summary>
		/// Both sides are trimmed and compared without case, so "a12 " finds "A12". A null ID
		/// becomes "", which matches only holes whose trimmed ID is "".
		/// </summary>
		public BaseHole FindHoleByID(string holeID)
		{
			string id = holeID?.Trim() ?? "";
			return Holes().FirstOrDefault(h => string.Equals(h.HoleID?.Trim(), id, StringComparison.OrdinalIgnoreCase));
		}

		/// <summary>
		/// IDs that are not integers are skipped. IDs "1", "7" and "B3" give "8", and a project
		/// with no numeric IDs gives "1". "007" counts as 7.
		/// </summary>
		public string NextHoleID()
		{
			int max = 0;
			foreach (BaseHole h in Holes())
			{
				int n;
				if (int.TryParse(h.HoleID, out n))
					max = Math.Max(max, n);
			}
			return (max + 1).ToString();
		}

		public IEnumerable<BaseHole> FindMatchingHoles(Func<BaseHole, bool> match) => Holes().Where(match).ToList();

		/// <summary>
		/// Every branch materializes a list, so callers can change selection or entities while they
		/// iterate the result.
		/// </summary>
		public IEnumerable<BaseEntity> EntitiesOfType(ItemSelection selection)
		{
			switch (selection)
			{
				case ItemSelection.Selected:
					return Selected().ToList();
				case ItemSelection.Visible:
					return _Entities.Where(e => e.IsVisible()).ToList();
				default:
					return _Entities.ToList();
			}
		}

		#endregion

		#region Selection

		public IEnumerable<BaseEntity> Selected() => _Entities.Where(e => e.Selected);

		public IEnumerable<T> Selected<T>() where T : BaseEntity => _Entities.OfType<T>().Where(e => e.Selected);

		public int SelectionCount => _Entities.Count(e => e.Selected);

		/// <summary>
		/// A null item list acts as empty. Only entities that belong to this project and are
		/// selectable get selected. A notification is posted only when notify is true; null and
		/// false both stay silent.
		/// </summary>
		public void SelectRange(IEnumerable<BaseEntity> items, bool clearFirst = true, bool? notify = true)
		{
			List<BaseEntity> list = items?.ToList() ?? new List<BaseEntity>();
			if (clearFirst)
			{
				foreach (BaseEntity e in _Entities)
					e.Selected = false;
			}
			foreach (BaseEntity e in list.Where(x => _Entities.Contains(x) && x.IsSelectable()))
				e.Selected = true;
			SelectionChanged(notify == true);
		}

		public void DeselectRange(IEnumerable<BaseEntity> items)
		{
			// Unlike SelectRange, this does not check that the entities belong to the project.
			foreach (BaseEntity e in items)
				e.Selected = false;
			SelectionChanged(true);
		}

		public void SelectAll()
		{
			foreach (BaseEntity e in _Entities)
				e.Selected = e.IsSelectable();
			SelectionChanged(true);
		}

		public void SelectNone()
		{
			foreach (BaseEntity e in _Entities)
				e.Selected = false;
			SelectionChanged(true);
		}

		public void SelectInvert()
		{
			foreach (BaseEntity e in _Entities)
				e.Selected = !e.Selected && e.IsSelectable();
			SelectionChanged(true);
		}

		/// <summary>
		/// The key is the type, the layer and the diameter, with 0 for non-holes. Diameters must be
		/// exactly equal, since tuple equality compares doubles directly. Matches are added to the
		/// current selection, which is never cleared.
		/// </summary>
		public void SelectLike()
		{
			Func<BaseEntity, Tuple<Type, ILayer, double>> kind = e => Tuple.Create(e.GetType(), e.Layer, (e as BaseHole)?.Diameter ?? 0.0);
			var kinds = new HashSet<Tuple<Type, ILayer, double>>(Selected().Select(kind));
			foreach (BaseEntity e in _Entities.Where(x => x.IsSelectable() && kinds.Contains(kind(x))))
				e.Selected = true;
			SelectionChanged(true);
		}

		public void SelectExact()
		{
			List<SPHole> models = Selected<SPHole>().ToList();
			foreach (SPHole h in _Entities.OfType<SPHole>().Where(x => x.IsSelectable()))
			{
				// Only SPHole takes part. The diameter must agree within 1e-6 and the length
				// within 0.01, and hole type and material must match exactly.
				if (models.Any(m => m.HoleType == h.HoleType && m.MaterialType == h.MaterialType && Math.Abs(m.Diameter - h.Diameter) < 1e-6 && Math.Abs(m.Length - h.Length) < 0.01))
					h.Selected = true;
			}
			SelectionChanged(true);
		}

		/// <summary>
		/// Marks selection as invalid on the layer manager. RefreshViews clears only that flag.
		/// </summary>
		protected void SelectionChanged(bool notify)
		{
			LayerManager.Invalidate(SPInvalidationSet.INVLD_SELECTION);
			if (notify)
				NotificationMgr.PostNotification(new NotificationSelectionChanged());
		}

		#endregion

		#region Views and state

		/// <summary>
		/// Views are kept as objects because the project handles IBlastView, EVOpenGLControl and
		/// plain controls differently. Null and repeat attaches are ignored.
		/// </summary>
		public void AttachView(object view)
		{
			if (view == null || _Views.Contains(view))
				return;
			_Views.Add(view);
			(view as IBlastView)?.AttachProject(this);
			var plan = view as EVOpenGLControl;
			if (plan != null)
				plan.DataOwner = this;
		}

		public void DetachView(object view)
		{
			_Views.Remove(view);
			var plan = view as EVOpenGLControl;
			// DataOwner is cleared only when it still points to this project, so a control that
			// was handed to another project keeps that project.
			if (plan != null && plan.DataOwner == this)
				plan.DataOwner = null;
		}

		public void RefreshViews() => RefreshViews(true);

		public void RefreshViews(bool notify)
		{
			// The volume calculation is flagged stale when either volumes or quantities are
			// invalid. Those flags themselves are not cleared here.
			if (LayerManager.DataState.IsInvalid(SPInvalidationSet.INVLD_VOLUME_CALC) || LayerManager.DataState.IsInvalid(SPInvalidationSet.INVLD_QUANTITIES))
				VolumeCalc.Invalid = true;
			// The loop runs over a copy because disposed controls are removed from _Views during
			// the loop.
			foreach (object view in _Views.ToList())
			{
				var control = view as Control;
				if (control != null && control.IsDisposed)
				{
					_Views.Remove(view);
					continue;
				}
				var plan = view as EVOpenGLControl;
				if (plan != null)
				{
					// Plan views take the label and collars-only flags before they redraw, so both
					// settings show in the same refresh.
					plan.ShowHoleLabels = HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.HoleID);
					plan.CollarsOnly = HoleVisibilityMgr.IsVisible(SPHoleVisibilityType.CollarsOnly);
				}
				var blastView = view as IBlastView;
				if (blastView != null)
					blastView.RefreshView();
				else
					control?.Invalidate(true);
			}
			LayerManager.DataState.Clear(SPInvalidationSet.INVLD_SELECTION);
			if (notify)
				NotificationMgr.PostNotification(new NotifyOwnerRefreshed());
		}

		public void Invalidate(IInvalidationSet set) => LayerManager.Invalidate(set);

		/// <summary>
		/// Unlike the throttled write in the undo handler, this writes the recovery file at once
		/// and restarts the 30 s interval.
		/// </summary>
		public void SetModified()
		{
			IsDirty = true;
			FileHeader.Modified = DateTime.Now;
			_LastRecoveryWrite = DateTime.Now;
			DataFileMgr.WriteRecoveryFile(WriteProjectFile);
			Modified?.Invoke(this, EventArgs.Empty);
		}

		#endregion

		#region File

		public void ReadFile(bool checkReadOnly, bool asDocument)
		{
			if (checkReadOnly)
				DataFileMgr.CheckReadOnly();
			// Only a file opened as a document keeps its recovery file.
			DataFileMgr.KeepRecovery = asDocument;
			XDocument doc = XDocument.Load(DataFileMgr.Filename);
			ReadProject(doc.Root, true, true);
			// Needed because each entity read goes through AddEntity, which sets the flag.
			// Clearing it also clears the recovery file through the setter.
			IsDirty = false;
		}

		public void SaveFile()
		{
			if (Readonly)
				throw new UnauthorizedAccessException("The project is read-only: " + DataFileMgr.Filename);
			WriteProjectFile(DataFileMgr.Filename);
			DataFileMgr.ClearRecoveryFile();
			IsDirty = false;
		}

		/// <summary>
		/// Builds the project in memory without the thumbnail and returns the bytes; the file on
		/// disk is not touched.
		/// </summary>
		public byte[] SaveFileShort()
		{
			using (var stream = new MemoryStream())
			{
				BuildDocument(false).Save(stream);
				return stream.ToArray();
			}
		}

		/// <summary>
		/// Headers and data come from the template, but identity settings are dropped. A fresh Guid
		/// and an empty file name keep a later save from overwriting the template or reusing its
		/// identity.
		/// </summary>
		public void ReadTemplate(string templateFile)
		{
			XDocument doc = XDocument.Load(templateFile);
			ReadProject(doc.Root, true, false);
			BlastHeader.Guid = Guid.NewGuid();
			DataFileMgr.Filename = "";
			UndoManager.Clear();
			IsDirty = false;
		}

		public void SaveTemplate(string templateFile)
		{
			// The target folder is created first if it is missing. Templates never carry a
			// thumbnail.
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(templateFile)));
			BuildDocument(false).Save(templateFile);
		}

		public static string TemplatesFolder => AppUtils.GetAppDataSubfolder("Templates");

		/// <summary>
		/// The document is written to a ".tmp" file beside the target, for example "pit.spf.tmp"
		/// for "pit.spf". The old file is deleted and replaced only after that write succeeds, so a
		/// failure while building or saving leaves it intact.
		/// </summary>
		protected void WriteProjectFile(string fileName)
		{
			string temp = fileName + ".tmp";
			BuildDocument(true).Save(temp);
			if (File.Exists(fileName))
				File.Delete(fileName);
			File.Move(temp, fileName);
		}

		protected XDocument BuildDocument(bool withThumbnail)
		{
			// The Version attribute is what ReadProject compares against FILE_FORMAT_VERSION.
			var root = new XElement("SPProject", new XAttribute("Version", FILE_FORMAT_VERSION));
			root.Add(FileHeaderToXml());
			root.Add(BlastHeader.ToXml());
			root.Add(SPDefaultValues.ToXml());
			root.Add(SPDesignData.ToXml());
			root.Add(UserSettings.ToXml());
			root.Add(HoleVisibilityMgr.ToXml());
			EVViewport view = UIDefaults.MainWindowState;
			// A View element is written only when a window state is present; ReadProject treats it
			// as optional.
			if (view != null)
			{
				root.Add(new XElement("View", new XAttribute("X", view.CentreX), new XAttribute("Y", view.CentreY),
					new XAttribute("Scale", view.Scale), new XAttribute("Up", view.UpAngle)));
			}
			root.Add(LayerManager.ToXml());
			root.Add(Resources.ToXml());
			root.Add(new XElement("Entities", _Entities.Select(e => e.ToXml())));
			WriteExtra(root);
			// The thumbnail is stored as Base64 PNG text inside the XML, and ReadProject decodes
			// it the same way.
			if (withThumbnail && DataFileMgr.Thumbnail != null)
			{
				using (var ms = new MemoryStream())
				{
					DataFileMgr.Thumbnail.Save(ms, ImageFormat.Png);
					root.Add(new XElement("Thumbnail", Convert.ToBase64String(ms.ToArray())));
				}
			}
			return new XDocument(root);
		}

		/// <summary>
		/// ApplicationVersion is always the running assembly's version at save time, never the
		/// value read from the file.
		/// </summary>
		private XElement FileHeaderToXml()
		{
			return new XElement("FileHeader",
				new XAttribute("Title", FileHeader.Title ?? ""), new XAttribute("Author", FileHeader.Author ?? ""),
				new XAttribute("Description", FileHeader.Description ?? ""),
				new XAttribute("ApplicationVersion", typeof(SPBaseBlast).Assembly.GetName().Version.ToString()),
				new XAttribute("Created", FileHeader.Created), new XAttribute("Modified", FileHeader.Modified));
		}

		/// <summary>
		/// A missing header leaves the current values unchanged. Missing dates become the time of
		/// reading, because casting an absent attribute to DateTime? yields null.
		/// </summary>
		private void ReadFileHeader(XElement fh)
		{
			if (fh == null)
				return;
			FileHeader.Title = (string)fh.Attribute("Title") ?? "";
			FileHeader.Author = (string)fh.Attribute("Author") ?? "";
			FileHeader.Description = (string)fh.Attribute("Description") ?? "";
			FileHeader.ApplicationVersion = (string)fh.Attribute("ApplicationVersion") ?? "";
			FileHeader.Created = (DateTime?)fh.Attribute("Created") ?? DateTime.Now;
			FileHeader.Modified = (DateTime?)fh.Attribute("Modified") ?? DateTime.Now;
		}

		// Marks the project's own data (headers, defaults, design data, settings, product exclusions and what WriteExtra keeps) for undo.
		public void MarkForDataUndo() => UndoManager.MarkForDataUndo(DataToXml, DataFromXml);

		/// <summary>
		/// Element names here must match those that DataFromXml looks up, or an undo restores
		/// defaults.
		/// </summary>
		private XElement DataToXml()
		{
			var root = new XElement("Data", FileHeaderToXml(), BlastHeader.ToXml(), SPDefaultValues.ToXml(), SPDesignData.ToXml(), UserSettings.ToXml(),
				new XElement("Exclusions", Resources.Exclusions.Excluded.Select(x => new XElement("RID", x))));
			WriteExtra(root);
			return root;
		}

		/// <summary>
		/// Exclusions are cleared before the saved RIDs are applied, so undo replaces the whole set
		/// rather than merging with it. Everything is invalidated afterwards, because any of this
		/// data can affect what is shown.
		/// </summary>
		private void DataFromXml(XElement root)
		{
			ReadFileHeader(root.Element("FileHeader"));
			BlastHeader.ReadXml(root.Element("BlastHeader"));
			SPDefaultValues.ReadXml(root.Element("Defaults"));
			SPDesignData.ReadXml(root.Element("DesignData"));
			UserSettings.ReadXml(root.Element("UserSettings"));
			Resources.Exclusions.Clear();
			Resources.Exclusions.SetInclusions(root.Element("Exclusions").Elements().Select(x => x.Value).ToList(), null);
			PickLists.InvalidateLists();
			ReadExtra(root);
			Invalidate(SPInvalidationSet.INVLD_ALL);
		}

		protected virtual void WriteExtra(XElement root) { }

		protected virtual void ReadExtra(XElement root) { }

		protected void ReadProject(XElement root, bool readData, bool readIdentity)
		{
			if (root == null || root.Name != "SPProject")
				throw new InvalidDataException("Not a project file.");
			// A file without a Version counts as version 0 and is therefore flagged as old format.
			int version = (int?)root.Attribute("Version") ?? 0;
			if (version > FILE_FORMAT_VERSION)
				throw new FileSavedByAMoreRecentVersionException(version.ToString());
			OldFileFormat = version < FILE_FORMAT_VERSION;
			ReadFileHeader(root.Element("FileHeader"));
			BlastHeader.ReadXml(root.Element("BlastHeader"));
			// When readData is false, only the two headers are read.
			if (!readData)
				return;
			SPDefaultValues.ReadXml(root.Element("Defaults"));
			SPDesignData.ReadXml(root.Element("DesignData"));
			UserSettings.ReadXml(root.Element("UserSettings"));
			UIDefaults.HoleVisibility = HoleVisibilityMgr.FromXml(root.Element("HoleVisibility"), this);
			XElement v = root.Element("View");
			if (v != null)
			{
				UIDefaults.MainWindowState = new EVViewport
				{
					CentreX = (double)v.Attribute("X"),
					CentreY = (double)v.Attribute("Y"),
					Scale = (double)v.Attribute("Scale"),
					UpAngle = (double)v.Attribute("Up"),
				};
			}
			// Layers must be read before the entities, because ReadEntities resolves each entity's
			// layer by ID. Resources come before PickLists are invalidated, so the lists are
			// rebuilt from the new products.
			LayerManager.ReadXml(root.Element("Layers"));
			Resources.ReadXml(root.Element("Resources"));
			PickLists.InvalidateLists();
			foreach (BaseEntity e in ReadEntities(root.Element("Entities")))
				AddEntity(e, false);
			// Runs only after every entity is added, so a row can find a baseline that appears
			// later in the file.
			LinkEntities(_Entities);
			ReadExtra(root);
			string thumb = (string)root.Element("Thumbnail");
			if (thumb != null)
			{
				// Copying the decoded image into a new Bitmap lets the stream be closed. GDI+
				// otherwise needs the stream kept open for the image's lifetime.
				using (var ms = new MemoryStream(Convert.FromBase64String(thumb)))
					DataFileMgr.Thumbnail = new Bitmap(Image.FromStream(ms));
			}
			// Templates drop CosmosSettings, so a project started from a template does not carry
			// the template's identity.
			if (!readIdentity)
				BlastHeader.CosmosSettings = null;
		}

		protected List<BaseEntity> ReadEntities(XElement entities)
		{
			var list = new List<BaseEntity>();
			if (entities == null)
				return list;
			foreach (XElement x in entities.Elements())
			{
				// Unknown element names are logged and skipped, so one bad entity does not stop
				// the file loading.
				BaseEntity e = BaseEntity.Create(x.Name.LocalName);
				if (e == null)
				{
					AppUtils.LogError("Unknown entity in project file: " + x.Name.LocalName);
					continue;
				}
				e.ReadXml(x);
				int? layer = (int?)x.Attribute("Layer");
				// A missing Layer attribute leaves the layer null for AddEntity's placement.
				e.Layer = layer.HasValue ? LayerManager.LayerByID(layer.Value) : null;
				list.Add(e);
			}
			return list;
		}

		protected void LinkEntities(IEnumerable<BaseEntity> entities)
		{
			// Baselines are looked up among all project entities, not only the ones passed in, so
			// those must already be added.
			List<SPBaseline> baselines = _Entities.OfType<SPBaseline>().ToList();
			foreach (SPRow row in entities.OfType<SPRow>())
			{
				if (row.BaselineID.HasValue)
					row.Baseline = baselines.FirstOrDefault(b => b.ID == row.BaselineID.Value);
				foreach (SPHole hole in row.Holes.OfType<SPHole>())
					hole.Row = row;
			}
		}

		/// <summary>
		/// Views are detached before entities are removed so that no view keeps this project as its
		/// data owner. The dirty flag is left unchanged.
		/// </summary>
		public void ReleaseAll()
		{
			foreach (object view in _Views.ToList())
				DetachView(view);
			foreach (BaseEntity e in _Entities.ToList())
				LayerManager.Remove(e);
			_Entities.Clear();
			UndoManager.Clear();
		}

		/// <summary>
		/// Clearing Modified drops every subscriber, so nothing outside keeps this project alive
		/// through the event.
		/// </summary>
		public virtual void ForceDispose()
		{
			DataFileMgr.Thumbnail?.Dispose();
			DataFileMgr.Thumbnail = null;
			Modified = null;
		}

		#endregion
	}
}
