/*
 * Loads an Excel workbook from a template file and cuts it down to one named sheet. It then hands
 * out cells of that sheet for filling and saves the whole workbook under a generated name in a
 * target folder. After loading, the workbook lives only in memory. Cell positions are (column,
 * row) tuples, both zero-based.
 */
using System;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using filtratest.Utils;

namespace filtratest.Export
{
    class ExcelTemplate
    {
        public ICellStyle DateStyle { get; }
        private readonly IWorkbook workbook;
        private readonly ISheet sheet;

        private static IWorkbook LoadTemplate(string templateName)
        {
            // Sets the process-wide default code page that SharpZipLib uses, before NPOI opens the
            // file.
            ZipConstants.DefaultCodePage = System.Text.Encoding.Default.CodePage;
            // The stream is closed once Create returns; from then on the workbook is held in
            // memory.
            using (FileStream stream = new FileStream(templateName, FileMode.Open, FileAccess.Read))
                return WorkbookFactory.Create(stream);
        }

        public ExcelTemplate(string templateName, string sheetName)
        {
            workbook = LoadTemplate(templateName);
            // Drops every sheet in front of the named one. If no sheet has that name, all sheets
            // are removed. For example, with sheets A, B, C and name B, this loop removes A and
            // the next loop removes C.
            while (workbook.NumberOfSheets > 0 && !sheetName.Equals(workbook.GetSheetAt(0).SheetName))
            {
                workbook.RemoveSheetAt(0);
            }
            while (workbook.NumberOfSheets > 1)
            {
                workbook.RemoveSheetAt(1);
            }
            
            if (workbook.NumberOfSheets == 0)
            {
                // Reached only when the name matched no sheet.
                throw new InvalidOperationException(Translated.NotYet("Undefined sheet: {0}", sheetName));
            }
            sheet = workbook.GetSheetAt(0);

            // Created once per workbook and shared by every date cell that ConfiguredExporter
            // writes.
            DateStyle = workbook.CreateCellStyle();
            DateStyle.DataFormat = workbook.CreateDataFormat().GetFormat("yyyy-MM-dd HH:mm");
        }

        private string GenerateFilename(TranslationKey filenameKey, string filenameTag)
        {
            // The tag is format argument {0} and the local-time timestamp is argument {1} of the
            // translated filename pattern.
            return Translated.FromKey(filenameKey, filenameTag, DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss"));
        }

        public ICell GetOrCreateCell(Tuple<int, int> where)
        {
            // Rows and cells are created only when absent, so cells the template already defines
            // keep their formatting.
            IRow row = sheet.GetRow(where.Item2);
            if (row == null)
            {
                row = sheet.CreateRow(where.Item2);
            }
            ICell cell = row.GetCell(where.Item1);
            if (cell == null)
            {
                cell = row.CreateCell(where.Item1);
            }
            
            return cell;
        }

        public string Write(string targetPath, TranslationKey filenameKey, string filenameTag)
        {
            // Creates the folder, and any missing parent folders, when they do not exist yet.
            Directory.CreateDirectory(targetPath);
            string name = GenerateFilename(filenameKey, filenameTag);
            // File.Create replaces an existing file of the same name.
            using (FileStream stream = File.Create(Path.Combine(targetPath, name)))
            {
                workbook.Write(stream);
            }
            return name;
        }

    }
}
