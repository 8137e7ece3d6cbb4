using System.Collections.Generic;
using System.Data;

namespace FT
{
    public static class FECommonMethod
    {
        /// <summary>
        /// Each row's values in column order joined by colsep, and the rows joined by rowsep.
        /// </summary>
        public static string ProcessDataTable(DataTable dt, string colsep, string rowsep)
        {
            List<string> rows = new List<string>();
            foreach (DataRow row in dt.Rows)
            {
                rows.Add(string.Join(colsep, row.ItemArray));
            }
            return string.Join(rowsep, rows);
        }
    }
}
