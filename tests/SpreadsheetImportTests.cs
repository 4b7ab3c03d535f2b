/*
 * Writes a small .xlsx to the temp folder with ZipArchive and hands its path to the game's Excel
 * readers, then checks the parsed items. Each sheet starts with two header rows that the readers
 * skip, so data begins on the third row.
 */
using System;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security;
using Xunit;

// Spreadsheet import through the game's config readers.
public class SpreadsheetImportTests
{
    /// <summary>
    /// A one-cell header row, placed twice at the top of every sheet.
    /// </summary>
    static readonly string[] Header = { "h" };

    // A minimal .xlsx of one sheet: numbers as numeric cells, the rest as inline strings.
    static string Xlsx(params string[][] rows)
    {
        // A new Guid names each file, so tests do not share a path; files stay in the temp folder.
        string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xlsx");
        string sheet = string.Concat(rows.Select((row, r) => $"<row r=\"{r + 1}\">" + string.Concat(row.Select((v, c) =>
        {
            // Column letters come from 'A' + c, which only works up to 26 columns; Target's 14
            // fit.
            string cell = $"{(char)('A' + c)}{r + 1}";
            // Only text that parses as a double under the invariant culture becomes a numeric
            // cell. "1,2" fails, because NumberStyles.Float allows no thousands separator, so it
            // stays an inline string, while "0.5" and "1.5" become numbers.
            return double.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out _)
                ? $"<c r=\"{cell}\"><v>{v}</v></c>"
                : $"<c r=\"{cell}\" t=\"inlineStr\"><is><t>{SecurityElement.Escape(v)}</t></is></c>";
        })) + "</row>"));
        const string rel = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
        const string pkg = "http://schemas.openxmlformats.org/package/2006/relationships";
        const string ct = "application/vnd.openxmlformats-officedocument.spreadsheetml.";
        // The five parts are the least a reader needs: content types, the package link to the
        // workbook, the workbook with one sheet, its link to the sheet, and the sheet data.
        var parts = new (string, string)[]
        {
            ("[Content_Types].xml", "<Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\">"
                + "<Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/>"
                + "<Default Extension=\"xml\" ContentType=\"application/xml\"/>"
                + $"<Override PartName=\"/xl/workbook.xml\" ContentType=\"{ct}sheet.main+xml\"/>"
                + $"<Override PartName=\"/xl/worksheets/sheet1.xml\" ContentType=\"{ct}worksheet+xml\"/></Types>"),
            ("_rels/.rels", $"<Relationships xmlns=\"{pkg}\"><Relationship Id=\"rId1\" Type=\"{rel}/officeDocument\" Target=\"xl/workbook.xml\"/></Relationships>"),
            ("xl/workbook.xml", $"<workbook xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\" xmlns:r=\"{rel}\">"
                + "<sheets><sheet name=\"Sheet1\" sheetId=\"1\" r:id=\"rId1\"/></sheets></workbook>"),
            ("xl/_rels/workbook.xml.rels", $"<Relationships xmlns=\"{pkg}\"><Relationship Id=\"rId1\" Type=\"{rel}/worksheet\" Target=\"worksheets/sheet1.xml\"/></Relationships>"),
            ("xl/worksheets/sheet1.xml", $"<worksheet xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\"><sheetData>{sheet}</sheetData></worksheet>"),
        };
        using (ZipArchive zip = ZipFile.Open(path, ZipArchiveMode.Create))
        {
            foreach (var (name, xml) in parts)
            {
                // Each entry's writer is disposed before the next entry is created, since a
                // ZipArchive in Create mode allows only one open entry stream at a time.
                using (StreamWriter w = new StreamWriter(zip.CreateEntry(name).Open()))
                {
                    w.Write("<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>" + xml);
                }
            }
        }
        return path;
    }

    static string[] Target(string chapter, string index)
    {
        // Fourteen columns in the order the reader maps them: chapter, index, icon, tip, position,
        // parent, offset and seven language tips.
        return new[] { chapter, index, "icon", "tip", "1,2", "Parent", "0.5", "en", "ja", "ko", "de", "it", "es", "zh" };
    }

    [Fact]
    public void FindTargetConfig_ReadsOneItemPerRowAfterTheHeaders()
    {
        // Chapter and index come back as ints, while "0.5", written as a numeric cell, comes back
        // as the string "0.5".
        var items = FindTargetConfig.CreateItemArrayWithExcel(Xlsx(Header, Header, Target("3", "7"), Target("4", "1")));

        Assert.Equal(2, items.Count);
        var t = items[0];
        Assert.Equal(new object[] { 3, 7, "icon", "tip", "1,2", "Parent", "0.5", "en", "ja", "ko", "de", "it", "es", "zh" },
            new object[] { t.chapterId, t.index, t.iconId, t.tip, t.pos, t.parent, t.offect, t.englishTip, t.japaneseTip,
                t.koreanTip, t.germanTip, t.italianTip, t.spanishTip, t.chineseTraditionalTip });
        Assert.Equal(4, items[1].chapterId);
    }

    [Fact]
    public void FindTargetConfig_ChapterNotAWholeNumber_Throws()
    {
        // "1.5" is a numeric cell, but chapter must be a whole number, so the reader throws
        // FormatException instead of rounding.
        string path = Xlsx(Header, Header, Target("1", "1"), Target("1.5", "2"));

        Assert.Throws<FormatException>(() => FindTargetConfig.CreateItemArrayWithExcel(path));
    }

    [Fact]
    public void SelectGateConfig_ReadsOneGatePerRow_UnparsedFieldStaysZero()
    {
        // A non-numeric iconBgId, "x", gives 0 rather than an exception, and findPercent reads
        // 0.25 and 1 as floats.
        var gates = SelectGateConfig.CreateItemArrayWithExcel(Xlsx(Header, Header, new[] { "1", "5", "0.25" }, new[] { "2", "x", "1" }));

        Assert.Equal(2, gates.Length);
        Assert.Equal((1, 5, 0.25f), (gates[0].gateId, gates[0].iconBgId, gates[0].findPercent));
        Assert.Equal((2, 0, 1f), (gates[1].gateId, gates[1].iconBgId, gates[1].findPercent));
    }
}
