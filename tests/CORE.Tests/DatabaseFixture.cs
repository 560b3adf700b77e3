using System.Configuration;
using MySql.Data.MySqlClient;
using Xunit;

namespace CORE.Tests
{
    // The run starts on a fresh database: the one of the connection "core" is dropped, and the first DBCore sets it up again.
    public class DatabaseFixture
    {
        public DatabaseFixture()
        {
            var builder = new MySqlConnectionStringBuilder(ConfigurationManager.ConnectionStrings["core"].ConnectionString);
            var database = builder.Database;
            builder.Database = "";
            using (var connection = new MySqlConnection(builder.ConnectionString))
            {
                connection.Open();
                new MySqlCommand("DROP DATABASE IF EXISTS `" + database + "`", connection).ExecuteNonQuery();
            }
        }
    }

    [CollectionDefinition("database")]
    public class DatabaseCollection : ICollectionFixture<DatabaseFixture>
    {
    }
}
