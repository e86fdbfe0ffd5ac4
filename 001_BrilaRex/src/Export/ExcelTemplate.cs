/*
 * Loads an Excel workbook template fully into memory and gives access to the cells of one named
 * sheet by zero-based column and row. Rows and cells are created on demand. Dates share a format
 * that is registered once per workbook. Write saves the result under a generated filename.
 */
using System;
using System.IO;
using System.Text;
using BrilaRex.Utils;
using NPOI.SS.UserModel;
using ICSharpCode.SharpZipLib.Zip;



namespace BrilaRex.Export
{
    class ExcelTemplate
    {
        private readonly IWorkbook workbook;
        private readonly ISheet sheet;
        private readonly short DateDataFormat;

        private static IWorkbook LoadTemplate(string templateName)
        {
            // Needed for NPOI to be able to read password protected excel files,
            // at least if they have an empty write password
            ZipStrings.CodePage = Encoding.Default.CodePage;

            // The stream is closed once the workbook is parsed; later edits and Write work only on
            // the in-memory copy.
            using (FileStream file = new FileStream(templateName, FileMode.Open, FileAccess.Read))
            {
                return WorkbookFactory.Create(file);
            }
        }


        public ExcelTemplate(string templateName, string sheetName)
        {
            this.workbook = LoadTemplate(templateName);
            this.sheet = this.workbook.GetSheet(sheetName);
            if (this.sheet == null)
                throw new InvalidOperationException(Translated.NotYet("Undefined sheet: {0}", sheetName));

            // Registered once, so every SetDateStyleOn call reuses the same format index.
            DateDataFormat = workbook.CreateDataFormat().GetFormat("yyyy-MM-dd HH:mm");
        }

        public void SetDateStyleOn(ICell cell)
        {
            // Each call makes a new style cloned from the cell's current one, so this cell keeps
            // its other formatting and cells that shared the old style stay unchanged.
            var style = workbook.CreateCellStyle();
            if (cell.CellStyle != null)
                style.CloneStyleFrom(cell.CellStyle);
            cell.CellStyle = style;
            style.DataFormat = DateDataFormat;
        }

        private string GenerateFilename(TranslationKey filenameKey, string filenameTag)
        {
            return Translated.FromKey(filenameKey, filenameTag, DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss"));
        }


        /// <summary>
        /// Item1 is the column and Item2 the row, both zero-based, which matches the pair built by
        /// ExportConfigSection.CellFor.
        /// </summary>
        public ICell GetOrCreateCell(Tuple<int, int> where)
        {
            var row = sheet.GetRow(where.Item2);
            if (row == null)
                row = sheet.CreateRow(where.Item2);

            var cell = row.GetCell(where.Item1);
            if (cell == null)
                cell = row.CreateCell(where.Item1);

            return cell;
        }

        public string Write(string targetPath, TranslationKey filenameKey, string filenameTag)
        {
            // Does nothing if the folder already exists; File.Create below replaces any file of
            // the same name, and only the bare filename is returned, not the full path.
            Directory.CreateDirectory(targetPath);
            var targetName = GenerateFilename(filenameKey, filenameTag);
            using (FileStream fileSave = File.Create(Path.Combine(targetPath, targetName)))
            {
                workbook.Write(fileSave);
            }
            return targetName;
        }
    }
}
