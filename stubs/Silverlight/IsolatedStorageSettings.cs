// Stand-in for Silverlight's IsolatedStorageSettings: a dictionary kept in a file of .NET's own
// user isolated store, read on first use and written back by Save(). Each value is written with
// DataContractSerializer, as Silverlight's own settings are, so it comes back whole.
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml;

namespace System.IO.IsolatedStorage
{
    public sealed class IsolatedStorageSettings
    {
        private const string FileName = "ApplicationSettings.xml";
        private static IsolatedStorageSettings applicationSettings;
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        private IsolatedStorageSettings()
        {
            // This is .NET's per-user, per-assembly store, where Silverlight keeps these settings
            // in the application's own store.
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForAssembly())
            {
                if (!store.FileExists(FileName)) return;
                using (Stream stream = store.OpenFile(FileName, FileMode.Open))
                using (XmlReader reader = XmlReader.Create(stream))
                {
                    reader.ReadStartElement("settings");
                    while (reader.IsStartElement("entry"))
                    {
                        string key = reader.GetAttribute("key");
                        Type type = Type.GetType(reader.GetAttribute("type"), true);
                        reader.ReadStartElement("entry");
                        values[key] = new DataContractSerializer(type).ReadObject(reader);
                        reader.ReadEndElement();
                    }
                }
            }
        }

        /// <summary>
        /// Silverlight's class also offers SiteSettings and a full IDictionary with Add,
        /// TryGetValue and Count; this stub has only the indexer, Contains, Remove and Save.
        /// </summary>
        public static IsolatedStorageSettings ApplicationSettings
        {
            get
            {
                if (applicationSettings == null) applicationSettings = new IsolatedStorageSettings();
                return applicationSettings;
            }
        }

        public object this[string key]
        {
            get { return values[key]; }
            set { values[key] = value; }
        }

        public bool Contains(string key)
        {
            return values.ContainsKey(key);
        }

        public bool Remove(string key)
        {
            return values.Remove(key);
        }

        public void Save()
        {
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForAssembly())
            using (Stream stream = store.CreateFile(FileName))
            using (XmlWriter writer = XmlWriter.Create(stream))
            {
                writer.WriteStartElement("settings");
                foreach (KeyValuePair<string, object> entry in values)
                {
                    writer.WriteStartElement("entry");
                    writer.WriteAttributeString("key", entry.Key);
                    writer.WriteAttributeString("type", entry.Value.GetType().AssemblyQualifiedName);
                    new DataContractSerializer(entry.Value.GetType()).WriteObject(writer, entry.Value);
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
        }
    }
}
