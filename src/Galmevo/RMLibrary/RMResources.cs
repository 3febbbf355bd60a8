// The resource library: products (explosives, initiation systems) read from the region's XML library, and a project's own resources.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Adapa.WinForms;
using Galmevo.Utils;

namespace Galmevo.RMLibrary
{
	public enum ResourceRead
	{
		ALL,
		DECK,
		COLUMN,
		INITIATION,
	}

	/// <summary>
	/// A resource is identified by its RID. Every lookup, duplicate test and exclusion here
	/// compares RIDs, never names.
	/// </summary>
	public class RMResource
	{
		public RMResource(string rid, string name)
		{
			RID = rid;
			Name = name;
		}

		public string RID { get; }

		public string Name { get; set; }

		public Guid? CosmosID { get; set; }

		public string GetRID() => RID;

		public virtual XElement ToXml()
		{
			// The element is named after the runtime type, which is how FromXml tells an
			// ISResource from an explosive.
			var e = new XElement(GetType().Name, new XAttribute("RID", RID), new XAttribute("Name", Name));
			if (CosmosID.HasValue)
				e.SetAttributeValue("CosmosID", CosmosID.Value);
			return e;
		}

		public static RMResource FromXml(XElement e)
		{
			string rid = (string)e.Attribute("RID");
			string name = (string)e.Attribute("Name") ?? rid;
			RMResource r;
			// Only elements named "ISResource" become initiation products; any other name becomes
			// an ExplResource. Missing attributes take defaults: Name falls back to the RID,
			// Density to 1.0 and Delay to 0.0.
			if (e.Name == "ISResource")
			{
				r = new ISResource(rid, name) { Delay = (double?)e.Attribute("Delay") ?? 0.0 };
			}
			else
			{
				r = new ExplResource(rid, name) { Density = (double?)e.Attribute("Density") ?? 1.0 };
			}
			r.CosmosID = (Guid?)e.Attribute("CosmosID");
			return r;
		}

		public override string ToString() => Name;
	}

	public class ExplResource : RMResource
	{
		public const string RID_AIR = "AIR";

		public ExplResource(string rid, string name)
			: base(rid, name)
		{
			Density = 1.0;
		}

		public double Density { get; set; }

		public override XElement ToXml()
		{
			XElement e = base.ToXml();
			e.SetAttributeValue("Density", Density);
			return e;
		}
	}

	public class ISResource : RMResource
	{
		public ISResource(string rid, string name)
			: base(rid, name)
		{
		}

		public double Delay { get; set; }

		public override XElement ToXml()
		{
			XElement e = base.ToXml();
			e.SetAttributeValue("Delay", Delay);
			return e;
		}
	}

	public class RMXMLInterface
	{
		private List<RMResource> _Cache;

		public RMXMLInterface(string region) => Region = region;

		public string Region { get; }

		/// <summary>
		/// The file lies under the user's Resources folder, which ResourceSynchronise fills from
		/// the machine's folder.
		/// </summary>
		public string LibraryFile => Path.Combine(AppUtils.AppDataFolder(), "Resources", Region, "products.xml");

		public void EnsureResourcesLoaded(Set<ResourceRead> parts)
		{
			// The library is read only on the first call. Later calls use the cache until
			// RefreshCache or Save replaces it.
			if (_Cache == null)
				RefreshCache();
		}

		public void RefreshCache()
		{
			_Cache = new List<RMResource>();
			if (File.Exists(LibraryFile))
			{
				// A failed read is logged and still leaves a non-null cache, so the read is not
				// retried until RefreshCache is called.
				try
				{
					_Cache.AddRange(XDocument.Load(LibraryFile).Root.Elements().Select(RMResource.FromXml));
				}
				catch (Exception ex)
				{
					AppUtils.LogError("Product library not read from " + LibraryFile + ": " + ex.Message);
				}
			}
		}

		public IEnumerable<RMResource> AllResources()
		{
			EnsureResourcesLoaded(null);
			return _Cache;
		}

		/// <summary>
		/// Yields library explosives whose RID appears nowhere in source. A null source yields them
		/// all.
		/// </summary>
		public IEnumerable<ExplResource> GetExplPickListData(IEnumerable<RMResource> source) => AllResources().OfType<ExplResource>().Where(r => source == null || source.All(s => s.RID != r.RID));

		public IEnumerable<ISResource> GetISPickListData(IEnumerable<RMResource> source) => AllResources().OfType<ISResource>().Where(r => source == null || source.All(s => s.RID != r.RID));

		public void Save(IEnumerable<RMResource> resources)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(LibraryFile));
			new XDocument(new XElement("Products", resources.Select(r => r.ToXml()))).Save(LibraryFile);
			// The cache becomes the saved list, so the file need not be read back.
			_Cache = resources.ToList();
		}
	}

	public class RMExclusions
	{
		private readonly HashSet<string> _Excluded = new HashSet<string>();

		public void Clear() => _Excluded.Clear();

		public void SetInclusions(List<string> all, List<string> inclusions)
		{
			// Adds to the excluded set every RID in all that is missing from inclusions. A null
			// inclusions excludes them all. For example, all of A, B, C with inclusions B excludes
			// A and C. Earlier exclusions remain until Clear.
			foreach (string rid in all.Where(r => inclusions == null || !inclusions.Contains(r)))
				_Excluded.Add(rid);
		}

		public bool IsExcluded(string rid) => _Excluded.Contains(rid);

		public IEnumerable<string> Excluded => _Excluded;
	}

	public class RMResourceMgr : IEnumerable<RMResource>
	{
		private readonly List<RMResource> _Resources = new List<RMResource>();

		public RMResourceMgr() => Exclusions = new RMExclusions();

		public RMExclusions Exclusions { get; }

		public IEnumerable<RMResource> Source => _Resources;

		public event EventHandler ResourcesUpdated;

		public void Add(RMResource resource)
		{
			// A resource whose RID is already held is ignored, so the first one added wins.
			if (_Resources.All(r => r.RID != resource.RID))
				_Resources.Add(resource);
		}

		public RMResource Find(string rid) => _Resources.FirstOrDefault(r => r.RID == rid);

		public void RefreshResources()
		{
			RMXMLInterface library = RMLibraryMgr.GetDataInterface();
			// Each project resource is replaced in place by the library object with the same RID,
			// keeping the order. Resources missing from the library stay as they were.
			for (int i = 0; i < _Resources.Count; i++)
			{
				RMResource fresh = library.AllResources().FirstOrDefault(r => r.RID == _Resources[i].RID);
				if (fresh != null)
					_Resources[i] = fresh;
			}
		}

		public void UpdateResources() => ResourcesUpdated?.Invoke(this, EventArgs.Empty);

		public IEnumerator<RMResource> GetEnumerator() => _Resources.GetEnumerator();

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public XElement ToXml()
		{
			return new XElement("Resources", _Resources.Select(r => r.ToXml()),
				new XElement("Exclusions", Exclusions.Excluded.Select(x => new XElement("RID", x))));
		}

		public void ReadXml(XElement e)
		{
			_Resources.Clear();
			Exclusions.Clear();
			// A null element leaves the manager empty.
			if (e == null)
				return;
			// Every child except Exclusions is read as a resource. Passing the listed RIDs with
			// null inclusions marks each of them excluded again.
			_Resources.AddRange(e.Elements().Where(x => x.Name != "Exclusions").Select(RMResource.FromXml));
			List<string> excluded = e.Element("Exclusions")?.Elements("RID").Select(x => x.Value).ToList() ?? new List<string>();
			Exclusions.SetInclusions(excluded, null);
		}
	}

	public class RMPickLists
	{
		private readonly RMResourceMgr _Resources;
		private List<ExplResource> _Explosives;
		private List<ISResource> _Initiation;

		public RMPickLists(RMResourceMgr resources) => _Resources = resources;

		/// <summary>
		/// Each list is built on first use and kept until InvalidateLists. It must be invalidated
		/// after the project's resources or exclusions change.
		/// </summary>
		public List<ExplResource> Explosives => _Explosives ?? (_Explosives = Build<ExplResource>(RMLibraryMgr.GetDataInterface().GetExplPickListData(_Resources.Source)));

		public List<ISResource> Initiation => _Initiation ?? (_Initiation = Build<ISResource>(RMLibraryMgr.GetDataInterface().GetISPickListData(_Resources.Source)));

		public void InvalidateLists()
		{
			_Explosives = null;
			_Initiation = null;
		}

		/// <summary>
		/// Project resources come first, followed by library ones not in the project. Any excluded
		/// RID is dropped from both.
		/// </summary>
		private List<T> Build<T>(IEnumerable<T> library) where T : RMResource => _Resources.OfType<T>().Concat(library).Where(r => !_Resources.Exclusions.IsExcluded(r.RID)).ToList();
	}
}
