using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace Adapa.WinForms
{
    // A tree of preferences kept in an XML file; a path such as "CEIP/en/Crc" names an element. Every change is written to the file at once.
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

        // The branch at path, made when missing; its paths are read relative to it.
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

        public bool DoesPathExist(string path)
        {
            return Exists(path);
        }

        // The value at path; throws when there is none.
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

        // The values at path; each throws when there is none.
        public bool asBool(string path)
        {
            return bool.Parse(asString(path));
        }

        public int asInteger(string path)
        {
            return int.Parse(asString(path), NumberStyles.Integer, CultureInfo.InvariantCulture);
        }

        public double asDouble(string path)
        {
            return double.Parse(asString(path), NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        // The value at path as a member of the enum type; defaultValue where there is none or it names no member.
        public object asEnum(string path, Type enumType, object defaultValue = null)
        {
            if (defaultValue == null)
            {
                return Enum.Parse(enumType, asString(path));
            }
            string value = asString(path, null);
            return value != null && Enum.IsDefined(enumType, value) ? Enum.Parse(enumType, value) : defaultValue;
        }

        // The value at path as an object of type (written by SetValue as XML); null where there is none.
        public object asObject(string path, Type type)
        {
            XmlElement node = Find(path, false);
            if (node == null || !node.HasChildNodes || node.FirstChild.NodeType != XmlNodeType.Element)
            {
                return null;
            }
            try
            {
                using (var reader = new XmlNodeReader(node.FirstChild))
                {
                    return new XmlSerializer(type).Deserialize(reader);
                }
            }
            catch (InvalidOperationException)
            {
                return null;
            }
        }

        public string[] asStringArray(string path)
        {
            return (string[])asObject(path, typeof(string[])) ?? new string[0];
        }

        public void SetDouble(string path, double value)
        {
            SetValue(path, value);
        }

        // Sets the value at path: an array is kept as XML, anything else as its text.
        public void SetValue(string path, object value)
        {
            XmlElement node = Find(path, true);
            if (value is Array)
            {
                var text = new StringWriter(CultureInfo.InvariantCulture);
                new XmlSerializer(value.GetType()).Serialize(text, value);
                var document = new XmlDocument();
                document.LoadXml(text.ToString());
                node.RemoveAll();
                node.AppendChild(_Document.ImportNode(document.DocumentElement, true));
            }
            else
            {
                node.InnerText = Convert.ToString(value, CultureInfo.InvariantCulture);
            }
            Save();
        }

        public void SetInteger(string path, int value)
        {
            SetValue(path, value);
        }

        // Sets the value only where the path holds none yet.
        public void SetDefault(string path, string value)
        {
            if (!Exists(path))
            {
                SetValue(path, value);
            }
        }

        // Removes every value below this branch.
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
