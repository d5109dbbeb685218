namespace GalraNo.Faxing.FaxInterface
{
    using System.Collections.Generic;
    using System.Data;

    /// <summary>
    /// The cover page overrides, one row an override, with the DataSource it applies to.
    /// </summary>
    public class CoverPageOverrideDB : XmlDataStore<CoverPageOverrideDB>
    {
        public DataRow[] GetAllRows(string dataSource)
        {
            List<DataRow> rows = new List<DataRow>();
            foreach (DataRow row in this.Table.Rows)
            {
                if (row["DataSource"].ToString() == dataSource)
                {
                    rows.Add(row);
                }
            }
            return rows.ToArray();
        }
    }
}
