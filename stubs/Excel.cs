// Stands in for the ExcelDataReader 2 API (namespace Excel) that the scripts use; the reading is
// handed on to the ExcelDataReader 3 package, the DataSet is built here.
using System;
using System.Data;
using System.IO;
using System.Text;

namespace Excel
{
    public interface IExcelDataReader : IDisposable
    {
        DataSet AsDataSet();
    }

    public static class ExcelReaderFactory
    {
        // The package's default configuration asks for code page 1252.
        static ExcelReaderFactory()
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }

        public static IExcelDataReader CreateOpenXmlReader(Stream fileStream)
        {
            return new ExcelReader(global::ExcelDataReader.ExcelReaderFactory.CreateOpenXmlReader(fileStream));
        }
    }

    class ExcelReader : IExcelDataReader
    {
        readonly global::ExcelDataReader.IExcelDataReader reader;

        public ExcelReader(global::ExcelDataReader.IExcelDataReader reader)
        {
            this.reader = reader;
        }

        // One table a sheet, one row a sheet row; empty cells are DBNull.
        public DataSet AsDataSet()
        {
            DataSet dataSet = new DataSet();
            do
            {
                DataTable table = dataSet.Tables.Add(reader.Name);
                while (reader.Read())
                {
                    while (table.Columns.Count < reader.FieldCount)
                    {
                        table.Columns.Add(null, typeof(object));
                    }
                    DataRow row = table.NewRow();
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        row[i] = reader.GetValue(i) ?? DBNull.Value;
                    }
                    table.Rows.Add(row);
                }
            }
            while (reader.NextResult());
            return dataSet;
        }

        public void Dispose() { reader.Dispose(); }
    }
}
