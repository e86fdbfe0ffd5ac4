/*
 * Holds every input of one filtration test: administrative data, suspension and flocculant
 * properties, and washing, press, extra and demoisturization settings. ApplyMapping hands each
 * property to an IPersistencyMapping under a fixed key. The same key list therefore drives both
 * loading defaults and writing values out. The constructor sets starting values, and LoadDefaults
 * then overwrites every linked property.
 */
using System;
using System.Collections.Generic;
using BrilaRex.Utils;

namespace BrilaRex.Domain
{
  public class Form
  {
    /// <summary>
    /// String fields start empty rather than null. Product, ProductNumber, FlocculantType,
    /// WashingMedium and FilterCloth stay null until defaults are loaded.
    /// </summary>
    public Form()
    {
      Date = DateTime.Now;
      ProjectNumber = "";
      PurchaseOrderNumber = "";
      Client = "";
      TestOperator = "";
      LabEquipment = "";
      AcquisitionInterval = TimeSpan.FromSeconds(0.2);
      WashingEnabled = false;
      WashingPassCount = 1;
      DemoisturizationRatio = 1.25;
      // Exactly three entries are needed, because WashingPassFluidAmount1 to 3 index slots 0 to 2.
      // A shorter list would make those properties throw ArgumentOutOfRangeException.
      WashingPassFluidAmount = new List<double> {100, 100, 100};
      IntermediateDemoisturizationTime = TimeSpan.FromSeconds(10);
      PressTime = TimeSpan.FromSeconds(5);
      ExtraTime = TimeSpan.FromSeconds(8);
      // With an area of 0, DataModel.GasIntegralForArea would return None, so the starting area is
      // 1.
      FilterArea = 1;
    }
    /// <summary>
    /// Only the test date is refreshed; every other input carries over from the previous test.
    /// </summary>
    public void SetupNew()
    {
      Date = DateTime.Now;
    }

    /// <summary>
    /// The member lambda's type chooses the Link overload: string, double, TimeSpan, int or bool.
    /// Keys must match those used in the defaults configuration and in the written key collection.
    /// Date and the list itself are not linked; the washing amounts go through their three index
    /// properties.
    /// </summary>
    public void ApplyMapping(IPersistencyMapping mapping)
    {
      mapping.Link("project.number", () => ProjectNumber);
      mapping.Link("purchase.order.number", () => PurchaseOrderNumber);
      mapping.Link("client", () => Client);
      mapping.Link("test.operator", () => TestOperator);
      mapping.Link("lab.equipment", () => LabEquipment);
      // TimeSpan links travel as seconds, so the 0.2 s default interval is written as 0.2.
      mapping.Link("acquisition.interval", () => AcquisitionInterval);
      mapping.Link("product", () => Product);
      mapping.Link("product.number", () => ProductNumber);
      mapping.Link("solid.density", () => SolidDensity);
      mapping.Link("liquid.density", () => LiquidDensity);
      mapping.Link("dyn.viscosity", () => DynamicViscosity);
      mapping.Link("suspension.concentration", () => SuspensionConcentration);
      mapping.Link("suspension.temperature", () => SuspensionTemperature);
      mapping.Link("flocculant.type", () => FlocculantType);
      mapping.Link("flocculant.concentration", () => FlocculantConcentration);
      mapping.Link("flocculant.amount", () => FlocculantAmount);
      mapping.Link("washing.medium", () => WashingMedium);
      mapping.Link("washing.fluid.temperature", () => WashingFluidTemperature);
      mapping.Link("washing.enabled", () => WashingEnabled);
      mapping.Link("washing.count", () => WashingPassCount);
      // Linking the wrapper properties lets Accessor treat each list slot as an ordinary settable
      // property.
      mapping.Link("washing.amount.1", () => WashingPassFluidAmount1);
      mapping.Link("washing.amount.2", () => WashingPassFluidAmount2);
      mapping.Link("washing.amount.3", () => WashingPassFluidAmount3);
      mapping.Link("washing.pressure", () => WashingPressure);
      mapping.Link("intermediate.demoisturizing.time", () => IntermediateDemoisturizationTime);
      mapping.Link("gas.temperature", () => GasTemperature);
      mapping.Link("filter.cloth", () => FilterCloth);
      mapping.Link("filter.area", () => FilterArea);
      mapping.Link("cake.formation.pressure", () => CakeFormationPressure);
      mapping.Link("demoisturization.ratio", () => DemoisturizationRatio);
      mapping.Link("press.enabled", () => PressEnabled);
      mapping.Link("press.pressure", () => PressPressure);
      mapping.Link("press.time", () => PressTime);
      mapping.Link("extra.enabled", () => ExtraEnabled);
      mapping.Link("extra.time", () => ExtraTime);
      mapping.Link("extra.pressure", () => ExtraPressure);
      mapping.Link("demoisturization.pressure", () => DemoisturizationPressure);
      mapping.Link("use.gas.breakthrough", () => UseGasBreakthrough);
      mapping.Link("vacuum.enabled", () => VacuumEnabled);
      mapping.Link("vacuum.pressure", () => VacuumPressure);
   }

    /// <summary>
    /// Overwrites every property named in ApplyMapping with its configured value. Unlinked members
    /// such as Date keep their current value.
    /// </summary>
    public void LoadDefaults(DefaultsConfiguration config)
    {
      ApplyMapping(new FormLoader(config));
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
    public double SolidDensity { get; set; }
    public double LiquidDensity { get; set; }
    public double DynamicViscosity { get; set; }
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
    public double CakeFormationPressure { get; set; }
    public double DemoisturizationRatio { get; set; }

    public bool WashingEnabled { get; set; }
    public int WashingPassCount { get; set; }
    /// <summary>
    /// The list has no setter, so its slots are edited in place and the list is never replaced.
    /// </summary>
    public List<double> WashingPassFluidAmount { get; }

    /// <summary>
    /// The three slots always exist whatever WashingPassCount is, because nothing here checks the
    /// count.
    /// </summary>
    public double WashingPassFluidAmount1
    {
      get => WashingPassFluidAmount[0];
      set => WashingPassFluidAmount[0] = value;
    }
    public double WashingPassFluidAmount2
    {
      get => WashingPassFluidAmount[1];
      set => WashingPassFluidAmount[1] = value;
    }
    public double WashingPassFluidAmount3
    {
      get => WashingPassFluidAmount[2];
      set => WashingPassFluidAmount[2] = value;
    }

    public double WashingPressure { get; set; }

    public TimeSpan IntermediateDemoisturizationTime { get; set; }

    public bool PressEnabled { get; set; }
    public double PressPressure { get; set; }
    public TimeSpan PressTime { get; set; }
    public bool ExtraEnabled { get; set; }
    public TimeSpan ExtraTime { get; set; }
    public double ExtraPressure { get; set; }
    public bool UseGasBreakthrough { get; set; }
    public double DemoisturizationPressure { get; set; }
    public bool VacuumEnabled { get; set; }
    public double VacuumPressure { get; set; }
  }
}
