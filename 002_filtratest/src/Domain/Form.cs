/*
 * Holds every input for one test run as plain mutable properties. The constructor fills readable
 * on-screen defaults and leaves the product, suspension, flocculant, gas, press-pressure and flag
 * values at their type defaults. SetupNew then sets every property from a defaults configuration
 * looked up by string keys. It relies on the constructor's three-entry washing amount list and
 * replaces those entries in place rather than creating a new list.
 */
using System;
using System.Collections.Generic;

namespace filtratest.Domain
{

    /// <summary>
    /// A form, one instance of a test run in the app, that allows for setting up the test and
    /// being a part of the memory model. It's just a value class, no other logic than that you'd
    /// expect. Using defaults for the reasonably easy readable values on the screen rather than just
    /// having it all to zero.
    /// </summary>
    public class Form
    {
        /// <summary>
        /// Just set everything up, all of this could be done 
        /// by a setup / parser class.. but it's not - this is enough for now.
        /// </summary>
        public  Form()
        {
            // Stamps the creation time; SetupNew stamps it again, so the date reflects the last
            // setup rather than construction.
            this.Date = DateTime.Now;
            this.ProjectNumber = "" ;
            this.PurchaseOrderNumber= "" ;
            this.Client= "" ;
            this.TestOperator= "" ;
            this.LabEquipment= "" ;
            // 0.2 s between acquisitions, which is five samples per second.
            this.AcquisitionInterval = TimeSpan.FromSeconds(0.2);
            this.WashingEnabled = false;
            // One pass by default, while the amount list below starts with three entries; the pass
            // count and the list length are kept independently.
            this.WashingPassCount = 1;
            this.DemoisturizationRatio = 1.25;
            // Exactly three slots, one per possible washing pass; SetupNew assigns indices 0 to 2,
            // and List's indexer would throw ArgumentOutOfRangeException if the list held fewer.
            this.WashingPassFluidAmount = new List<Milliliters> { Milliliters.From(100.0), Milliliters.From(100.0), Milliliters.From(100.0) };
            this.IntermediateDemoisturizationTime= TimeSpan.FromSeconds(10.0);
            // Plain double with no unit type, unlike the Milliliters washing amounts.
            this.FilterArea= 1.0 ;
            this.PressTime = TimeSpan.FromSeconds(5.0);
            this.VaporizationTime = TimeSpan.FromSeconds(8.0);
        }

        /// <summary>
        /// Resets the form for a new test from configuration. Strings are copied as looked up,
        /// numbers and flags go through the AsDouble, AsBool and AsInt helpers, and every time
        /// value is read as seconds.
        /// </summary>
        public void SetupNew(Utils.DefaultsConfiguration config)
        {
            this.Date = DateTime.Now;
            this.ProjectNumber = config["project.number"];
            this.PurchaseOrderNumber = config["purchase.order.number"];
            this.Client = config["client"];
            this.TestOperator = config["test.operator"];
            this.LabEquipment = config["lab.equipment"];
            // Configured in seconds as a double, so a configured 0.2 becomes 200 ms.
            this.AcquisitionInterval = TimeSpan.FromSeconds(config.AsDouble("acquisition.interval"));
            this.Product = config["product"];
            this.ProductNumber = config["product.number"];
            this.SuspensionConcentration = config.AsDouble("suspension.concentration");
            this.SuspensionTemperature = config.AsDouble("suspension.temperature");
            this.FlocculantType = config["flocculant.type"];
            this.FlocculantConcentration = config.AsDouble("flocculant.concentration");
            this.FlocculantAmount = config.AsDouble("flocculant.amount");
            this.WashingMedium = config["washing.medium"];
            this.WashingFluidTemperature = config.AsDouble("washing.fluid.temperature");
            this.WashingEnabled = config.AsBool("washing.enabled");
            this.WashingPassCount = config.AsInt("washing.count");
            // Entries are replaced in place because the list property has no setter; the same list
            // object stays attached to the form.
            this.WashingPassFluidAmount[0]= Milliliters.From(config.AsDouble("washing.amount.1"));
            this.WashingPassFluidAmount[1] = Milliliters.From(config.AsDouble("washing.amount.2"));
            this.WashingPassFluidAmount[2] = Milliliters.From(config.AsDouble("washing.amount.3"));
            this.IntermediateDemoisturizationTime = TimeSpan.FromSeconds(config.AsDouble("intermediate.demoisturizing.time"));
            this.GasTemperature = config.AsDouble("gas.temperature");
            this.FilterCloth = config["filter.cloth"];
            this.FilterArea = config.AsDouble("filter.area");
            this.FilterPressureDifference = config.AsDouble("filtration.pressure.difference");
            this.DemoisturizationRatio = config.AsDouble("demoisturization.ratio");
            this.PressEnabled = config.AsBool("press.enabled");
            this.PressPressure = config.AsDouble("press.pressure");
            this.PressTime = TimeSpan.FromSeconds(config.AsDouble("press.time"));
            this.VaporizationEnabled = config.AsBool("vaporization.enabled");
            this.VaporizationTime = TimeSpan.FromSeconds(config.AsDouble("vaporization.time"));
            this.UseGasBreakthrough = config.AsBool("use.gas.breakthrough");
        }

        public DateTime Date { get; set; }
        public string ProjectNumber { get; set; }
        public string PurchaseOrderNumber { get; set; }
        public string Client { get; set; }
        public string TestOperator { get; set; }
        public string LabEquipment { get; set; }

        public TimeSpan AcquisitionInterval { get; set; }

        public string Product { get; set; }
        public string ProductNumber { get; set; }
        
        public double SuspensionConcentration { get; set; }
        public double SuspensionTemperature { get; set; }

        public string FlocculantType { get; set; }
        public double FlocculantConcentration { get; set; }
        public double FlocculantAmount { get; set; }

        public string WashingMedium { get; set; }
        public double WashingFluidTemperature { get; set; }
        public double GasTemperature { get; set; }

        public string FilterCloth { get; set; }

        public double FilterArea { get; set; }
        public double FilterPressureDifference { get; set; }

        public double DemoisturizationRatio { get; set; }

        public bool WashingEnabled { get; set; }

        public int WashingPassCount { get; set; }

        // For each pass, we have a separate fluid amount! Default to 100 mL

        public List<Milliliters> WashingPassFluidAmount { get; }

        /// <summary>
        /// Kept as a TimeSpan although the configuration holds seconds; SetupNew does the
        /// conversion.
        /// </summary>
        public TimeSpan IntermediateDemoisturizationTime { get; set; }
        public bool PressEnabled { get; set; }
        public double PressPressure { get; set; }
        public TimeSpan PressTime { get; set; }
        public bool VaporizationEnabled { get; set; }
        public TimeSpan VaporizationTime { get; set; }
        public bool UseGasBreakthrough { get; set; }
    }
}
