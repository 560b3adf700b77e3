// Part of the stand-in for Connector/NET's EF6 provider: turns EF's migration operations into MariaDB DDL.
// It covers what an automatic migration of a fresh database asks for: tables, foreign keys, indexes
// and the rows of the migration history.
using System;
using System.Collections.Generic;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Entity.Migrations.Model;
using System.Data.Entity.Migrations.Sql;
using System.Linq;

namespace MySql.Data.Entity
{
    public class MySqlMigrationSqlGenerator : MigrationSqlGenerator
    {
        public override IEnumerable<MigrationStatement> Generate(IEnumerable<MigrationOperation> migrationOperations, string providerManifestToken)
            => migrationOperations.SelectMany(Statements).Select(sql => new MigrationStatement { Sql = sql }).ToList();

        static IEnumerable<string> Statements(MigrationOperation operation)
        {
            switch (operation)
            {
                case CreateTableOperation table:
                    return new[] { "CREATE TABLE " + Table(table.Name) + " (" + string.Join(", ", table.Columns.Select(Column))
                        + ", PRIMARY KEY (" + Columns(table.PrimaryKey.Columns) + ")) ENGINE=InnoDB" };
                case AddForeignKeyOperation key:
                    return new[] { "ALTER TABLE " + Table(key.DependentTable) + " ADD CONSTRAINT " + SqlGenerator.Quote(key.Name)
                        + " FOREIGN KEY (" + Columns(key.DependentColumns) + ") REFERENCES " + Table(key.PrincipalTable)
                        + " (" + Columns(key.PrincipalColumns) + ")" + (key.CascadeDelete ? " ON DELETE CASCADE" : "") };
                case CreateIndexOperation index:
                    return new[] { "CREATE " + (index.IsUnique ? "UNIQUE " : "") + "INDEX " + SqlGenerator.Quote(index.Name)
                        + " ON " + Table(index.Table) + " (" + Columns(index.Columns) + ")" };
                case HistoryOperation history:
                    return history.CommandTrees.Select(tree => new SqlGenerator().Generate(tree));
                case SqlOperation sql:
                    return new[] { sql.Sql };
                // Any other operation, such as dropping a table or adding or renaming a column,
                // throws here, while the real generator writes DDL for those.
                default:
                    throw new NotSupportedException("MySql stand-in: " + operation.GetType().Name);
            }
        }

        // MariaDB has no schemas inside a database: "dbo.USER" is the table USER.
        static string Table(string name) => SqlGenerator.Quote(name.Substring(name.IndexOf('.') + 1));

        static string Columns(IEnumerable<string> names) => string.Join(", ", names.Select(SqlGenerator.Quote));

        static string Column(ColumnModel column)
            => SqlGenerator.Quote(column.Name) + " " + ColumnType(column) + (column.IsNullable == false ? " NOT NULL" : " NULL")
                + (column.IsIdentity ? " AUTO_INCREMENT" : "");

        static string ColumnType(ColumnModel column)
        {
            switch (column.Type)
            {
                case PrimitiveTypeKind.Int32: return "int";
                case PrimitiveTypeKind.Boolean: return "tinyint(1)";
                case PrimitiveTypeKind.Decimal: return "decimal(" + (column.Precision ?? 18) + "," + (column.Scale ?? 2) + ")";
                case PrimitiveTypeKind.DateTime: return "datetime";
                case PrimitiveTypeKind.Guid: return "char(36)";
                case PrimitiveTypeKind.String:
                    // EF hands an unbounded string the manifest's maximum, more than a varchar holds in utf8mb4.
                    return column.MaxLength == null || column.MaxLength > 16383 ? "longtext" : (column.IsFixedLength == true ? "char(" : "varchar(") + column.MaxLength + ")";
                case PrimitiveTypeKind.Binary: return "longblob";
                // Other column types, such as Int64, Double or Time, throw here; the real
                // generator maps them to MySQL types.
                default: throw new NotSupportedException("MySql stand-in: " + column.Type);
            }
        }
    }
}
