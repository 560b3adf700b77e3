using System.Data.Entity;
using MySql.Data.Entity;
using Xunit;

namespace CORE.Tests
{
    // The run starts on a fresh database: the one of the connection "core" is dropped, and the first DBCore sets it up again.
    public class DatabaseFixture
    {
        public DatabaseFixture()
        {
            // Must come before Database.Delete, which already needs the MySQL provider.
            DbConfiguration.SetConfiguration(new MySqlEFConfiguration());
            Database.Delete("name=core");
        }
    }

    [CollectionDefinition("database")]
    public class DatabaseCollection : ICollectionFixture<DatabaseFixture>
    {
    }
}
