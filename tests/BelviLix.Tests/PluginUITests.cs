/*
 * Checks plugin-side behavior without a CAD host: a ventilation insert into MemoryDrawing and its
 * statistics log, the shunt module's input XML and flow calculation, shunt equality rules,
 * connection-system validation in the install view model, and form encoding of web post data. Each
 * test builds its own objects. Only the logging test touches the file system, through a temporary
 * folder that it deletes at the end.
 */
using BelviLix.Plugins;
using BelviLix.Plugins.Models.Shunt;
using BelviLix.Plugins.ViewModels;
using PluginUIExample;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using Xunit;

namespace BelviLix.Tests
{
    public class PluginUITests
    {
        [Fact]
        public void VentilationInsertPutsTheDeviceInTheDrawingAndRecordsTheStatistics()
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(folder);
            string log = Path.Combine(folder, "statistics.log");
            string config = Path.Combine(folder, "log4net.config");
            // A log4net file appender with immediate flush and a pattern of logger name followed
            // by message lets the test find the statistics line as plain text.
            File.WriteAllText(config, "<log4net><appender name=\"f\" type=\"log4net.Appender.FileAppender\"><file value=\"" + log + "\" /><immediateFlush value=\"true\" />" +
                "<layout type=\"log4net.Layout.PatternLayout\"><conversionPattern value=\"%logger %message%newline\" /></layout></appender><root><level value=\"ALL\" /><appender-ref ref=\"f\" /></root></log4net>");
            MemoryDrawing drawing = new MemoryDrawing();

            new ExampleVentilationApplication(drawing, config).CommandInsert(new Version(1, 2, 3));

            Assert.Equal("AD1", Assert.Single(drawing.AirDevices).ID);
            // Shutting down the repository flushes and releases the log file before it is read and
            // the folder deleted.
            log4net.LogManager.ShutdownRepository(typeof(BasePluginApplication).Assembly);
            Assert.Contains("Statistics Example ventilation;Create;SUPPLY-125;CAT-AD1;Example CAD;1.0", File.ReadAllText(log));
            Directory.Delete(folder, true);
        }

        [Fact]
        public void ShuntInputXmlCarriesThePaddedVersionAndBothCircuits()
        {
            PrimaryCircuit prim = new PrimaryCircuit { TempSupply = 70, TempReturn = 40, Flow_ls = 0.2 };
            SecondaryCircuit sec = new SecondaryCircuit { TempSupply = 60, TempReturn = 40, Flow_ls = 0.3, PressureDrop_pa = 15000 };

            string xml = new ExampleShuntModule().GenerateInputXML(new Version(2, 5, 13), prim, sec);
            XElement input = XElement.Parse(xml);

            Assert.Equal("input_params", input.Name.LocalName);
            // Version 2.5.13 becomes 20513: the minor and build parts are padded to two digits
            // after the major part.
            Assert.Equal("20513", (string)input.Element("plugin_ver"));
            Assert.Equal(0.2, (double)input.Element("prim_flow_ls"), 6);
            Assert.Equal(15000, (double)input.Element("sec_dp_pa"));

            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // Finnish culture writes decimals with a comma, so identical output shows that the
            // numbers are written independently of culture; the old culture is restored in finally
            // so later tests are unaffected.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("fi-FI");
            try
            {
                Assert.Equal(xml, new ExampleShuntModule().GenerateInputXML(new Version(2, 5, 13), prim, sec));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void PrimaryFlowFollowsTheHeatBalanceOfTheTwoCircuits()
        {
            PrimaryCircuit prim = new PrimaryCircuit { TempSupply = 70, TempReturn = 40 };

            // Heat balance: the secondary carries 0.3 l/s over a 20 degree drop, which is 6 units,
            // and the primary has a 30 degree drop, so 6 / 30 gives 0.2 l/s.
            prim.CalculateFlow(new SecondaryCircuit { TempSupply = 60, TempReturn = 40, Flow_ls = 0.3 });

            Assert.Equal(0.2, prim.Flow_ls, 6);
        }

        [Fact]
        public void AShuntIsTheSameUnitByItsDrawingHandleAndTheSameProductByItsCode()
        {
            List<Shunt> selected = new List<Shunt> { new Shunt { Handle = "A1", ProductCode = "DN25" } };
            Shunt again = new Shunt { Handle = "A1", ProductCode = "DN32" };

            // Contains uses Equals, which the test expects to match on Handle alone, while two
            // shunts without a handle are not equal and ProductDataComparison matches on
            // ProductCode.
            Assert.Contains(again, selected);
            Assert.DoesNotContain(new Shunt { Handle = "A2" }, selected);
            Assert.NotEqual(new Shunt(), new Shunt());
            Assert.False(again.ProductDataComparison(selected[0]));
            Assert.True(again.ProductDataComparison(new Shunt { ProductCode = "DN32" }));
        }

        [Fact]
        public void ConnectionSystemsAreCheckedOnlyForSelectedParts()
        {
            SystemSelectionViewModel missing = new SystemSelectionViewModel();
            InstallViewModel vm = new InstallViewModel();
            vm.Parts.Add(new AhuPartViewModel { IsSelected = true, SystemSelections = { new SystemSelectionViewModel { SelectedSystem = new BelviLixProjectSystem() } } });
            // The unselected part holds a selection with no system chosen; validation ignores it
            // until the part is selected.
            vm.Parts.Add(new AhuPartViewModel { IsSelected = false, SystemSelections = { missing } });

            Assert.True(vm.ValidateConnectionSystems());
            vm.Parts[1].IsSelected = true;
            Assert.False(vm.ValidateConnectionSystems());
        }

        [Fact]
        public void PostDataIsFormEncodedWithTheDevicesUserCode()
        {
            DeviceWebApplicationViewModel device = new DeviceWebApplicationViewModel { UserCode = "AHU 1" };
            device.PostData["user"] = "a&b";

            // The ampersand and the space are percent-encoded, and the device's UserCode is added
            // as usercode after the PostData entries; a plain WebApplicationViewModel yields no
            // bytes.
            Assert.Equal("user=a%26b&usercode=AHU%201", Encoding.UTF8.GetString(device.GetPostData()));
            Assert.Empty(new WebApplicationViewModel().GetPostData());
        }
    }
}
