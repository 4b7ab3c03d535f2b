/*
 * Reads the first worksheet of an .xlsx file through ExcelDataReader and turns each data row into
 * a TargetItem, mapping fixed column positions to fields.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;
using Excel;

public class FindTargetConfig 
{
    /// <summary>
    /// Returns one TargetItem per sheet row after the first two, in sheet order, with every cell
    /// read as text except the first two columns.
    /// </summary>
    public static List<TargetItem> CreateItemArrayWithExcel(string filePath)
    {
        int columnNum = 0, rowNum = 0;
        DataRowCollection collect = ReadExcel(filePath, ref columnNum, ref rowNum);
        List<TargetItem> itemList = new List<TargetItem>();
        // Rows 0 and 1 are skipped as header rows; rowNum counts every row of the sheet, headers
        // included.
        for (int i = 2; i < rowNum; i++)
        {
            TargetItem item = new TargetItem();
            // Chapter and index must be integer text, otherwise int.Parse throws and loading
            // stops; every row needs at least 14 columns.
            item.chapterId = int.Parse(collect[i][0].ToString());
            item.index = int.Parse(collect[i][1].ToString());
            item.iconId = collect[i][2].ToString();
            item.tip = collect[i][3].ToString();
            item.pos = collect[i][4].ToString();
            item.parent = collect[i][5].ToString();
            item.offect = collect[i][6].ToString();
            item.englishTip = collect[i][7].ToString();
            item.japaneseTip = collect[i][8].ToString();
            item.koreanTip = collect[i][9].ToString();
            item.germanTip = collect[i][10].ToString();
            item.italianTip = collect[i][11].ToString();
            item.spanishTip = collect[i][12].ToString();
            item.chineseTraditionalTip = collect[i][13].ToString();
            itemList.Add(item);
        }

        return itemList;
    }

    private static DataRowCollection ReadExcel(string filePath, ref int columnNum, ref int rowNum)
    {
        //使用流的形式读取
        using (FileStream stream = File.Open(filePath, FileMode.Open, FileAccess.Read, FileShare.Read))
        //把Excel文件中的数据写入DataSet中
        using (IExcelDataReader excelReader = ExcelReaderFactory.CreateOpenXmlReader(stream))
        {
            // The whole workbook is loaded into a DataSet, but only Tables[0], the first sheet, is
            // read.
            DataSet result = excelReader.AsDataSet();
            //获取行数和列数
            columnNum = result.Tables[0].Columns.Count;
            rowNum = result.Tables[0].Rows.Count;
            //将Excel中的数据放到数据集中
            return result.Tables[0].Rows;
        }
    }
}
