using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace MyLib
{
    /// <summary>
    /// Reads a CSV TextAsset into a table indexed [row, column]. Every line is a row, the first
    /// one included (no header is dropped); a newline at the end of the file ends the last row
    /// rather than starting an empty one. The table is as wide as the longest row; missing cells
    /// are "". A cell that starts with '"' is quoted: it runs to the next lone '"', may hold
    /// commas, and "" inside it stands for one '"'. Any other '"' is kept as it is. Example: the
    /// line 12,"""Wash the left hand, and then…""" gives "12" and "\"Wash the left hand, and then…\"".
    /// </summary>
    public class MyCSV
    {
        public static string[,] CSVLoad(ref TextAsset taCsvFile)
        {
            string[] strArrLines = taCsvFile.text.Replace("\r", "").Split('\n');
            int iRowNum = strArrLines.Length;
            if ("" == strArrLines[iRowNum - 1])
            {
                iRowNum--;
            }

            List<string>[] listArrRows = new List<string>[iRowNum];
            int iColumnNum = 0;
            for (int i = 0; i < iRowNum; ++i)
            {
                listArrRows[i] = splitLine(strArrLines[i]);
                if (iColumnNum < listArrRows[i].Count)
                {
                    iColumnNum = listArrRows[i].Count;
                }
            }

            string[,] strArrTable = new string[iRowNum, iColumnNum];
            for (int i = 0; i < iRowNum; ++i)
            {
                for (int j = 0; j < iColumnNum; ++j)
                {
                    strArrTable[i, j] = j < listArrRows[i].Count ? listArrRows[i][j] : "";
                }
            }
            return strArrTable;
        }

        static List<string> splitLine(string strLine)
        {
            List<string> listCells = new List<string>();
            StringBuilder sbCell = new StringBuilder();
            bool bQuoted = false;
            for (int i = 0; i < strLine.Length; ++i)
            {
                char cChar = strLine[i];
                if (bQuoted)
                {
                    if ('"' != cChar)
                    {
                        sbCell.Append(cChar);
                    }
                    else if (i + 1 < strLine.Length && '"' == strLine[i + 1])
                    {
                        sbCell.Append('"');
                        ++i;
                    }
                    else
                    {
                        bQuoted = false;
                    }
                }
                else if (',' == cChar)
                {
                    listCells.Add(sbCell.ToString());
                    sbCell.Length = 0;
                }
                else if ('"' == cChar && 0 == sbCell.Length)
                {
                    bQuoted = true;
                }
                else
                {
                    sbCell.Append(cChar);
                }
            }
            listCells.Add(sbCell.ToString());
            return listCells;
        }
    }
}
