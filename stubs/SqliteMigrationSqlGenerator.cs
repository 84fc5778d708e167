// Stand-in for SQL Server, which can't be had here: turns the migrations' operations and EF's
// history rows into SQLite statements.
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Entity.Infrastructure.DependencyResolution;
using System.Data.Entity.Migrations.Model;
using System.Data.Entity.Migrations.Sql;
using System.Globalization;
using System.Linq;

namespace Sellerix.UserFeedbacks.DAL
{
    /// <summary>
    /// Unlike SQL Server's generator, operations not matched in Generate, such as column
    /// alterations, renames or raw SQL, throw NotSupportedException here. Column types missing from
    /// StoreType throw as well.
    /// </summary>
    public class SqliteMigrationSqlGenerator : MigrationSqlGenerator
    {
        public override IEnumerable<MigrationStatement> Generate(IEnumerable<MigrationOperation> migrationOperations,
            string providerManifestToken)
        {
            var operations = migrationOperations.ToList();
            var services = DbConfiguration.DependencyResolver.GetService<DbProviderServices>(SqliteConfiguration.ProviderName);
            var manifest = services.GetProviderManifest(providerManifestToken);
            var foreignKeys = operations.OfType<AddForeignKeyOperation>().ToList();
            var statements = new List<string>();
            foreach (var operation in operations)
            {
                if (operation is CreateTableOperation createTable)
                    statements.Add(CreateTable(createTable, foreignKeys.Where(k => k.DependentTable == createTable.Name)));
                else if (operation is AddColumnOperation addColumn)
                    statements.Add("ALTER TABLE " + Table(addColumn.Table) + " ADD COLUMN " + Column(addColumn.Column));
                else if (operation is DropColumnOperation dropColumn)
                    statements.Add("ALTER TABLE " + Table(dropColumn.Table) + " DROP COLUMN " + Quote(dropColumn.Name));
                else if (operation is CreateIndexOperation createIndex)
                    statements.Add("CREATE " + (createIndex.IsUnique ? "UNIQUE " : "") + "INDEX " + Quote(createIndex.Name) +
                                   " ON " + Table(createIndex.Table) + " (" + Columns(createIndex.Columns) + ")");
                else if (operation is DropIndexOperation dropIndex)
                    statements.Add("DROP INDEX " + Quote(dropIndex.Name));
                else if (operation is DropTableOperation dropTable)
                    statements.Add("DROP TABLE " + Table(dropTable.Name));
                else if (operation is HistoryOperation history)
                    statements.AddRange(history.CommandTrees.Select(tree => HistorySql(services, manifest, tree)));
                // Foreign keys are written by the CREATE TABLE they belong to (SQLite can't add one later),
                // and dropping one leaves nothing to do.
                else if (!(operation is AddForeignKeyOperation) && !(operation is DropForeignKeyOperation))
                    throw new NotSupportedException(operation.GetType().Name);
            }
            return statements.Select(sql => new MigrationStatement { Sql = sql });
        }

        private static string CreateTable(CreateTableOperation operation, IEnumerable<AddForeignKeyOperation> foreignKeys)
        {
            var parts = operation.Columns.Select(Column).ToList();
            if (!operation.Columns.Any(c => c.IsIdentity))
                parts.Add("PRIMARY KEY (" + Columns(operation.PrimaryKey.Columns) + ")");
            parts.AddRange(foreignKeys.Select(k =>
                "FOREIGN KEY (" + Columns(k.DependentColumns) + ") REFERENCES " + Table(k.PrincipalTable) +
                " (" + Columns(k.PrincipalColumns) + ")" + (k.CascadeDelete ? " ON DELETE CASCADE" : "")));
            return "CREATE TABLE " + Table(operation.Name) + " (" + string.Join(", ", parts) + ")";
        }

        private static string Column(ColumnModel column)
        {
            // An identity column becomes SQLite's inline INTEGER PRIMARY KEY AUTOINCREMENT, so
            // CreateTable adds no separate key. SQL Server's generator writes IDENTITY plus a
            // named primary-key constraint instead.
            if (column.IsIdentity)
                return Quote(column.Name) + " INTEGER PRIMARY KEY AUTOINCREMENT";
            return Quote(column.Name) + " " + StoreType(column) + (column.IsNullable == false ? " NOT NULL" : "");
        }

        private static string StoreType(ColumnModel column)
        {
            switch (column.Type)
            {
                case PrimitiveTypeKind.Byte: return "tinyint";
                case PrimitiveTypeKind.Int16: return "smallint";
                case PrimitiveTypeKind.Int32: return "int";
                case PrimitiveTypeKind.Int64: return "bigint";
                case PrimitiveTypeKind.Boolean: return "bit";
                case PrimitiveTypeKind.String: return column.MaxLength != null ? "nvarchar(" + column.MaxLength + ")" : "nvarchar";
                case PrimitiveTypeKind.Binary: return "blob";
                default: throw new NotSupportedException(column.Type.ToString());
            }
        }

        /// <summary>
        /// MigrationStatement carries no parameters, so the provider's parameters are written as literals.
        /// </summary>
        private static string HistorySql(DbProviderServices services, DbProviderManifest manifest,
            System.Data.Entity.Core.Common.CommandTrees.DbCommandTree tree)
        {
            var command = services.CreateCommandDefinition(manifest, tree).CreateCommand();
            var sql = command.CommandText;
            foreach (var parameter in command.Parameters.Cast<DbParameter>().OrderByDescending(p => p.ParameterName.Length))
                sql = sql.Replace(parameter.ParameterName, Literal(parameter.Value));
            return sql;
        }

        private static string Literal(object value)
        {
            if (value == null || value is DBNull)
                return "NULL";
            if (value is string text)
                return "'" + text.Replace("'", "''") + "'";
            if (value is byte[] bytes)
                return "X'" + Convert.ToHexString(bytes) + "'";
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        private static string Table(string name)
        {
            // This drops the schema, so "dbo.UserFeedbacks" becomes "UserFeedbacks". SQL Server's
            // generator keeps it as [dbo].[UserFeedbacks].
            return Quote(name.Substring(name.LastIndexOf('.') + 1));
        }

        private static string Columns(IEnumerable<string> names)
        {
            return string.Join(", ", names.Select(Quote));
        }

        private static string Quote(string name)
        {
            return "\"" + name + "\"";
        }
    }
}
