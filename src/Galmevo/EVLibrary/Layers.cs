// Layers and invalidation flags of a project.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Xml.Linq;

namespace Galmevo.EVLibrary
{
	/// <summary>
	/// A set of flags held as bits of a long; sets are combined and tested with bitwise operations.
	/// </summary>
	public interface IInvalidationSet
	{
		long Flags { get; }

		void Add(IInvalidationSet other);

		void Clear(IInvalidationSet other);

		bool IsInvalid(IInvalidationSet other);
	}

	public class InvalidationSet : IInvalidationSet
	{
		public InvalidationSet(long flags = 0)
		{
			Flags = flags;
		}

		public long Flags { get; private set; }

		/// <summary>
		/// ORs in the other set's bits, e.g. 0b001 with 0b100 gives 0b101.
		/// </summary>
		public void Add(IInvalidationSet other) => Flags |= other.Flags;

		/// <summary>
		/// Removes only the other set's bits: 0b101 cleared by 0b100 leaves 0b001.
		/// </summary>
		public void Clear(IInvalidationSet other) => Flags &= ~other.Flags;

		/// <summary>
		/// True when the two sets share at least one bit.
		/// </summary>
		public bool IsInvalid(IInvalidationSet other) => (Flags & other.Flags) != 0;
	}

	public interface ILayer
	{
		int ID { get; }

		string Name { get; set; }

		bool Visible { get; set; }

		bool Locked { get; set; }

		Color Color { get; set; }

		int LineWeight { get; set; }

		/// <summary>
		/// BaseLayerManager.Place and Remove keep this list in step with each entity's Layer.
		/// </summary>
		List<BaseEntity> Entities { get; }
	}

	public class BaseLayer : ILayer
	{
		public enum LayerLineStyle
		{
			Solid,
			Dash,
			Dot,
			DashDot,
		}

		public BaseLayer(int id, string name, Color color)
		{
			ID = id;
			Name = name;
			Color = color;
			// A new layer starts visible, unlocked, with line weight 1 and the Solid line style.
			Visible = true;
			LineWeight = 1;
			Entities = new List<BaseEntity>();
		}

		public int ID { get; }

		public string Name { get; set; }

		public bool Visible { get; set; }

		public bool Locked { get; set; }

		public Color Color { get; set; }

		public int LineWeight { get; set; }

		public LayerLineStyle LineStyle { get; set; }

		public List<BaseEntity> Entities { get; }

		public override string ToString() => Name;
	}

	public class BaseLayerManager
	{
		private readonly List<BaseLayer> _Layers = new List<BaseLayer>();
		private ILayer _DefaultLayer;

		public BaseLayerManager() => DataState = new InvalidationSet();

		public IInvalidationSet DataState { get; }

		public IEnumerable<ILayer> Layers => _Layers;

		public ILayer DefaultLayer
		{
			// The first read takes layer 0, creating it if needed, so the getter never returns
			// null.
			get { return _DefaultLayer ?? (_DefaultLayer = LayerByID(0)); }
			set { _DefaultLayer = value; }
		}

		public BaseLayer AddLayer(int id, string name, Color color)
		{
			var layer = new BaseLayer(id, name, color);
			_Layers.Add(layer);
			return layer;
		}

		/// <summary>
		/// Never returns null: an unknown ID adds a black layer named "Layer " plus the ID, e.g. 7
		/// gives "Layer 7", so a plain lookup can grow the list.
		/// </summary>
		public ILayer LayerByID(int id) => _Layers.FirstOrDefault(l => l.ID == id) ?? AddLayer(id, "Layer " + id, Color.Black);

		public IEnumerable<ILayer> SelectableLayers() => _Layers.Where(l => l.Visible && !l.Locked);

		public void ShowAll()
		{
			foreach (BaseLayer layer in _Layers)
				layer.Visible = true;
			// -1 has every bit set, so every flag is marked invalid.
			Invalidate(new InvalidationSet(-1));
		}

		public void Invalidate(IInvalidationSet set) => DataState.Add(set);

		public void Place(BaseEntity entity)
		{
			if (entity.Layer == null)
				entity.Layer = DefaultLayer;
			// The Contains check keeps an entity listed once even if Place is called again.
			if (!entity.Layer.Entities.Contains(entity))
				entity.Layer.Entities.Add(entity);
		}

		public void Remove(BaseEntity entity) => entity.Layer?.Entities.Remove(entity);

		public XElement ToXml()
		{
			// The colour is stored as its ARGB integer and the line style by its enum name.
			return new XElement("Layers", new XAttribute("Default", DefaultLayer.ID),
				_Layers.Select(l => new XElement("Layer",
					new XAttribute("ID", l.ID), new XAttribute("Name", l.Name), new XAttribute("Visible", l.Visible),
					new XAttribute("Locked", l.Locked), new XAttribute("Color", l.Color.ToArgb()),
					new XAttribute("LineWeight", l.LineWeight), new XAttribute("LineStyle", l.LineStyle))));
		}

		public void ReadXml(XElement e)
		{
			if (e == null)
				return;
			foreach (XElement x in e.Elements("Layer"))
			{
				// Each XML layer updates the layer with the same ID or creates it; layers absent
				// from the XML stay as they are. A missing ID, Visible, Locked, Color or
				// LineWeight attribute makes its cast throw.
				var layer = (BaseLayer)LayerByID((int)x.Attribute("ID"));
				layer.Name = (string)x.Attribute("Name");
				layer.Visible = (bool)x.Attribute("Visible");
				layer.Locked = (bool)x.Attribute("Locked");
				layer.Color = Color.FromArgb((int)x.Attribute("Color"));
				layer.LineWeight = (int)x.Attribute("LineWeight");
				BaseLayer.LayerLineStyle style;
				// A missing or unknown style name falls back to Solid.
				layer.LineStyle = Enum.TryParse((string)x.Attribute("LineStyle"), out style) ? style : BaseLayer.LayerLineStyle.Solid;
			}
			// Set after all layers are read so it can name a layer from the file; without the
			// attribute it is layer 0.
			DefaultLayer = LayerByID((int?)e.Attribute("Default") ?? 0);
		}
	}
}
