using System;
using System.IO;
using IniParser;
using IniParser.Model;
using IniParser.Parser;

namespace filtratest.Utils
{
    /// <summary>
    /// Keeps the running test-number counter in store.ini in the working directory, under section
    /// Filtratest and key test.number. The counter persists across runs.
    /// </summary>
    class Store
    {
        private const string SECTION = "Filtratest";
        private const string TEST_NUMBER_KEY = "test.number";
        private const string FILENAME = "store.ini";

        private IniData data;

        private IniData Load()
        {
            try
            {
                return new IniDataParser().Parse(File.ReadAllText(FILENAME)); 
            }
            catch (FileNotFoundException)
            {
                // Without a file the counter starts at 1. That value stays in memory until the
                // first increment writes the file.
                IniData retval = new IniData();
                retval[SECTION][TEST_NUMBER_KEY] = 1.ToString();
                return retval;
            }
        }

        public Store()
        {
            data = Load();
        }

        public int GetTestNumberCounter()
        {
            String readValue = data[SECTION][TEST_NUMBER_KEY];
            int number = 0;
            // A stored value that is not a whole number throws a translated error instead of
            // silently resetting the counter.
            if (!Int32.TryParse(readValue, out number))
            {
                throw new InvalidOperationException(
                    Translated.FromKey("CANNOT_READ_TEST_NUMBER", readValue)
                );
            }
            return number;
        }

        public void IncrementTestNumberCounter()
        {
            // Reads and writes in one step: a fresh store reads 1, writes 2, and saves the whole
            // INI data back to store.ini.
            int current = GetTestNumberCounter();
            int next = current + 1;
            data[SECTION][TEST_NUMBER_KEY] = next.ToString();
            new FileIniDataParser().WriteFile(FILENAME, data);
        }
    }
}
