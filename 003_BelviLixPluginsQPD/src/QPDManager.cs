/*
 * Writes product data for shunt stations and air devices into a QPD database file through the
 * Qbase file wrapper held in qBaseFile. The constructor builds the DDQ and QModel folder paths
 * from the executing assembly's location and fills lookup tables that map class names and
 * market-area or language codes to numeric IDs. A caller opens a database with one of the OpenDB
 * overloads, which set QpdFileName and the shared qBaseFile, then adds records with
 * CreateShuntRecords or CreateAirDeviceRecords, and finally calls CloseDB. Each record is built in
 * the same order: CreateRecord, a series of set calls, then SaveRecord, followed by an xQModel
 * record that carries the matching .qmd file as an attachment. Failures at any step reach the
 * caller as a plain Exception with a short message.
 */
#region Using Directives

using BelviLix.Plugins.Models.Shunt;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using BelviLix.Plugins.Models;
using BelviLix.Plugins.Models.Ventilation;

#endregion

namespace BelviLix.Plugins.QPD
{
    #region Class QPDManager

    /// <summary>
    /// qBaseFile is assigned only in CreateOpenDatabase, so an OpenDB overload must run before any
    /// record method or CloseDB.
    /// </summary>
    public class QPDManager
    {
        #region Public Definitions

        /// <summary>
        /// Of these codes, only Wall is used in this class, in InsertAirDeviceFamilySingleFields.
        /// </summary>
        public class InstallationDefinition
        {
            public static string Ceiling = "CU";
            public static string Wall = "WB";
            public static string Floor = "FD";
        }

        /// <summary>
        /// Chooses the source in InsertAirDeviceDimData. Family writes the family data with D1 and
        /// D2 zeroed. Variant uses the variant's own data when it has some.
        /// </summary>
        public class RecordType
        {
            public static short Family = 0;
            public static short Variant = 1;
        }

        /// <summary>
        /// Each value is cast to int and stored as functionId in one of the four pipe connection
        /// entries built by CreateShuntRecords.
        /// </summary>
        public enum PipeConnFunctID { primSupply = 10, primReturn = 11, secSupply = 20, secReturn = 21 };

        /// <summary>
        /// NewDB passes true as the create flag to openDatabase, and OpenDB passes false.
        /// </summary>
        public enum Mode { NewDB = 0, OpenDB = 1 };

        #endregion

        #region Private Variables

        /// <summary>
        /// A new wrapper replaces this one on every CreateOpenDatabase call, and every set, create
        /// and save call in the class goes through it.
        /// </summary>
        private Qbase.CQbaseFile qBaseFile;

        /// <summary>
        /// Maps a language code to its description attribute ID. InsertAirDeviceDescriptions skips
        /// languages that are not listed here.
        /// </summary>
        private Dictionary<string, short> dictLanguageDescriptionAID;

        /// <summary>
        /// Maps a class name to the numeric class ID passed to createRec. CreateRecord throws for
        /// any name missing here, so a new record class must be added to this table first.
        /// </summary>
        private Dictionary<string, uint> dictProductClassCID;

        /// <summary>
        /// Maps a market-area code to a product code attribute ID. An "ALL" entry is also written
        /// to attribute 1505.
        /// </summary>
        private Dictionary<string, short> dictProductCodeAID;

        /// <summary>
        /// Maps a market-area code to a web link attribute ID. Entries with areas that are not
        /// listed are skipped.
        /// </summary>
        private Dictionary<string, short> dictWeblinkAID;

        #endregion

        #region Constructors

        /// <summary>
        /// Example: for an assembly in C:\Addins, DdqPath becomes C:\Addins\ and QmdPath becomes
        /// C:\Addins\Models\.
        /// </summary>
        public QPDManager()
        {
            // Get the folder where the add-in is stored and combine this with the DDQ file name.
            DdqPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

            // Add-in version specific DDQ file.
            DdqFileName = "MagiQPD.ddq";

            // Path.GetDirectoryName returns the folder without a trailing separator. The
            // concatenations DdqPath + DdqFileName and QmdPath + id + ".qmd" depend on the
            // separator added here.
            if (!DdqPath.EndsWith("\\"))
            {
                DdqPath += "\\";
            }

            // Path to QModel folder.
            QmdPath = DdqPath;
            // QmdPath takes the value of DdqPath after the separator check, so it already ends
            // with a backslash before Models\ is appended.
            QmdPath += "Models\\";

            // All four tables are filled here because the record methods use them without null
            // checks.
            InitLanguageDescriptionAIDDictionary();

            InitProductClassCIDDictionary();

            InitProductCodeAIDDictionary();

            InitWeblinkAIDDictionary();
        }

        #endregion

        #region Public Properties

        public string DdqPath { get; set; }

        public string DdqFileName { get; private set; }

        /// <summary>
        /// Set by both OpenDB overloads and copied onto each shunt or air device object passed to
        /// this class.
        /// </summary>
        public string QpdFileName { get; set; }

        /// <summary>
        /// CreateQModelRecord appends the id directly to this value, so any value assigned here
        /// must end with a backslash.
        /// </summary>
        public string QmdPath { get; set; }

        #endregion

        #region Private Methods

        /// <summary>
        /// Builds a new wrapper and opens the file at DdqPath + DdqFileName together with
        /// QpdFileName. A false result becomes a bare Exception, which the public callers replace
        /// with their own message.
        /// </summary>
        private void CreateOpenDatabase(Mode mode)
        {
            bool createDB = true;

            if (mode == Mode.NewDB)
            {
                qBaseFile = new Qbase.CQbaseFile();
                createDB = true;
            }
            else // Mode.OpenDB
            {
                qBaseFile = new Qbase.CQbaseFile();
                createDB = false;
            }

            // QpdFileName must be set before this call. Both OpenDB overloads assign it first.
            if (!qBaseFile.openDatabase(DdqPath + DdqFileName, QpdFileName, createDB))
            {
                throw new Exception();
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Creates a new database under a unique temporary name. The .qpd file is not removed here.
        /// DeleteDB can remove it later by passing QpdFileName.
        /// </summary>
        public void OpenDB()
        {
            string tempFile = null;
            try
            {
                // GetTempFileName creates an empty file to reserve a unique name. Only the name
                // with its extension changed to .qpd is used, and the reserved file is deleted
                // once the database exists, or when creating it fails.
                tempFile = Path.GetTempFileName();

                // Example: a reserved name ending in tmpA1B2.tmp gives QpdFileName ending in
                // tmpA1B2.qpd in the same folder.
                QpdFileName = Path.ChangeExtension(tempFile, ".qpd");

                CreateOpenDatabase(Mode.NewDB);

                File.Delete(tempFile);
            }
            catch
            {
                try
                {
                    // Errors during cleanup are swallowed so that the message below is the one
                    // that reaches the caller.
                    File.Delete(tempFile);
                }
                catch
                {
                }
                // Every failure in the try block, including one from GetTempFileName, is reported
                // with this one message, and the inner exception is not attached.
                throw new Exception("Cannot create temporary QPD database.");
            }
        }

        /// <summary>
        /// Opens the given file, or creates it when mode is NewDB. Any failure ends as this single
        /// message.
        /// </summary>
        public void OpenDB(string qpdFile, Mode mode)
        {
            try
            {
                QpdFileName = qpdFile;

                this.CreateOpenDatabase(mode);
            }
            catch (Exception)
            {
                throw new Exception("Cannot handle temporary QPD database.");
            }
        }

        /// <summary>
        /// A false result from closeDatabase and any exception, including one raised before a
        /// database was opened, end as the same message.
        /// </summary>
        public void CloseDB()
        {
            try
            {
                if (!qBaseFile.closeDatabase())
                {
                    throw new Exception("Cannot close temporary QPD database.");
                }
            }
            catch (Exception)
            {
                throw new Exception("Cannot close temporary QPD database.");
            }
        }

        /// <summary>
        /// File.Delete does not throw when the file is missing in an existing folder, so only other
        /// IO failures reach the catch block.
        /// </summary>
        public void DeleteDB(string qpdFileName_)
        {
            try
            {
                File.Delete(qpdFileName_);
            }
            catch
            {
                throw new Exception("QPD database temporary file deletion failed.");
            }
        }

        /// <summary>
        /// Example: qmodelID "Q1" reads QmdPath + "Q1.qmd" whole into memory, creates an xQModel
        /// record named Q1, attaches the bytes and saves it. The file is opened before CreateRecord
        /// runs, so a missing file throws before any QModel record is started.
        /// </summary>
        private void CreateQModelRecord(string qmodelID)
        {
            using (FileStream fs = new FileStream(QmdPath + qmodelID + ".qmd", FileMode.Open, FileAccess.Read))
            {
                // Read QModel file
                byte[] bytes = new byte[fs.Length];
                fs.Read(bytes, 0, (int)fs.Length);

                // Create memory stream
                using (MemoryStream ms = new MemoryStream(bytes))
                {
                    // Create QModel record.
                    CreateRecord("xQModel", qmodelID);

                    // Set attachment (QModel file).
                    SetAttachment(ms);

                    // Save QModel record.
                    SaveRecord();
                }
            }
        }

        #endregion

        #region Add

        /// <summary>
        /// Writes one hShuntStationType record keyed by ProductID, then the QModel record for
        /// QModelID. Any failure becomes "QPD database handling error.".
        /// </summary>
        public void CreateShuntRecords(Shunt shunt_)
        {
            const string LabelD = "D";
            const string LabelD1 = "D1";
            const string LabelD2 = "D2";
            const string LabelD3 = "D3";
            const string LabelD4 = "D4";

            // Results are combined with &=, which does not short-circuit, so all ten fields are
            // attempted before a single false fails the whole record.
            bool retVal = true;

            try
            {
                // Save QPD Database file name to shunt object.
                shunt_.QpdFileName = QpdFileName;

                // The record is created before the setters run, and SaveRecord comes after them.
                // The code relies on this order.
                CreateRecord("hShuntStationType", shunt_.ProductID);

                retVal &= qBaseFile.setStr(9552, shunt_.DescriptionGBR);
                retVal &= qBaseFile.setStr(9551, shunt_.DescriptionSWE);
                retVal &= qBaseFile.setStr(1503, shunt_.Manufacturer);
                retVal &= qBaseFile.setStr(1562, shunt_.ProductCode);
                retVal &= qBaseFile.setStr(1549, shunt_.QModelID);
                retVal &= qBaseFile.setStr(1507, shunt_.QModelParams);
                retVal &= qBaseFile.setStr(1512, shunt_.MarketArea);
                retVal &= qBaseFile.setStr(1587, shunt_.ProductURL);
                retVal &= qBaseFile.setShort(1150, shunt_.SizingMode);
                retVal &= qBaseFile.setShort(1153, shunt_.CValve.Position);

                if (!retVal)
                {
                    throw new Exception();
                }

                // Create dictionary from qModelParams.
                Dictionary<string, string> qmp = shunt_.CreateQModelParamsDictionary();

                // Find pipe connections.
                string conn1 = String.Empty;
                string conn2 = String.Empty;
                string conn3 = String.Empty;
                string conn4 = String.Empty;

                Magiqpd.CqpdPipeConnectionInfo[] connInfo = new Magiqpd.CqpdPipeConnectionInfo[4]; // always four fixed pipe connections

                // Pipe sizes come from the QModelParams labels. A "D" entry gives all four
                // connections the same dn and takes precedence even when D1–D4 are present.
                // Otherwise all four of D1–D4 are required. Example: D="25" sets dn 25 everywhere,
                // while D1="20", D2="20", D3="25", D4="25" sets each connection separately. When
                // both forms are missing, the method throws.
                if (qmp.TryGetValue(LabelD, out conn1))
                {
                    float dn;

                    // QModelParams can have only one connection when there is only one simulation type connection (i.e. Static).
                    if (float.TryParse(conn1, out dn))
                    {
                        // Connection IDs 301–304 and the sub item IDs (101 for the primary pair,
                        // 201 for the secondary pair) are fixed. Only dn changes between shunts.
                        connInfo[0] = new Magiqpd.CqpdPipeConnectionInfo { connId = 301, dn = dn, functionId = (int)PipeConnFunctID.primSupply, subItemId = 101 };
                        connInfo[1] = new Magiqpd.CqpdPipeConnectionInfo { connId = 302, dn = dn, functionId = (int)PipeConnFunctID.primReturn, subItemId = 101 };
                        connInfo[2] = new Magiqpd.CqpdPipeConnectionInfo { connId = 303, dn = dn, functionId = (int)PipeConnFunctID.secSupply, subItemId = 201 };
                        connInfo[3] = new Magiqpd.CqpdPipeConnectionInfo { connId = 304, dn = dn, functionId = (int)PipeConnFunctID.secReturn, subItemId = 201 };
                    }
                    else
                    {
                        throw new Exception();
                    }
                }
                else if (qmp.TryGetValue(LabelD1, out conn1) && qmp.TryGetValue(LabelD2, out conn2) && qmp.TryGetValue(LabelD3, out conn3) && qmp.TryGetValue(LabelD4, out conn4))
                {
                    float dn1, dn2, dn3, dn4;

                    if (float.TryParse(conn1, out dn1) && float.TryParse(conn2, out dn2) && float.TryParse(conn3, out dn3) && float.TryParse(conn4, out dn4))
                    {
                        connInfo[0] = new Magiqpd.CqpdPipeConnectionInfo { connId = 301, dn = dn1, functionId = (int)PipeConnFunctID.primSupply, subItemId = 101 };
                        connInfo[1] = new Magiqpd.CqpdPipeConnectionInfo { connId = 302, dn = dn2, functionId = (int)PipeConnFunctID.primReturn, subItemId = 101 };
                        connInfo[2] = new Magiqpd.CqpdPipeConnectionInfo { connId = 303, dn = dn3, functionId = (int)PipeConnFunctID.secSupply, subItemId = 201 };
                        connInfo[3] = new Magiqpd.CqpdPipeConnectionInfo { connId = 304, dn = dn4, functionId = (int)PipeConnFunctID.secReturn, subItemId = 201 };
                    }
                    else
                    {
                        throw new Exception();
                    }
                }
                else
                {
                    throw new Exception();
                }

                // All four connections are written as one struct array under a single attribute.
                if (!qBaseFile.setStructArray(1695, connInfo))
                {
                    throw new Exception();
                }

                // Save record.
                SaveRecord();

                // Create Qmodel record.
                CreateQModelRecord(shunt_.QModelID);
            }
            catch (Exception)
            {
                throw new Exception("QPD database handling error.");
            }
        }

        /// <summary>
        /// The family record is written first, then one record per variant, then the QModel record
        /// for GeometryModelID. The family record lists the variant IDs, and each variant record
        /// points back to the family ID.
        /// </summary>
        public void CreateAirDeviceRecords(AirDevice airDevice_)
        {
            try
            {
                // A null device is turned into the same generic message as every other failure.
                if (airDevice_ == null)
                {
                    throw new Exception();
                }

                // Save QPD Database file name to airDevice object.
                airDevice_.QpdFileName = this.QpdFileName;

                CreateAirDeviceFamilyRecord(airDevice_);

                CreateAirDeviceVariantRecords(airDevice_);

                CreateQModelRecord(airDevice_.GeometryModelID);
            }
            catch
            {
                throw new Exception("QPD database handling error.");
            }
        }

        private void InitWeblinkAIDDictionary()
        {
            // Dictionary.Add throws on a duplicate key, so each code can appear only once in these
            // tables.
            this.dictWeblinkAID = new Dictionary<string, short>();

            this.dictWeblinkAID.Add("ALL", 8529);
            this.dictWeblinkAID.Add("FIN", 8500);
            this.dictWeblinkAID.Add("SWE", 8501);
            this.dictWeblinkAID.Add("NOR", 8504);
            this.dictWeblinkAID.Add("DNK", 8509);
            this.dictWeblinkAID.Add("GBR", 8502);
        }

        private void InitProductCodeAIDDictionary()
        {
            this.dictProductCodeAID = new Dictionary<string, short>();

            // "ALL" maps to 1562, the same attribute that CreateShuntRecords fills from
            // ProductCode.
            this.dictProductCodeAID.Add("ALL", 1562);
            this.dictProductCodeAID.Add("FIN", 9500);
            this.dictProductCodeAID.Add("SWE", 9501);
            this.dictProductCodeAID.Add("NOR", 9504);
            this.dictProductCodeAID.Add("DNK", 9509);
            this.dictProductCodeAID.Add("GBR", 9502);
        }

        private void InitProductClassCIDDictionary()
        {
            this.dictProductClassCID = new Dictionary<string, uint>();

            this.dictProductClassCID.Add("dOutdoorType", 4476737u);
            this.dictProductClassCID.Add("hShuntStationType", 5591880u);
            this.dictProductClassCID.Add("xQModel", 4476241u);
        }

        private void InitLanguageDescriptionAIDDictionary()
        {
            this.dictLanguageDescriptionAID = new Dictionary<string, short>();
            this.dictLanguageDescriptionAID.Add("FIN", 9550);
            this.dictLanguageDescriptionAID.Add("SWE", 9551);
            this.dictLanguageDescriptionAID.Add("NOR", 9554);
            this.dictLanguageDescriptionAID.Add("DNK", 9559);
            this.dictLanguageDescriptionAID.Add("GBR", 9552);
        }

        /// <summary>
        /// Looks up the class name first, so an unknown name throws before the database is touched.
        /// Example: "xQModel" gives class ID 4476241. A false result from createRec also throws.
        /// </summary>
        private void CreateRecord(string classID_, string recID_)
        {
            uint classID = 0;

            if (this.dictProductClassCID.TryGetValue(classID_, out classID))
            {
                if (!qBaseFile.createRec(classID, recID_))
                {
                    throw new Exception();
                }
            }
            else
            {
                throw new Exception();
            }
        }

        private void SetAttachment(MemoryStream ms)
        {
            if (!qBaseFile.setAttachment(ms))
            {
                throw new Exception();
            }
        }

        /// <summary>
        /// Every record path in this class ends here, and a false result from saveRec fails that
        /// path.
        /// </summary>
        private void SaveRecord()
        {
            if (!qBaseFile.saveRec())
            {
                throw new Exception();
            }
        }

        /// <summary>
        /// Writes the family fields in a fixed sequence and then saves the record.
        /// InsertVariantIDsToSizeList throws for a null or empty Variants list, so the variant loop
        /// that follows always has at least one item.
        /// </summary>
        private void CreateAirDeviceFamilyRecord(AirDevice airDevice_)
        {
            CreateRecord(airDevice_.Class, airDevice_.ID);

            InsertAirDeviceModelID(airDevice_.GeometryModelID);

            InsertAirDeviceProductCodes(airDevice_.ProductCodes);

            InsertAirDeviceDimData(RecordType.Family, airDevice_.AirDeviceDimData, null);

            InsertAirDeviceWeblinks(airDevice_.WebLinks);

            InsertAirDeviceDescriptions(airDevice_.Descriptions);

            InsertVariantIDsToSizeList(airDevice_.Variants);

            InsertAirDeviceFamilySingleFields(airDevice_);

            SaveRecord();
        }

        /// <summary>
        /// Each variant gets its own record under the family's class, keyed by the variant ID, and
        /// it is saved before the next variant's record is created.
        /// </summary>
        private void CreateAirDeviceVariantRecords(AirDevice airDevice_)
        {
            foreach (AirDeviceVariant avariant in airDevice_.Variants)
            {
                CreateRecord(airDevice_.Class, avariant.ID);

                // Attribute 1509 holds the family's ID, which links the variant record to its
                // family.
                InsertAirDeviceQPDFamilyID(airDevice_.ID);

                InsertAirDeviceModelID(airDevice_.GeometryModelID);

                InsertAirDeviceProductCodes(avariant.ProductCodes);

                InsertAirDeviceDimData(RecordType.Variant, airDevice_.AirDeviceDimData, avariant.AirDeviceDimData);

                InsertAirDeviceDpCurve(avariant.DpCurve);

                InsertAirDeviceQvDpLwPoints(avariant.SoundGeneration);

                InsertAirDeviceVariantSingleFields(avariant);

                SaveRecord();
            }
        }

        /// <summary>
        /// Copies the IDs in list order into one string array. The empty-list check makes at least
        /// one variant mandatory for every air device.
        /// </summary>
        private void InsertVariantIDsToSizeList(List<AirDeviceVariant> airDeviceVariantsList_)
        {
            if (airDeviceVariantsList_ == null || airDeviceVariantsList_.Count == 0)
            {
                throw new Exception();
            }

            string[] variantIDs = new string[airDeviceVariantsList_.Count];

            int i = 0;

            foreach (AirDeviceVariant variant in airDeviceVariantsList_)
            {
                variantIDs[i] = variant.ID;
                i++;
            }

            if (!qBaseFile.setStrArray(1604, variantIDs))
            {
                throw new Exception();
            }
        }

        /// <summary>
        /// Writes a single-point curve made of the reference flow and pressure drop. A null curve
        /// throws, so every variant must have one.
        /// </summary>
        private void InsertAirDeviceDpCurve(DpCurve dpCurve_)
        {
            if (dpCurve_ == null)
            {
                throw new Exception();
            }

            Magiqpd.CDpCurve[] dp = new Magiqpd.CDpCurve[1];
            dp[0] = new Magiqpd.CDpCurve { Qv = dpCurve_.FlowRef, Dp = dpCurve_.DpRef };

            if (!qBaseFile.setStructArray(1651, dp))
            {
                throw new Exception();
            }
        }

        /// <summary>
        /// Copies the flow, Dp and all eight Lw values of each point into one struct array, keeping
        /// list order.
        /// </summary>
        private void InsertAirDeviceQvDpLwPoints(List<QvDpLwPoint> qvDpLwPointsList_)
        {
            if (qvDpLwPointsList_ == null || qvDpLwPointsList_.Count == 0)
            {
                // Sound generation is an optional field, so this is not a mandatory field
                // -> allow null or empty lists
                return;
            }

            Magiqpd.CQvDpLwPoints[] qvdplw = new Magiqpd.CQvDpLwPoints[qvDpLwPointsList_.Count];

            int i = 0;

            foreach (QvDpLwPoint pnt in qvDpLwPointsList_)
            {
                qvdplw[i] = new Magiqpd.CQvDpLwPoints
                {
                    Qv = pnt.Flow,
                    Dp = pnt.Dp,
                    Lw63 = pnt.Lw63,
                    Lw125 = pnt.Lw125,
                    Lw250 = pnt.Lw250,
                    Lw500 = pnt.Lw500,
                    Lw1000 = pnt.Lw1000,
                    Lw2000 = pnt.Lw2000,
                    Lw4000 = pnt.Lw4000,
                    Lw8000 = pnt.Lw8000
                };

                i++;
            }

            if (!qBaseFile.setStructArray(1653, qvdplw))
            {
                throw new Exception();
            }
        }

        /// <summary>
        /// The installation code is always Wall and field 1150 is always 2 for air device families,
        /// while CreateShuntRecords takes 1150 from SizingMode. The || short-circuits, so the first
        /// failing setter stops the rest.
        /// </summary>
        private void InsertAirDeviceFamilySingleFields(AirDevice airDevice)
        {
            if (!qBaseFile.setStr(1513, InstallationDefinition.Wall) ||
                !qBaseFile.setStr(1503, airDevice.Manufacturer) ||
                !qBaseFile.setStr(1512, airDevice.MarketAreas) ||
                !qBaseFile.setShort(1150, 2))
            {
                throw new Exception();
            }
        }

        private void InsertAirDeviceVariantSingleFields(AirDeviceVariant airDeviceVariant)
        {
            if (!qBaseFile.setStr(1507, airDeviceVariant.GeometryModelParams))
            {
                throw new Exception();
            }
        }

        /// <summary>
        /// Throws up front only when both inputs are null. Otherwise recordType_ decides which data
        /// set is written.
        /// </summary>
        private void InsertAirDeviceDimData(short recordType_, AirDeviceDimData familyDimData_, AirDeviceDimData variantDimData_)
        {
            if (familyDimData_ == null && variantDimData_ == null)
            {
                throw new Exception();
            }

            AirDeviceDimData dimData = null;

            if (recordType_ == RecordType.Family)
            {
                dimData = new AirDeviceDimData(familyDimData_);

                // For Family the actual dimensions (d1 and d2) are not set.
                dimData.D1 = 0;
                dimData.D2 = 0;
            }
            else if (recordType_ == RecordType.Variant)
            {
                // If variant specific dimdata is null then this seems to be the case where all variants have similar
                // DimData and it is copied from the family -> there is only the family (no variants)
                if (variantDimData_ == null)
                {
                    dimData = new AirDeviceDimData(familyDimData_);
                }
                else
                {
                    dimData = new AirDeviceDimData(variantDimData_);
                }
            }

            // The dimension data is written as a one-element struct array.
            Magiqpd.CAirDeviceDimData[] dimDat = new Magiqpd.CAirDeviceDimData[1];

            dimDat[0] = new Magiqpd.CAirDeviceDimData
            {
                Fnc = dimData.Function,
                d1 = dimData.D1,
                d2 = dimData.D2,
                qvmin = dimData.FlowMin,
                qvmax = dimData.FlowMax,
                dpmin = dimData.DpMin,
                dpmax = dimData.DpMax
            };

            if (!qBaseFile.setStructArray(1650, dimDat))
            {
                throw new Exception();
            }
        }

        /// <summary>
        /// Writes each entry whose area is in dictWeblinkAID and skips unknown areas. A write
        /// failure matters only for "ALL". Example: ALL, SWE and XYZ write 8529 and 8501 and ignore
        /// XYZ. A list without ALL still writes its other entries and then throws.
        /// </summary>
        private void InsertAirDeviceWeblinks(List<MarketAreaWebLink> webLinkList_)
        {
            if (webLinkList_ == null)
            {
                throw new Exception();
            }

            bool bAllMarketAreasFound = false;

            foreach (MarketAreaWebLink weblink in webLinkList_)
            {
                short weblinkAID = 0;

                if (weblink.MarketArea == "ALL")
                {
                    bAllMarketAreasFound = true;
                }

                if (dictWeblinkAID.TryGetValue(weblink.MarketArea, out weblinkAID))
                {
                    bool retVal = qBaseFile.setStr(weblinkAID, weblink.WebLink);

                    if ((weblink.MarketArea == "ALL") && (!retVal))
                    {
                        throw new Exception();
                    }
                }
            }

            // Mandatory web link for code "ALL" must be found
            if (!bAllMarketAreasFound)
            {
                throw new Exception();
            }
        }

        private void InsertAirDeviceModelID(string geomModelID_)
        {
            if (!qBaseFile.setStr(1525, geomModelID_))
            {
                throw new Exception();
            }
        }

        private void InsertAirDeviceQPDFamilyID(string qpdID_)
        {
            if (!qBaseFile.setStr(1509, qpdID_))
            {
                throw new Exception();
            }
        }

        /// <summary>
        /// Requires an entry whose Area is "ALL". Example: ALL="A1" and FIN="F1" write A1 to 1505
        /// and 1562, and F1 to 9500. Codes with unknown areas are skipped.
        /// </summary>
        private void InsertAirDeviceProductCodes(List<ProductCode> productCodeList_)
        {
            if (productCodeList_ == null || productCodeList_.Count == 0 || !productCodeList_.Exists(pCode => pCode.Area == "ALL"))
            {
                throw new Exception();
            }

            foreach (ProductCode pCode in productCodeList_)
            {
                short marketAreaAID = 0;

                if (this.dictProductCodeAID.TryGetValue(pCode.Area, out marketAreaAID))
                {
                    // The global code needs to be set in all cases, always (first or last)
                    if (pCode.Area == "ALL" && !qBaseFile.setStr(1505, pCode.Value))
                    {
                        throw new Exception();
                    }

                    if (!qBaseFile.setStr(marketAreaAID, pCode.Value))
                    {
                        throw new Exception();
                    }
                }
            }
        }

        /// <summary>
        /// Descriptions are optional, so a null or empty list writes nothing. Languages that are
        /// not in dictLanguageDescriptionAID are skipped.
        /// </summary>
        private void InsertAirDeviceDescriptions(List<ProductDescription> descriptionList_)
        {
            if (descriptionList_ == null || descriptionList_.Count == 0)
            {
                return;
            }

            foreach (ProductDescription desc in descriptionList_)
            {
                short descriptionLanguageAID = 0;

                if (dictLanguageDescriptionAID.TryGetValue(desc.Language, out descriptionLanguageAID))
                {
                    qBaseFile.setStr(descriptionLanguageAID, desc.Description);
                }
            }
        }

        #endregion
    }

    #endregion
}
