// Part of the stand-in for Connector/NET's EF6 provider: writes MariaDB SQL from EF's command trees.
// Each relational node becomes a SELECT over a derived table named by its binding variable; the columns
// of a join's row are named by their path ("Extent1.IdUser").
using System;
using System.Collections.Generic;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Core.Metadata.Edm;
using System.Globalization;
using System.Linq;

namespace MySql.Data.Entity
{
    class SqlGenerator
    {
        static readonly Dictionary<DbExpressionKind, string> Operators = new Dictionary<DbExpressionKind, string>
        {
            { DbExpressionKind.Equals, "=" }, { DbExpressionKind.NotEquals, "<>" },
            { DbExpressionKind.LessThan, "<" }, { DbExpressionKind.LessThanOrEquals, "<=" },
            { DbExpressionKind.GreaterThan, ">" }, { DbExpressionKind.GreaterThanOrEquals, ">=" },
            { DbExpressionKind.And, "AND" }, { DbExpressionKind.Or, "OR" },
        };

        // What a variable is written as, where that is not its own quoted name.
        readonly Dictionary<string, string> aliases = new Dictionary<string, string>();

        public static string Quote(string name) => "`" + name.Replace("`", "``") + "`";

        static string Table(EntitySetBase set) => Quote(set.Table ?? set.Name);

        public string Generate(DbCommandTree tree)
        {
            if (tree is DbQueryCommandTree query)
                return Select(query.Query);

            var modification = (DbModificationCommandTree)tree;
            var target = ((DbScanExpression)modification.Target.Expression).Target;
            var table = Table(target);
            aliases[modification.Target.VariableName] = table;
            if (tree is DbDeleteCommandTree delete)
                return "DELETE FROM " + table + " WHERE " + Scalar(delete.Predicate);

            if (tree is DbUpdateCommandTree update)
                return "UPDATE " + table + " SET " + string.Join(", ", update.SetClauses.Cast<DbSetClause>().Select(s => Scalar(s.Property) + " = " + Scalar(s.Value)))
                    + " WHERE " + Scalar(update.Predicate);

            // An insert reads back what the store generates (the AUTO_INCREMENT key) from the row it made.
            var insert = (DbInsertCommandTree)tree;
            var sets = insert.SetClauses.Cast<DbSetClause>().ToDictionary(s => ((DbPropertyExpression)s.Property).Property.Name, s => s.Value);
            var sql = "INSERT INTO " + table + " (" + string.Join(", ", sets.Keys.Select(Quote)) + ") VALUES (" + string.Join(", ", sets.Values.Select(Scalar)) + ")";
            return insert.Returning == null ? sql : sql + ";\nSELECT " + Columns(insert.Returning) + " FROM " + table + " WHERE "
                + string.Join(" AND ", target.ElementType.KeyMembers.Select(key => table + "." + Quote(key.Name) + " = " + (sets.TryGetValue(key.Name, out var value) ? Scalar(value) : "LAST_INSERT_ID()")));
        }

        string Select(DbExpression e)
        {
            switch (e)
            {
                case DbScanExpression scan:
                    return "SELECT * FROM " + Table(scan.Target);
                case DbFilterExpression filter:
                    return "SELECT * FROM " + From(filter.Input) + " WHERE " + Scalar(filter.Predicate);
                case DbProjectExpression project when project.Input.Expression is DbSortExpression sort:
                    // MariaDB ignores an ORDER BY inside a derived table: the sort stands on this SELECT.
                    aliases[sort.Input.VariableName] = Quote(project.Input.VariableName);
                    return "SELECT " + Columns(project.Projection) + " FROM " + From(sort.Input.Expression, project.Input.VariableName) + OrderBy(sort.SortOrder);
                case DbProjectExpression project:
                    return "SELECT " + Columns(project.Projection) + " FROM " + From(project.Input);
                case DbLimitExpression limit:
                    return (limit.Argument is DbSortExpression sorted
                        ? "SELECT * FROM " + From(sorted.Input) + OrderBy(sorted.SortOrder)
                        : "SELECT * FROM " + From(limit.Argument, "Limit")) + " LIMIT " + Scalar(limit.Limit);
                case DbJoinExpression join:
                    return "SELECT " + JoinColumns(e) + " FROM " + From(join.Left)
                        + (e.ExpressionKind == DbExpressionKind.InnerJoin ? " INNER JOIN " : " LEFT OUTER JOIN ")
                        + From(join.Right) + " ON " + Scalar(join.JoinCondition);
                case DbGroupByExpression group:
                    aliases[group.Input.GroupVariableName] = Quote(group.Input.VariableName);
                    var names = ((RowType)((CollectionType)e.ResultType.EdmType).TypeUsage.EdmType).Properties;
                    var keys = group.Keys.Select(Scalar).ToList();
                    var columns = keys.Select((key, i) => key + " AS " + Quote(names[i].Name)).Concat(group.Aggregates.Cast<DbFunctionAggregate>().Select((a, i) =>
                        a.Function.Name.ToUpperInvariant() + "(" + (a.Distinct ? "DISTINCT " : "")
                        + Scalar(a.Arguments[0]) + ") AS " + Quote(names[keys.Count + i].Name)));
                    return "SELECT " + string.Join(", ", columns) + " FROM " + From(group.Input.Expression, group.Input.VariableName)
                        + (keys.Count > 0 ? " GROUP BY " + string.Join(", ", keys) : "");
                case DbNewInstanceExpression rows:
                    return string.Join(" UNION ALL ", rows.Arguments.Select(row => "SELECT " + Columns(row)));
                // Other relational nodes, such as DISTINCT, SKIP, APPLY, element and set
                // operations, throw here; the real generator writes SQL for them.
                default:
                    throw new NotSupportedException("MySql stand-in: " + e.ExpressionKind);
            }
        }

        string From(DbExpressionBinding input) => From(input.Expression, input.VariableName);

        string From(DbExpression e, string name)
            => (e is DbScanExpression scan ? Table(scan.Target) : "(" + Select(e) + ")") + " AS " + Quote(name);

        string OrderBy(IList<DbSortClause> keys)
            => " ORDER BY " + string.Join(", ", keys.Select(k => Scalar(k.Expression) + (k.Ascending ? " ASC" : " DESC")));

        // The select list of a row: every scalar leaf under its path.
        string Columns(DbExpression row)
        {
            var list = new List<string>();
            Flatten(row, null, list);
            return string.Join(", ", list);
        }

        void Flatten(DbExpression e, string name, List<string> list)
        {
            if (e is DbNewInstanceExpression row && e.ResultType.EdmType is RowType type)
                for (var i = 0; i < row.Arguments.Count; i++)
                    Flatten(row.Arguments[i], name == null ? type.Properties[i].Name : name + "." + type.Properties[i].Name, list);
            else
                list.Add(Scalar(e) + " AS " + Quote(name ?? "X"));
        }

        string JoinColumns(DbExpression join)
            => string.Join(", ", Paths(((CollectionType)join.ResultType.EdmType).TypeUsage, null).Select(path =>
                Alias(path.Substring(0, path.IndexOf('.'))) + "." + Quote(path.Substring(path.IndexOf('.') + 1)) + " AS " + Quote(path)));

        static IEnumerable<string> Paths(TypeUsage type, string prefix)
            => type.EdmType is StructuralType structure
                ? structure.Members.OfType<EdmProperty>().SelectMany(m => Paths(m.TypeUsage, prefix == null ? m.Name : prefix + "." + m.Name))
                : new[] { prefix };

        string Alias(string variable) => aliases.TryGetValue(variable, out var alias) ? alias : Quote(variable);

        string Scalar(DbExpression e)
        {
            if (Operators.TryGetValue(e.ExpressionKind, out var op))
            {
                var binary = (DbBinaryExpression)e;
                return "(" + Scalar(binary.Left) + " " + op + " " + Scalar(binary.Right) + ")";
            }
            switch (e)
            {
                case DbConstantExpression constant:
                    return Literal(constant.Value);
                case DbNullExpression _:
                    return "NULL";
                case DbParameterReferenceExpression parameter:
                    return "@" + parameter.ParameterName;
                case DbPropertyExpression _:
                case DbVariableReferenceExpression _:
                    var path = new List<string>();
                    for (; e is DbPropertyExpression property; e = property.Instance)
                        path.Insert(0, property.Property.Name);
                    return Alias(((DbVariableReferenceExpression)e).VariableName) + "." + Quote(path.Count == 0 ? "X" : string.Join(".", path));
                case DbNotExpression not:
                    return "(NOT " + Scalar(not.Argument) + ")";
                case DbIsNullExpression isNull:
                    return "(" + Scalar(isNull.Argument) + " IS NULL)";
                case DbLikeExpression like:
                    return "(" + Scalar(like.Argument) + " LIKE " + Scalar(like.Pattern)
                        + (like.Escape is DbNullExpression ? "" : " ESCAPE " + Scalar(like.Escape)) + ")";
                case DbCaseExpression @case:
                    return "CASE" + string.Concat(@case.When.Select((when, i) => " WHEN " + Scalar(when) + " THEN " + Scalar(@case.Then[i])))
                        + " ELSE " + Scalar(@case.Else) + " END";
                case DbIsEmptyExpression empty:
                    return "(NOT EXISTS (" + Select(empty.Argument) + "))";
                // Any other scalar node throws, including function calls, casts, arithmetic and
                // IN, all of which the real generator translates.
                default:
                    throw new NotSupportedException("MySql stand-in: " + e.ExpressionKind);
            }
        }

        static string Literal(object value)
        {
            switch (value)
            {
                case string s: return "'" + s.Replace("\\", "\\\\").Replace("'", "''") + "'";
                case bool b: return b ? "1" : "0";
                case DateTime d: return d.ToString("\\'yyyy-MM-dd HH:mm:ss.ffffff\\'", CultureInfo.InvariantCulture);
                case Guid g: return "'" + g + "'";
                case byte[] bytes: return "X'" + BitConverter.ToString(bytes).Replace("-", "") + "'";
                default: return Convert.ToString(value, CultureInfo.InvariantCulture);
            }
        }
    }
}
