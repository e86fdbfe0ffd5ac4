/*
 * Checks filtratest start-up. The configuration is prepared from the shipped defaults, then feeds
 * the form and the test number. Each configuration or store error surfaces with its message text.
 * Every test starts in an empty working folder, so a file exists only if the test copies or writes
 * it.
 */
using System;
using System.IO;
using filtratest.Domain;
using filtratest.Utils;
using Xunit;

namespace Tests.filtratest
{
    public class StartTests : WorkingFolder
    {
        [Fact]
        public void PrepareAndLoadCopiesTheShippedDefaultsAndTheFormIsSetUpFromThem()
        {
            Copy("filtratest.defaults.ini");

            // With only the defaults present, PrepareAndLoad creates filtratest.ini from them.
            var config = Configuration.PrepareAndLoad();
            var dataModel = new DataModel(new EventBus(), config, "");
            dataModel.Form.SetupNew(config.Defaults());

            Assert.True(File.Exists("filtratest.ini"));
            Assert.Equal(TimeSpan.FromSeconds(1), dataModel.Form.AcquisitionInterval);
            Assert.Equal(20.0, dataModel.Form.FilterArea);
            Assert.Equal(100.0, dataModel.Form.WashingPassFluidAmount[2].Value);
            // With no store file, the first test number is FT0000001.
            Assert.Equal("FT0000001", dataModel.TestNumber);
        }

        [Fact]
        public void ConfigurationErrorsAreReportedWithTheirTranslatedText()
        {
            // No configuration at all.
            var missing = Assert.Throws<Exception>(() => Configuration.PrepareAndLoad());
            // No translation file is present, so this is the built-in text with the file name
            // appended.
            Assert.Equal("Configuration file not found: filtratest.ini", missing.Message);

            // An edited configuration is not overwritten by the defaults.
            Copy("filtratest.defaults.ini");
            File.WriteAllText("filtratest.ini", "[Main]\ntest.number.prefix = X\n[Defaults]\nfilter.area = twenty\n");
            var config = Configuration.PrepareAndLoad();
            Assert.Equal("X", config.TestNumberPrefix());

            // A number that is not one.
            var badNumber = Assert.Throws<InvalidOperationException>(() => new Form().SetupNew(config.Defaults()));
            // "twenty" loaded without error and fails only when the form converts it.
            Assert.Contains("cannot be converted to a number", badNumber.Message);
            // A decimal comma is refused, not read as a thousands separator.
            var commaDefaults = new Configuration(new IniParser.Parser.IniDataParser().Parse("[Defaults]\nfilter.area = 20,5\n"));
            // The value 20,5 is refused outright, so it cannot be read as 205.
            Assert.Throws<InvalidOperationException>(() => commaDefaults.Defaults().AsDouble("filter.area"));

            // A cell the export section does not name.
            var noCell = Assert.Throws<InvalidOperationException>(() => config.Filter().CellFor("gas.integral"));
            Assert.Equal("Cell coordinate for gas.integral is not defined in INI", noCell.Message);

            // A stored test number that cannot be read.
            File.WriteAllText("store.ini", "[Filtratest]\ntest.number = seven\n");
            var dataModel = new DataModel(new EventBus(), config, "");
            // Construction succeeds and the store is read only when TestNumber is requested, so
            // the property getter throws.
            var badStore = Assert.Throws<InvalidOperationException>(() => dataModel.TestNumber);
            Assert.Equal("Cannot read order number: seven", badStore.Message);
        }
    }
}
