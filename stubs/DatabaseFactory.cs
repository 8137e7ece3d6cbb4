// Stand-in for Enterprise Library's DatabaseFactory: the caller hands the connection string itself.
namespace Microsoft.Practices.EnterpriseLibrary.Data
{
    public static class DatabaseFactory
    {
        public static Database CreateDatabase(string connectionString, bool unused)
        {
            return new Database(connectionString);
        }
    }
}
