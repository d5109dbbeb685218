// Stand-in for the maker's GalraNo.Data.DatabaseType.
namespace GalraNo.Data
{
    /// <summary>
    /// The kinds of database server.
    /// </summary>
    public enum DatabaseType
    {
        Oracle,
        SqlServer
    }
}
