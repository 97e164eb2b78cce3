/*
 * Drives QPDManager through open, record creation and close, then reads the resulting file as XML
 * to check its Record, Field, Item and Attachment elements. Each test instance gets a temporary
 * folder holding the model files Shunt.qmd and Diffuser.qmd, which the manager finds through
 * QmdPath. Records are written between OpenDB and CloseDB. The file is inspected only after
 * CloseDB, and DeleteDB removes it.
 */
using BelviLix.Plugins.Models;
using BelviLix.Plugins.Models.Shunt;
using BelviLix.Plugins.Models.Ventilation;
using BelviLix.Plugins.QPD;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace BelviLix.Tests
{
    public class QPDManagerTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        private readonly QPDManager manager = new QPDManager();

        public QPDManagerTests()
        {
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "Shunt.qmd"), "shunt model");
            File.WriteAllText(Path.Combine(folder, "Diffuser.qmd"), "diffuser model");
            // QmdPath carries a trailing separator; the attachment check shows that a model file
            // is found in this folder by its model ID plus .qmd.
            manager.QmdPath = folder + "/";
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        private static Shunt NewShunt(string qModelParams)
        {
            // QModelParams is the only input the shunt tests vary; its D entries set the
            // connection sizes.
            return new Shunt { ProductID = "SH1", ProductCode = "DN25", QModelID = "Shunt", QModelParams = qModelParams, CValve = new ControlValve { Position = 2 } };
        }

        private static AirDevice NewAirDevice()
        {
            // The ALL-area product code, the ALL-area web link and at least one variant are each
            // required; the error test takes them away one at a time.
            return new AirDevice
            {
                ID = "AD", Class = "dOutdoorType", GeometryModelID = "Diffuser",
                ProductCodes = new List<ProductCode> { new ProductCode { Area = "ALL", Value = "AD" }, new ProductCode { Area = "FIN", Value = "AD-FI" } },
                WebLinks = new List<MarketAreaWebLink> { new MarketAreaWebLink { MarketArea = "ALL", WebLink = "http://127.0.0.1/ad" } },
                AirDeviceDimData = new AirDeviceDimData { D1 = 100, D2 = 100, FlowMax = 50 },
                Variants = new List<AirDeviceVariant>
                {
                    new AirDeviceVariant { ID = "AD-1", ProductCodes = new List<ProductCode> { new ProductCode { Area = "ALL", Value = "AD-1" } }, DpCurve = new DpCurve { FlowRef = 20, DpRef = 30 } }
                }
            };
        }

        private XElement Record(string file, string id)
        {
            // Single throws when no record or several records carry the id, so a lookup that
            // returns already proves that exactly one such record exists.
            return XDocument.Load(file).Root.Elements("Record").Single(r => (string)r.Attribute("id") == id);
        }

        private static IEnumerable<string> Field(XElement record, int aid, string attribute)
        {
            // Returns the given attribute of each Item under the single Field whose aid matches,
            // in document order.
            return record.Elements("Field").Single(f => (int)f.Attribute("aid") == aid).Elements("Item").Select(i => (string)i.Attribute(attribute));
        }

        [Fact]
        public void WritesAShuntAndAnAirDeviceIntoATemporaryDatabaseAndDeletesIt()
        {
            Shunt shunt = NewShunt("D=25");
            // Without arguments OpenDB picks its own file, and the shunt records that name in
            // QpdFileName.
            manager.OpenDB();
            manager.CreateShuntRecords(shunt);
            manager.CreateAirDeviceRecords(NewAirDevice());
            manager.CloseDB();

            Assert.Equal(manager.QpdFileName, shunt.QpdFileName);
            // D=25 gives the same size to all four connections.
            Assert.Equal(new[] { "25", "25", "25", "25" }, Field(Record(manager.QpdFileName, "SH1"), 1695, "dn"));
            XElement family = Record(manager.QpdFileName, "AD");
            // The family record's d1 is 0, while the variant record carries D1 of 100 from
            // AirDeviceDimData.
            Assert.Equal(new[] { "0" }, Field(family, 1650, "d1"));
            Assert.Equal(new[] { "100" }, Field(Record(manager.QpdFileName, "AD-1"), 1650, "d1"));
            Assert.Equal("AD", (string)family.Elements("Field").Single(f => (int)f.Attribute("aid") == 1505));
            Assert.DoesNotContain(Record(manager.QpdFileName, "AD-1").Elements("Field"), f => (int)f.Attribute("aid") == 1653);
            // The Diffuser record embeds the bytes of Diffuser.qmd as base64 text.
            Assert.Equal("diffuser model", System.Text.Encoding.UTF8.GetString(Convert.FromBase64String((string)Record(manager.QpdFileName, "Diffuser").Element("Attachment"))));

            manager.DeleteDB(manager.QpdFileName);
            Assert.False(File.Exists(manager.QpdFileName));
        }

        [Fact]
        public void OneDSizesEveryConnectionAndTakesPriorityOverD1ToD4()
        {
            string file = Path.Combine(folder, "db.qpd");
            manager.OpenDB(file, QPDManager.Mode.NewDB);
            manager.CreateShuntRecords(NewShunt("D1=20;D2=25;D3=32;D4=40"));
            Shunt both = NewShunt("D1=20;D2=25;D3=32;D4=40;D=50");
            both.ProductID = "SH2";
            manager.CreateShuntRecords(both);
            manager.CloseDB();

            // D1 to D4 give one size per connection, but when D is also present it replaces all
            // four.
            Assert.Equal(new[] { "20", "25", "32", "40" }, Field(Record(file, "SH1"), 1695, "dn"));
            Assert.Equal(new[] { "50", "50", "50", "50" }, Field(Record(file, "SH2"), 1695, "dn"));
        }

        [Fact]
        public void ADatabaseOpenedAgainKeepsItsRecords()
        {
            string file = Path.Combine(folder, "db.qpd");
            manager.OpenDB(file, QPDManager.Mode.NewDB);
            manager.CreateShuntRecords(NewShunt("D=25"));
            manager.CloseDB();

            // Open mode keeps the records already in the file and adds new ones; a second manager
            // that opens and closes without writing leaves both in place.
            manager.OpenDB(file, QPDManager.Mode.OpenDB);
            manager.CreateAirDeviceRecords(NewAirDevice());
            manager.CloseDB();
            QPDManager another = new QPDManager();
            another.OpenDB(file, QPDManager.Mode.OpenDB);
            another.CloseDB();

            Assert.NotNull(Record(file, "SH1"));
            Assert.NotNull(Record(file, "AD-1"));
        }

        [Fact]
        public void MissingMandatoryDataAndFailedWritesSurfaceAsTheHandlingError()
        {
            manager.OpenDB();
            AirDevice noAllCode = NewAirDevice();
            noAllCode.ProductCodes.RemoveAt(0);
            AirDevice noAllLink = NewAirDevice();
            noAllLink.WebLinks[0].MarketArea = "FIN";
            AirDevice noVariants = NewAirDevice();
            noVariants.Variants.Clear();
            // Kvs=4 gives neither D nor D1 to D4, and the last shunt has no ProductID.
            Shunt noConnections = NewShunt("Kvs=4");
            Shunt noID = NewShunt("D=25");
            noID.ProductID = null;

            foreach (Action write in new Action[] { () => manager.CreateAirDeviceRecords(noAllCode), () => manager.CreateAirDeviceRecords(noAllLink), () => manager.CreateAirDeviceRecords(noVariants), () => manager.CreateShuntRecords(noConnections), () => manager.CreateShuntRecords(noID) })
            {
                // Assert.Throws requires the exact Exception type, so each failure must surface as
                // a plain Exception with this message rather than as a more specific type.
                Assert.Equal("QPD database handling error.", Assert.Throws<Exception>(write).Message);
            }
            manager.CloseDB();
            manager.DeleteDB(manager.QpdFileName);
        }
    }
}
