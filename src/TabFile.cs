using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Tab-separated table: the first line names the columns, every further line is one row.
/// Cells are split on '\t' only and never trimmed (a cell of one space is a real value).
/// Blank lines are skipped.
/// </summary>
public class TabFile
{
    private string strName;
    private Dictionary<string, int> columnDic = new Dictionary<string, int>();
    private List<string[]> rowLst = new List<string[]>();
    private int curRow = -1;

    /// <summary>
    /// Parses the whole text at once; strName only appears in error messages.
    /// </summary>
    public TabFile(string strName, string text)
    {
        this.strName = strName;
        string[] lines = text.Split('\n');
        bool bHeader = true;
        foreach (string line in lines)
        {
            if (line.Length == 0)
                continue;

            string[] cells = line.Split('\t');
            if (bHeader)
            {
                for (int i = 0; i < cells.Length; i++)
                {
                    if (!columnDic.ContainsKey(cells[i]))
                        columnDic.Add(cells[i], i);
                }
                bHeader = false;
            }
            else
            {
                rowLst.Add(cells);
            }
        }
    }

    /// <summary>
    /// Moves to the next data row; false once every row has been read.
    /// </summary>
    public bool Next()
    {
        if (curRow + 1 >= rowLst.Count)
            return false;
        curRow++;
        return true;
    }

    /// <summary>
    /// Cell of the current row in the named column, as uint, int, float or string (invariant
    /// culture). A missing column throws with the column name; a short row reads as empty text.
    /// A cell that does not parse throws the parser's exception.
    /// </summary>
    public T Get<T>(string columnName)
    {
        int index;
        if (!columnDic.TryGetValue(columnName, out index))
            throw new KeyNotFoundException("TabFile " + strName + ": no column \"" + columnName + "\"");
        if (curRow < 0 || curRow >= rowLst.Count)
            throw new InvalidOperationException("TabFile " + strName + ": no current row");

        string[] cells = rowLst[curRow];
        string cell = index < cells.Length ? cells[index] : string.Empty;

        Type type = typeof(T);
        if (type == typeof(string))
            return (T)(object)cell;
        if (type == typeof(uint))
            return (T)(object)uint.Parse(cell, NumberStyles.Integer, CultureInfo.InvariantCulture);
        if (type == typeof(int))
            return (T)(object)int.Parse(cell, NumberStyles.Integer, CultureInfo.InvariantCulture);
        if (type == typeof(float))
            return (T)(object)float.Parse(cell, NumberStyles.Float, CultureInfo.InvariantCulture);
        throw new NotSupportedException("TabFile " + strName + ": type " + type.Name + " is not supported");
    }
}
