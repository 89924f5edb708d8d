// Stand-in for the maker's cloud balance SDK: the balance book's sheets, read from CSV files that ship with the game instead of the cloud.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

/// <summary>
/// A book is the folder Balance/&lt;bookId&gt;/ (see ShippedFiles), a sheet the file &lt;sheet&gt;.csv in
/// it. The first row names the row class's public fields; each further non-blank row is one
/// object, its cells put into the fields of those names: int, long, float and double (invariant
/// culture), string, bool (true/false or 1/0) and enums by member name. An empty cell leaves the
/// field as the class sets it; a column that names no field is skipped. Cells may be quoted
/// ("a, b", "say ""hi""").
/// </summary>
public static class CloudBalance
{
    /// <summary>The book's id: "book" in the settings file, null when the file does not give one.</summary>
    public static string CloudBalanceId
    {
        get { return (string)ShippedFiles.Settings()["book"]; }
    }

    /// <summary>The sheet's rows, or null when the book has no such sheet.</summary>
    public static T[] ReadSheet<T>(string bookId, string sheet)
    {
        if (string.IsNullOrEmpty(bookId) || string.IsNullOrEmpty(sheet))
            return null;
        string file = Path.Combine(ShippedFiles.Root, bookId, sheet + ".csv");
        if (!File.Exists(file))
            return null;

        List<List<string>> rows = ParseCsv(File.ReadAllText(file));
        if (rows.Count == 0)
            return new T[0];

        List<string> header = rows[0];
        var fields = new FieldInfo[header.Count];
        for (int c = 0; c < header.Count; c++)
            fields[c] = FindField(typeof(T), header[c].Trim());

        var result = new List<T>();
        for (int r = 1; r < rows.Count; r++)
        {
            List<string> cells = rows[r];
            if (cells.TrueForAll(s => s.Trim().Length == 0))
                continue;

            object row = Activator.CreateInstance(typeof(T), true);
            for (int c = 0; c < cells.Count && c < fields.Length; c++)
            {
                if (fields[c] == null || cells[c].Length == 0)
                    continue;
                try
                {
                    fields[c].SetValue(row, Convert(cells[c], fields[c].FieldType));
                }
                catch (Exception e) when (e is FormatException || e is OverflowException || e is ArgumentException)
                {
                    throw new FormatException(file + ", row " + (r + 1) + ", column " + header[c] + ": cannot read \"" + cells[c] + "\" as " + fields[c].FieldType.Name, e);
                }
            }
            result.Add((T)row);
        }
        return result.ToArray();
    }

    static FieldInfo FindField(Type type, string name)
    {
        FieldInfo field = type.GetField(name, BindingFlags.Public | BindingFlags.Instance);
        if (field == null)
            field = type.GetField(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
        if (field != null && (field.IsInitOnly || field.IsLiteral))
            return null;
        return field;
    }

    static object Convert(string cell, Type type)
    {
        string text = cell.Trim();
        if (type == typeof(string))
            return cell;
        if (type == typeof(int))
            return int.Parse(text, NumberStyles.Integer, CultureInfo.InvariantCulture);
        if (type == typeof(long))
            return long.Parse(text, NumberStyles.Integer, CultureInfo.InvariantCulture);
        if (type == typeof(float))
            return float.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
        if (type == typeof(double))
            return double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
        if (type == typeof(bool))
        {
            if (text == "1")
                return true;
            if (text == "0")
                return false;
            return bool.Parse(text);
        }
        if (type.IsEnum)
            return Enum.Parse(type, text, true);
        throw new NotSupportedException("A sheet cannot fill a field of type " + type.Name);
    }

    /// <summary>Rows of cells; commas and line breaks inside double quotes belong to the cell.</summary>
    static List<List<string>> ParseCsv(string text)
    {
        var rows = new List<List<string>>();
        var row = new List<string>();
        var cell = new StringBuilder();
        bool quoted = false;
        int i = 0;

        while (i < text.Length)
        {
            char ch = text[i];
            if (quoted)
            {
                if (ch == '"')
                {
                    if (i + 1 < text.Length && text[i + 1] == '"')
                    {
                        cell.Append('"');
                        i++;
                    }
                    else
                    {
                        quoted = false;
                    }
                }
                else
                {
                    cell.Append(ch);
                }
            }
            else if (ch == '"')
            {
                quoted = true;
            }
            else if (ch == ',')
            {
                row.Add(cell.ToString());
                cell.Clear();
            }
            else if (ch == '\r' || ch == '\n')
            {
                if (ch == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
                    i++;
                row.Add(cell.ToString());
                cell.Clear();
                rows.Add(row);
                row = new List<string>();
            }
            else
            {
                cell.Append(ch);
            }
            i++;
        }

        if (cell.Length > 0 || row.Count > 0)
        {
            row.Add(cell.ToString());
            rows.Add(row);
        }
        return rows;
    }
}
