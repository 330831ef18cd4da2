/*
 * Reads and writes xlsx workbooks with NPOI's XSSF classes. An export writes a header row from the
 * column titles and then one row per item; each cell holds the text that Format produces with the
 * shared static _culture. ReloadResources changes that culture for later exports only. An import
 * reads one sheet into a DataTable of strings: the header row gives the column names and the cells
 * are formatted with the invariant culture.
 */
using Garretor.Internationalization;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Garretor.Dispenser.DataExchange
{
    /// <summary>
    /// Excel（xlsx）导入导出
    /// </summary>
    public static class ImportExportHelper
    {
        /// <summary>
        /// Shared by all exports; it stays the current culture until ReloadResources is called.
        /// </summary>
        private static CultureInfo _culture = CultureInfo.CurrentCulture;

        /// <summary>
        /// 按界面语言重新加载导出用的资源（文本和格式）
        /// </summary>
        public static void ReloadResources(string language)
        {
            _culture = new CultureInfo(language.ToDesignedCultureInfoName());
        }

        /// <summary>
        /// 导出到 xlsx：columns 的键为模型公共属性按声明顺序的索引，值为列标题；列按 columns 的顺序写出
        /// </summary>
        public static void ExportToExcelByStream<T>(IList<T> list, Dictionary<int, string> columns, string path, string sheetName)
        {
            // Each key in columns indexes this array, so a key outside the property count throws.
            var properties = typeof(T).GetProperties();
            var workbook = new XSSFWorkbook();
            var sheet = workbook.CreateSheet(sheetName);
            var header = sheet.CreateRow(0);
            // Keys.ToList fixes one order, used for both the header and the data rows, so every
            // title lines up with its values.
            var indexes = columns.Keys.ToList();
            for (int c = 0; c < indexes.Count; c++)
            {
                header.CreateCell(c).SetCellValue(columns[indexes[c]]);
            }
            for (int r = 0; r < list.Count; r++)
            {
                var row = sheet.CreateRow(r + 1);
                for (int c = 0; c < indexes.Count; c++)
                {
                    // Every cell is written as text, so numbers and times arrive in Excel as
                    // strings.
                    row.CreateCell(c).SetCellValue(Format(properties[indexes[c]].GetValue(list[r])));
                }
            }
            // FileMode.Create overwrites a file that already exists at path.
            using (var stream = new FileStream(path, FileMode.Create, FileAccess.Write))
            {
                workbook.Write(stream);
            }
        }

        private static string Format(object value)
        {
            switch (value)
            {
                case null:
                    return string.Empty;
                case DateTime time:
                    return time.ToString("yyyy/MM/dd HH:mm:ss.fff", _culture);
                case TimeSpan span:
                    // Example: 1 h 2 min 3.5 s is written as "01:02:03.500".
                    return span.ToString(@"hh\:mm\:ss\.fff", _culture);
                case IFormattable formattable:
                    // Numbers use _culture, so the decimal separator follows the language last
                    // passed to ReloadResources.
                    return formattable.ToString(null, _culture);
                default:
                    return value.ToString();
            }
        }

        /// <summary>
        /// 读取 xlsx 的一个工作表：第一行为列标题，其余每行一条数据
        /// </summary>
        public static DataTable ImportFromExcel(string path, int sheetIndex)
        {
            var table = new DataTable();
            using (var stream = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                var sheet = new XSSFWorkbook(stream).GetSheetAt(sheetIndex);
                var header = sheet.GetRow(0);
                if (header == null)
                {
                    // A sheet with no first row gives a table with no columns and no rows.
                    return table;
                }
                // LastCellNum is one past the last cell index, so the loop covers every header
                // cell; a missing header becomes "Column{c}". Two identical header texts make
                // Columns.Add throw.
                for (int c = 0; c < header.LastCellNum; c++)
                {
                    table.Columns.Add(header.GetCell(c)?.ToString() ?? $"Column{c}");
                }
                // Returns each cell's displayed text without culture-specific separators, so a
                // numeric cell 3 becomes "3" and can be parsed by the caller.
                var formatter = new DataFormatter(CultureInfo.InvariantCulture);
                // LastRowNum is the index of the last row, so the loop is inclusive; empty rows
                // come back null and are skipped, and cells to the right of the last header are
                // not read.
                for (int r = 1; r <= sheet.LastRowNum; r++)
                {
                    var row = sheet.GetRow(r);
                    if (row == null)
                    {
                        continue;
                    }
                    var dataRow = table.NewRow();
                    for (int c = 0; c < table.Columns.Count; c++)
                    {
                        dataRow[c] = formatter.FormatCellValue(row.GetCell(c));
                    }
                    table.Rows.Add(dataRow);
                }
            }
            return table;
        }
    }
}
