/*
 * Builds one shunt station and one supply air device with two size variants, then writes both
 * through QPDManager and prints the resulting database file name. The records are created only
 * between OpenDB and CloseDB, and the name is printed after closing.
 */
using BelviLix.Plugins.Models;
using BelviLix.Plugins.Models.Shunt;
using BelviLix.Plugins.Models.Ventilation;
using BelviLix.Plugins.QPD;
using System;
using System.Collections.Generic;

namespace QPDExample
{
    /// <summary>
    /// Writes a shunt station and an air device into a temporary QPD database and prints its path.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            // The control valve position is given as 2, and SizingMode as 1.
            Shunt shunt = new Shunt
            {
                ProductID = "SH-25-1", ProductCode = "SHUNT-DN25", Manufacturer = "Example Oy", DescriptionGBR = "Shunt station DN25",
                QModelID = "ShuntStation", QModelParams = "D=25", MarketArea = "FIN", ProductURL = "http://127.0.0.1/shunt", SizingMode = 1,
                CValve = new ControlValve { Position = 2 }
            };

            // The device's own dimension data uses size 0, so both its diameters are 0; only the
            // variants carry real diameters.
            AirDevice airDevice = new AirDevice
            {
                ID = "SUPPLY", Class = "dOutdoorType", GeometryModelID = "SupplyDiffuser", Manufacturer = "Example Oy", MarketAreas = "FIN;SWE",
                ProductCodes = new List<ProductCode> { new ProductCode { Area = "ALL", Value = "SUP" } },
                WebLinks = new List<MarketAreaWebLink> { new MarketAreaWebLink { MarketArea = "ALL", WebLink = "http://127.0.0.1/supply" } },
                Descriptions = new List<ProductDescription> { new ProductDescription { Language = "GBR", Description = "Supply air diffuser" } },
                AirDeviceDimData = DimData(0),
                Variants = new List<AirDeviceVariant>()
            };
            // Each size yields one variant: 125 gives ID "SUPPLY-125", code "SUP-125", "D=125" and
            // a reference flow of 125 / 5 = 25; 160 gives a reference flow of 32.
            foreach (int size in new[] { 125, 160 })
            {
                airDevice.Variants.Add(new AirDeviceVariant
                {
                    ID = "SUPPLY-" + size, GeometryModelParams = "D=" + size, AirDeviceDimData = DimData(size),
                    ProductCodes = new List<ProductCode> { new ProductCode { Area = "ALL", Value = "SUP-" + size } },
                    DpCurve = new DpCurve { FlowRef = size / 5f, DpRef = 30 },
                    SoundGeneration = new List<QvDpLwPoint> { new QvDpLwPoint { Flow = size / 5f, Dp = 30, Lw125 = 35, Lw250 = 30 } }
                });
            }

            // OpenDB has to come before the create calls, and CloseDB after them.
            QPDManager manager = new QPDManager();
            manager.OpenDB();
            manager.CreateShuntRecords(shunt);
            manager.CreateAirDeviceRecords(airDevice);
            manager.CloseDB();
            Console.WriteLine(manager.QpdFileName);
        }

        /// <summary>
        /// D1 and D2 both take the given size; the flow range 5 to 60 and the pressure range 10 to
        /// 80 are the same for every call.
        /// </summary>
        private static AirDeviceDimData DimData(float size)
        {
            return new AirDeviceDimData { Function = 1, D1 = size, D2 = size, FlowMin = 5, FlowMax = 60, DpMin = 10, DpMax = 80 };
        }
    }
}
