/*
 * Writes typed values into cells of an Excel template, finding each cell through a key that is
 * looked up in an export config section. Each Set overload converts its value and goes through
 * Cell, which turns the key into a column/row pair and fetches or creates that cell. Enums become
 * display names, a TimeSpan becomes seconds, and a DateTime also gets a date style. SetBelow fills
 * a column downward from a keyed start cell, one row per item. Write comes last and saves the
 * filled workbook under a generated filename that carries the test number.
 */
using Optional;
using System;
using System.Collections.Generic;

using NPOI.SS.UserModel;
using BrilaRex.Utils;
using BrilaRex.Domain;
using Optional.Unsafe;
using static BrilaRex.Domain.CakeProperties;

namespace BrilaRex.Export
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
            // The template file and sheet are opened here, so a bad path or sheet name fails when
            // the exporter is built rather than at the first Set.
            this.template = new ExcelTemplate(config.TemplatePath(), config.TemplateSheet());
        }

        public ICell Cell(string key)
        {
            return this.template.GetOrCreateCell(config.CellFor(key));
        }

        public void Set(string key, FilterCakeConsistency value)
        {
            Set(key, FilterCakeConsistencyNames.NameFor(value));
        }

        public void Set(string key, FilterCakeCracking value)
        {
            Set(key, FilterCakeCrackingNames.NameFor(value));
        }

        public void Set(string key, EdgeDissolution value)
        {
            Set(key, EdgeDissolutionNames.NameFor(value));
        }

        /// <summary>
        /// An empty option writes nothing, so the cell keeps whatever the template holds; a present
        /// value goes through the double overload.
        /// </summary>
        public void Set(string key, Option<double> value)
        {
            value.MatchSome(x => Set(key, x));
        }

        public void Set(string key, TimeSpan value)
        {
            // Stored as a plain number of seconds, e.g. 1 minute 30 seconds becomes 90.
            this.Cell(key).SetCellValue(value.TotalSeconds);
        }

        public void Set(string key, string value)
        {
            this.Cell(key).SetCellValue(value);
        }

        public void Set(string key, double value)
        {
            this.Cell(key).SetCellValue(value);
        }

        public void Set(string key, double? value)
        {
            if (value.HasValue)
            {
                this.Cell(key).SetCellValue(value.Value);
            }
        }

        public void Set(string key, DateTime value)
        {
            // The date format is put on this cell's own style before the value is written, so the
            // number shows as yyyy-MM-dd HH:mm.
            var cell = Cell(key);
            template.SetDateStyleOn(cell);
            cell.SetCellValue(value);
        }

        public void Set(string key, bool value)
        {
            this.Cell(key).SetCellValue(value);
        }

        public void SetBelow<T>(string key, IEnumerable<T> data, Action<T, ICell> applier)
        {
            SetBelowInternal(key, data, applier);
        }

        /// <summary>
        /// An empty option still takes up its row and leaves that cell untouched, so later items
        /// stay on the row that matches their position.
        /// </summary>
        public void SetBelow<T>(string key, IEnumerable<Option<T>> data, Action<T, ICell> applier)
        {
            SetBelowInternal(key, data, (optionalValue, cell) =>
            {
                if (optionalValue.HasValue)
                    applier(optionalValue.ValueOrFailure(), cell);
            });
        }

        private void SetBelowInternal<T>(string key, IEnumerable<T> data, Action<T, ICell> applier)
        {
            var start = config.CellFor(key);

            int counter = 0;
            foreach (var value in data)
            {
                // The column stays fixed and the row grows; a start of (0, 2) puts items on rows
                // 2, 3, 4 and so on.
                var cellCoordinate = Tuple.Create(start.Item1, start.Item2 + counter);
                applier(value, this.template.GetOrCreateCell(cellCoordinate));
                ++counter;
            }
        }

        public string Write(TranslationKey filenameKey)
        {
            return this.template.Write(this.config.TargetPath(), filenameKey, this.testNumber);
        }
    }
}
