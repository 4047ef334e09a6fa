// Stand-in for the framework's local quote database (COM.QuotationDataBase.OprateDataBase): one
// file per database, Config\sys\DataBase\<name>.db, holding named tables of rows as XML
// (<Database><Table Name="…"><Row Property="value" …/></Table></Database>), one attribute per
// public property of the row type. ReloadTable replaces a table's rows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace COM.QuotationDataBase
{
    public partial class OprateDataBase
    {
        public static OprateDataBase Instance { get; } = new OprateDataBase();

        public string Folder { get; set; } = "Config\\sys\\DataBase";

        private readonly object locker = new object();

        public void ReloadTable<T>(List<T> rows, string dataBase, string tableName)
        {
            var props = typeof(T).GetProperties().Where(p => p.CanRead && p.GetIndexParameters().Length == 0).ToList();
            var table = new XElement("Table", new XAttribute("Name", tableName), rows.Select(r => new XElement("Row",
                props.Select(p => new XAttribute(p.Name, Convert.ToString(p.GetValue(r), CultureInfo.InvariantCulture) ?? string.Empty)))));
            lock (locker)
            {
                Directory.CreateDirectory(Folder);
                string path = Path.Combine(Folder, dataBase + ".db");
                var root = File.Exists(path) ? XElement.Load(path) : new XElement("Database");
                root.Elements("Table").Where(t => (string)t.Attribute("Name") == tableName).Remove();
                root.Add(table);
                root.Save(path);
            }
        }
    }
}
