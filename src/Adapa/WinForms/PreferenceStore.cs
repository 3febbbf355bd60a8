using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace Adapa.WinForms
{
    /// <summary>
    /// A tree of preferences kept in an XML file; a path such as "CEIP/en/Crc" names an element. Every change is
    /// written to the file at once.
    /// </summary>
    public class PreferenceStore
    {
        private readonly string _FileName;
        private readonly XmlDocument _Document;
        private readonly XmlElement _Root;

        public PreferenceStore(string fileName)
        {
            _FileName = fileName;
            _Document = new XmlDocument();
            if (File.Exists(fileName))
            {
                try
                {
                    _Document.Load(fileName);
                }
                catch (XmlException)
                {
                    _Document = new XmlDocument();
                }
            }
            if (_Document.DocumentElement == null)
            {
                _Document.AppendChild(_Document.CreateElement("Preferences"));
            }
            _Root = _Document.DocumentElement;
        }

        private PreferenceStore(PreferenceStore owner, XmlElement root)
        {
            _FileName = owner._FileName;
            _Document = owner._Document;
            _Root = root;
        }

        /// <summary>
        /// The branch at path, made when missing; its paths are read relative to it.
        /// </summary>
        public PreferenceStore NavigatePath(string path)
        {
            return string.IsNullOrEmpty(path) ? this : new PreferenceStore(this, Find(path, true));
        }

        private XmlElement Find(string path, bool create)
        {
            XmlElement node = _Root;
            foreach (string part in path.Split(new[] { '/', '\\' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string name = XmlConvert.EncodeLocalName(part);
                XmlElement child = node[name];
                if (child == null)
                {
                    if (!create)
                    {
                        return null;
                    }
                    child = _Document.CreateElement(name);
                    node.AppendChild(child);
                }
                node = child;
            }
            return node;
        }

        public bool Exists(string path)
        {
            return Find(path, false) != null;
        }

        /// <summary>
        /// The value at path; throws when there is none.
        /// </summary>
        public string asString(string path)
        {
            XmlElement node = Find(path, false);
            if (node == null)
            {
                throw new ArgumentException("Preference not found: " + path);
            }
            return node.InnerText;
        }

        public string asString(string path, string defaultValue)
        {
            XmlElement node = Find(path, false);
            return node == null ? defaultValue : node.InnerText;
        }

        public int asInteger(string path, int defaultValue)
        {
            int result;
            return int.TryParse(asString(path, null), NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : defaultValue;
        }

        public double asDouble(string path, double defaultValue)
        {
            double result;
            return double.TryParse(asString(path, null), NumberStyles.Float, CultureInfo.InvariantCulture, out result) ? result : defaultValue;
        }

        public bool asBool(string path, bool defaultValue)
        {
            bool result;
            return bool.TryParse(asString(path, null), out result) ? result : defaultValue;
        }

        public void SetValue(string path, object value)
        {
            Find(path, true).InnerText = Convert.ToString(value, CultureInfo.InvariantCulture);
            Save();
        }

        public void SetInteger(string path, int value)
        {
            SetValue(path, value);
        }

        /// <summary>
        /// Sets the value only where the path holds none yet.
        /// </summary>
        public void SetDefault(string path, string value)
        {
            if (!Exists(path))
            {
                SetValue(path, value);
            }
        }

        /// <summary>
        /// Removes every value below this branch.
        /// </summary>
        public void Clear()
        {
            _Root.RemoveAll();
            Save();
        }

        public void Save()
        {
            lock (_Document)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(_FileName));
                _Document.Save(_FileName);
            }
        }
    }
}
