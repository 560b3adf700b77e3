// Stand-in for MySQL Connector/NET's Entity Framework 6 provider (package MySql.Data.Entity), which no
// registry here serves: own code, written from what EF6 hands a provider; the served MySql.Data driver
// does the wire work. It covers what CORE uses on MariaDB, not the whole of the real provider.
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Core.Metadata.Edm;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml;
using MySql.Data.MySqlClient;

namespace MySql.Data.Entity
{
    public class MySqlEFConfiguration : DbConfiguration
    {
        public MySqlEFConfiguration()
        {
            SetProviderFactory(ProviderServices.Name, MySqlClientFactory.Instance);
            SetProviderServices(ProviderServices.Name, new ProviderServices());
            SetMigrationSqlGenerator(ProviderServices.Name, () => new MySqlMigrationSqlGenerator());
        }
    }

    class ProviderServices : DbProviderServices
    {
        public const string Name = "MySql.Data.MySqlClient";

        /// <summary>
        /// The token is always the fixed string "MariaDB", and GetDbProviderManifest below ignores
        /// it; the real provider builds the token from the server's version and picks its manifest
        /// by it.
        /// </summary>
        protected override string GetDbProviderManifestToken(DbConnection connection) => "MariaDB";

        protected override DbProviderManifest GetDbProviderManifest(string manifestToken) => new Manifest();

        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest providerManifest, DbCommandTree commandTree)
        {
            var command = new MySqlCommand(new SqlGenerator().Generate(commandTree));
            // Parameters get only a name here, with no DbType or direction, whereas the real
            // provider types each one from the command tree's parameter TypeUsage.
            foreach (var parameter in commandTree.Parameters)
                command.Parameters.Add(new MySqlParameter { ParameterName = parameter.Key });
            return CreateCommandDefinition(command);
        }

        protected override bool DbDatabaseExists(DbConnection connection, int? commandTimeout, StoreItemCollection storeItemCollection)
            => System.Convert.ToInt32(OnServer(connection, "SELECT COUNT(*) FROM information_schema.SCHEMATA WHERE SCHEMA_NAME = @db")) > 0;

        /// <summary>
        /// Only the empty database is created here, and storeItemCollection is ignored; the real
        /// provider also creates the tables and keys it describes.
        /// </summary>
        protected override void DbCreateDatabase(DbConnection connection, int? commandTimeout, StoreItemCollection storeItemCollection)
            => OnServer(connection, "CREATE DATABASE {0} CHARACTER SET utf8mb4");

        protected override void DbDeleteDatabase(DbConnection connection, int? commandTimeout, StoreItemCollection storeItemCollection)
            => OnServer(connection, "DROP DATABASE {0}");

        // Runs a statement about the connection's database on a connection to the server alone.
        static object OnServer(DbConnection connection, string sql)
        {
            var builder = new MySqlConnectionStringBuilder(connection.ConnectionString);
            var database = builder.Database;
            builder.Database = "";
            using (var server = new MySqlConnection(builder.ConnectionString))
            {
                server.Open();
                var command = new MySqlCommand(string.Format(sql, SqlGenerator.Quote(database)), server);
                command.Parameters.AddWithValue("@db", database);
                return command.ExecuteScalar();
            }
        }
    }

    class Manifest : DbXmlEnabledProviderManifest
    {
        const string Types = "<ProviderManifest Namespace='MySql' xmlns='http://schemas.microsoft.com/ado/2006/04/edm/providermanifest'><Types>"
            + "<Type Name='int' PrimitiveTypeKind='Int32'/><Type Name='bool' PrimitiveTypeKind='Boolean'/>"
            + "<Type Name='guid' PrimitiveTypeKind='Guid'/><Type Name='datetime' PrimitiveTypeKind='DateTime'><FacetDescriptions>"
            + "<Precision Minimum='0' Maximum='6' DefaultValue='0' Constant='false'/></FacetDescriptions></Type>"
            + "<Type Name='decimal' PrimitiveTypeKind='Decimal'><FacetDescriptions><Precision Minimum='1' Maximum='65' DefaultValue='18' Constant='false'/>"
            + "<Scale Minimum='0' Maximum='30' DefaultValue='2' Constant='false'/></FacetDescriptions></Type>"
            + "<Type Name='varchar' PrimitiveTypeKind='String'><FacetDescriptions><MaxLength Minimum='1' Maximum='65535' DefaultValue='255' Constant='false'/>"
            + "<Unicode DefaultValue='true' Constant='false'/><FixedLength DefaultValue='false' Constant='false'/></FacetDescriptions></Type>"
            + "<Type Name='longblob' PrimitiveTypeKind='Binary'><FacetDescriptions><MaxLength Minimum='1' Maximum='2147483647' DefaultValue='2147483647' Constant='false'/>"
            + "<FixedLength DefaultValue='false' Constant='false'/></FacetDescriptions></Type></Types></ProviderManifest>";

        public Manifest() : base(XmlReader.Create(new StringReader(Types))) { }

        /// <summary>
        /// Requests for schema information throw here, where the real manifest returns its store
        /// schema definition and mapping.
        /// </summary>
        protected override XmlReader GetDbInformation(string informationType) => throw new System.NotSupportedException(informationType);

        public override TypeUsage GetEdmType(TypeUsage storeType)
            => TypeUsage.CreateDefaultTypeUsage(PrimitiveType.GetEdmPrimitiveType(((PrimitiveType)storeType.EdmType).PrimitiveTypeKind));

        public override TypeUsage GetStoreType(TypeUsage edmType)
        {
            var kind = ((PrimitiveType)edmType.EdmType).PrimitiveTypeKind;
            var store = StoreTypeNameToStorePrimitiveType;
            switch (kind)
            {
                case PrimitiveTypeKind.String:
                    var unicode = Facet(edmType, UnicodeFacetName) as bool? ?? true;
                    var fixedLength = Facet(edmType, FixedLengthFacetName) as bool? ?? false;
                    var maxLength = Facet(edmType, MaxLengthFacetName) as int?;
                    return maxLength == null && !fixedLength
                        ? TypeUsage.CreateStringTypeUsage(store["varchar"], unicode, false)
                        : TypeUsage.CreateStringTypeUsage(store["varchar"], unicode, fixedLength, maxLength ?? 255);
                case PrimitiveTypeKind.Decimal:
                    return TypeUsage.CreateDecimalTypeUsage(store["decimal"], Facet(edmType, PrecisionFacetName) as byte? ?? 18, Facet(edmType, ScaleFacetName) as byte? ?? 2);
                case PrimitiveTypeKind.Binary:
                    return TypeUsage.CreateBinaryTypeUsage(store["longblob"], false);
                default:
                    return TypeUsage.CreateDefaultTypeUsage(store[kind == PrimitiveTypeKind.Boolean ? "bool" : kind == PrimitiveTypeKind.Int32 ? "int" : kind.ToString().ToLowerInvariant()]);
            }
        }

        static object Facet(TypeUsage type, string name)
            => type.Facets.TryGetValue(name, false, out var facet) && !facet.IsUnbounded ? facet.Value : null;

        public override bool SupportsEscapingLikeArgument(out char escapeCharacter)
        {
            escapeCharacter = '~';
            return true;
        }

        public override string EscapeLikeArgument(string argument) => Regex.Replace(argument, "[~%_]", "~$0");
    }
}
