/*
 * Writes test values into an in-memory copy of an Excel template, addressing cells by
 * configuration key instead of by coordinates. ExportConfigSection.CellFor resolves each key to a
 * zero-based (column, row) pair, and ExcelTemplate.GetOrCreateCell supplies that cell from the
 * template's one remaining sheet. The Set overloads turn values into cell contents: domain values
 * through their name tables, durations as seconds, and dates with the template's date style.
 * SetBelow fills a column downward from a key's cell. Every write goes to the same workbook, which
 * Write saves once to the configured target folder.
 */
using System;
using System.Collections.Generic;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using Optional;
using Optional.Unsafe;
using filtratest.Domain;
using filtratest.Utils;

namespace filtratest.Export
{
    class ConfiguredExporter
    {
        private readonly ExcelTemplate template;
        private readonly ExportConfigSection config;
        private readonly string testNumber;

        public ConfiguredExporter(ExportConfigSection config, string testNumber)
        {
            this.config = config;
            this.testNumber = testNumber;
            // The template is loaded here, so a missing template file or sheet throws when the
            // exporter is built, before any value is set.
            this.template = new ExcelTemplate(config.TemplatePath(), config.TemplateSheet());
        }

        public ICell Cell(string key)
        {
            // CellFor throws for a key that the export section does not define, so every key used
            // by the callers must be present in that section.
            return template.GetOrCreateCell(config.CellFor(key));
        }

        public void Set(string key, FilterCakeConsistency value)
        {
            Set(key, Domain.CakeProperties.FilterCakeConsistencyNames.NameFor(value));
        }

        public void Set(string key, FilterCakeCracking value)
        {
            Set(key, Domain.CakeProperties.FilterCakeCrackingNames.NameFor(value));
        }

        public void Set(string key, EdgeDissolution value)
        {
            Set(key, Domain.CakeProperties.EdgeDissolutionNames.NameFor(value));
        }

        public void Set(string key, Option<Milliliters> value)
        {
            // An empty option writes nothing, and the cell keeps whatever the template holds.
            value.MatchSome(x => Set(key, x.Value));
        }

        public void Set(string key, TimeSpan value)
        {
            // Stored as a plain number of seconds, so 1 minute 30.5 seconds becomes 90.5.
            Cell(key).SetCellValue(value.TotalSeconds);
        }

        public void Set(string key, string value)
        {
            Cell(key).SetCellValue(value);
        }

        public void Set(string key, double value)
        {
            Cell(key).SetCellValue(value);
        }
        
        public void Set(string key, double? value)
        {
            // A null value leaves the template's cell untouched.
            if (value.HasValue)
            {
                Cell(key).SetCellValue(value.Value);
            }
        }

        public void Set(string key, DateTime value)
        {
            ICell cell = Cell(key);
            cell.SetCellValue(value);
            // Excel stores a date as a number, so without this style the cell would show a bare
            // serial number instead of the yyyy-MM-dd HH:mm form.
            cell.CellStyle = template.DateStyle;
        }

        public void Set(string key, bool value)
        {
            Cell(key).SetCellValue(value);
        }

        public void SetBelow<T>(string key, IEnumerable<Option<T>> data, Action<T, ICell> applier)
        {
            // An empty option still uses up its row, because the index advances for every item, so
            // the items that follow stay on the rows matching their place in the sequence.
            SetBelowInternal<Option<T>>(key, data, (infoOption, cell) =>
            {
                if (infoOption.HasValue)
                {
                    applier(infoOption.ValueOrFailure(), cell);
                }
            });
        }

        public void SetBelow<T>(string key, IEnumerable<T> data, Action<T, ICell> applier)
        {
            SetBelowInternal(key, data, applier);
        }

        private void SetBelowInternal<T>(string key, IEnumerable<T> data, Action<T, ICell> applier)
        {
            Tuple<int, int> where = config.CellFor(key);
            int index = 0;
            foreach (T x in data)
            {
                // Item1 is the column and Item2 the row, so items go straight down one column. For
                // example, a key at B:3 resolves to (1, 2), and the item at index 2 lands at (1,
                // 4), which is cell B5.
                Tuple<int, int> position = Tuple.Create(where.Item1, where.Item2 + index);
                applier(x, template.GetOrCreateCell(position));
                index++;
            }
        }
        
        public string Write(TranslationKey filenameKey)
        {
            // Returns only the generated file name, without the target folder.
            return template.Write(config.TargetPath(), filenameKey, testNumber);
        }
    }
}
