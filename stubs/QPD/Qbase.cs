// Stand-in for the maker's QPD database library (namespaces Qbase and Magiqpd), which is not
// served: only the members QPDManager calls. A database is an XML file of records; each record
// has a class, an ID, fields by attribute ID and an optional attachment. The DDQ (schema) file
// must exist but is not read.
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Qbase
{
    public class CQbaseFile
    {
        private XDocument database;
        private string fileName;
        private XElement record;

        /// <summary>Creates (createDB) or opens the .qpd file; false without the DDQ file.</summary>
        public bool openDatabase(string ddqFile, string qpdFile, bool createDB)
        {
            if (!File.Exists(ddqFile) || (!createDB && !File.Exists(qpdFile)))
                return false;
            database = createDB ? new XDocument(new XElement("Database")) : XDocument.Load(qpdFile);
            fileName = qpdFile;
            database.Save(fileName);
            return true;
        }

        /// <summary>Writes every saved record to the file and closes it.</summary>
        public bool closeDatabase()
        {
            if (database == null)
                return false;
            database.Save(fileName);
            database = null;
            record = null;
            return true;
        }

        public bool createRec(uint classID, string recID)
        {
            if (database == null || recID == null)
                return false;
            record = new XElement("Record", new XAttribute("class", classID), new XAttribute("id", recID));
            return true;
        }

        public bool setStr(short aid, string value)
        {
            return SetField(aid, value ?? string.Empty);
        }

        public bool setShort(short aid, short value)
        {
            return SetField(aid, value);
        }

        public bool setStrArray(short aid, string[] values)
        {
            return values != null && SetField(aid, values.Select(v => new XElement("Item", v)));
        }

        /// <summary>Stores each struct as an item with its public fields as attributes.</summary>
        public bool setStructArray<T>(short aid, T[] values)
        {
            return values != null && SetField(aid, values.Select(v => new XElement("Item", typeof(T).GetFields().Select(f => new XAttribute(f.Name, f.GetValue(v))))));
        }

        public bool setAttachment(MemoryStream stream)
        {
            if (record == null)
                return false;
            record.SetElementValue("Attachment", Convert.ToBase64String(stream.ToArray()));
            return true;
        }

        /// <summary>Saves the open record, in place of a saved one of the same class and ID.</summary>
        public bool saveRec()
        {
            if (record == null)
                return false;
            database.Root.Elements("Record").Where(r => (string)r.Attribute("class") == (string)record.Attribute("class") && (string)r.Attribute("id") == (string)record.Attribute("id")).Remove();
            database.Root.Add(record);
            record = null;
            return true;
        }

        private bool SetField(short aid, object content)
        {
            if (record == null)
                return false;
            record.Elements("Field").Where(f => (short)f.Attribute("aid") == aid).Remove();
            record.Add(new XElement("Field", new XAttribute("aid", aid), content));
            return true;
        }
    }
}

namespace Magiqpd
{
    public struct CqpdPipeConnectionInfo
    {
        public int connId;
        public float dn;
        public int functionId;
        public int subItemId;
    }

    public struct CDpCurve
    {
        public float Qv;
        public float Dp;
    }

    public struct CQvDpLwPoints
    {
        public float Qv;
        public float Dp;
        public float Lw63;
        public float Lw125;
        public float Lw250;
        public float Lw500;
        public float Lw1000;
        public float Lw2000;
        public float Lw4000;
        public float Lw8000;
    }

    public struct CAirDeviceDimData
    {
        public int Fnc;
        public float d1;
        public float d2;
        public float qvmin;
        public float qvmax;
        public float dpmin;
        public float dpmax;
    }
}
