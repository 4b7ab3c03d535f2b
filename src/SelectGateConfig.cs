/*
 * Turns the first sheet of an .xlsx workbook into a GateItem array. ReadExcel loads the workbook
 * through ExcelDataReader and returns the first table's rows. CreateItemArrayWithExcel maps each
 * data row's first three cells to gateId, iconBgId and findPercent.
 */
using System.Data;
using System.IO;
using Excel;
using UnityEngine;

public class SelectGateConfig
{
    public static GateItem[] CreateItemArrayWithExcel(string filePath)
    {
        int columnCount = 0;
        int rowCount = 0;
        DataRowCollection rows = ReadExcel(filePath, ref columnCount, ref rowCount);
        // The first two sheet rows are skipped as headers, so a sheet with 12 rows yields 10
        // items, with row i filling slot i - 2.
        GateItem[] items = new GateItem[rowCount - 2];
        for (int i = 2; i < rowCount; i++)
        {
            GateItem gateItem = new GateItem();
            // A cell that fails to parse leaves that field at its default of zero.
            if (int.TryParse(rows[i][0].ToString(), out var gateId))
            {
                gateItem.gateId = gateId;
            }

            if (int.TryParse(rows[i][1].ToString(), out var iconBgId))
            {
                gateItem.iconBgId = iconBgId;
            }

            if (float.TryParse(rows[i][2].ToString(), out var findPercent))
            {
                gateItem.findPercent = findPercent;
            }

            items[i - 2] = gateItem;
        }

        return items;
    }

    private static DataRowCollection ReadExcel(string filePath, ref int columnNum, ref int rowNum)
    {
        using (FileStream stream =
            File.Open(filePath, FileMode.Open, FileAccess.Read,
                FileShare.Read))
        using (IExcelDataReader excelDataReader = ExcelReaderFactory.CreateOpenXmlReader(stream))
        {
            DataSet dataSet = excelDataReader.AsDataSet();
            columnNum = dataSet.Tables[0].Columns.Count;
            rowNum = dataSet.Tables[0].Rows.Count;
            return dataSet.Tables[0].Rows;
        }
    }
}
