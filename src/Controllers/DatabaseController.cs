/*
 * Keeps one local SQLite store for tools, tool transactions, jobs, associates, categories and
 * companies, reached through the lazily built Instance. Building it opens the file and creates
 * each table before any query can run. Most entity types follow one pattern: a count, a full list,
 * a lookup by id, and a Replace that clears the table and bulk-inserts a new list. Transactions
 * are instead added and deleted row by row, and the newest one for a tool can stand in for the
 * tool itself. Categories can also come back as a parent-child tree built in memory.
 */
using SQLite;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

using ToolManagement.Models;

namespace ToolManagement.Controllers
{
    public class DatabaseController
    {
        private static DatabaseController _instance;
        /// <summary>
        /// The first access builds the controller, and later accesses return the same object with
        /// its one connection.
        /// </summary>
        public static DatabaseController Instance
        {
            get
            {
                if (_instance == null)
                {
                    string documentFolder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                    string dbFilePath = Path.Combine(documentFolder, "MellavioSQLite.db3");
                    _instance = new DatabaseController(dbFilePath);
                }
                return _instance;
            }
        }

        private SQLiteAsyncConnection database;
        /// <summary>
        /// Each CreateTableAsync is blocked on with Wait, so the getter returns only after all six
        /// tables exist. sqlite-net creates a missing table from the model class and does not drop
        /// a table that already exists.
        /// </summary>
        private DatabaseController(string dbPath)
        {
            database = new SQLiteAsyncConnection(dbPath);
            database.CreateTableAsync<Tool>().Wait();
            database.CreateTableAsync<Job>().Wait();
            database.CreateTableAsync<Associate>().Wait();
            database.CreateTableAsync<ToolTransaction>().Wait();
            database.CreateTableAsync<Category>().Wait();
            database.CreateTableAsync<Company>().Wait();
        }

        /// <summary>
        /// Removes every row but keeps the schema. Each DELETE runs on its own, so a failure
        /// partway through leaves the earlier tables already emptied.
        /// </summary>
        public async Task ClearDatabase()
        {
            await database.ExecuteAsync("DELETE FROM Tool");
            await database.ExecuteAsync("DELETE FROM Job");
            await database.ExecuteAsync("DELETE FROM Associate");
            await database.ExecuteAsync("DELETE FROM ToolTransaction");
            await database.ExecuteAsync("DELETE FROM Category");
            await database.ExecuteAsync("DELETE FROM Company");
        }

        /*
         * Database logic for Tools
         */
        public async Task<Tool> GetNewestTransactionOrTool(string toolId)
        {
            var transaction = await GetNewestTransaction(toolId);
            if (transaction != null)
            {
                return transaction;
            }

            var tool = await GetTool(toolId);
            return tool;
        }
        public async Task<int> GetToolCount()
        {
            // ExecuteScalarAsync reads the single COUNT value, which is 0 for an empty table.
            var count = await database.ExecuteScalarAsync<int>("SELECT COUNT (*) FROM Tool");
            return count;
        }
        public async Task<List<Tool>> GetTools()
        {
            var result = await database.Table<Tool>().ToListAsync();
            return result;
        }
        /// <summary>
        /// FirstOrDefaultAsync gives null when no row has this ToolId.
        /// </summary>
        private async Task<Tool> GetTool(string toolID)
        {
            var query = await database.Table<Tool>().Where(x => x.ToolId == toolID).FirstOrDefaultAsync();
            return query;
        }
        /// <summary>
        /// The DELETE runs outside the insert's transaction. If InsertAllAsync throws, its inserts
        /// roll back, but the old rows are already gone and the table stays empty.
        /// </summary>
        public async Task ReplaceTools(List<Tool> tools)
        {
            await database.ExecuteAsync("DELETE FROM Tool");
            await database.InsertAllAsync(tools, true);
        }

        /*
         * Database logic for ToolTransactions
         */
        public async Task<int> GetToolTransactionCount()
        {
            var count = await database.ExecuteScalarAsync<int>("SELECT COUNT (*) FROM ToolTransaction");
            return count;
        }
        public async Task<List<ToolTransaction>> GetToolTransactions()
        {
            var result = await database.Table<ToolTransaction>().ToListAsync();
            return result;
        }
        public async Task<ToolTransaction> GetNewestTransaction(string toolId)
        {
            // Only toolId is bound as a parameter. With DESC and LIMIT 1 this keeps the row with the
            // largest PerformedOn. When times tie, which row comes back is not defined.
            string query = $"SELECT * FROM {nameof(ToolTransaction)} WHERE {nameof(ToolTransaction.ToolId)} = ? ORDER BY {nameof(ToolTransaction.PerformedOn)} DESC LIMIT 1";
            // QueryAsync returns an empty list when nothing matches, and that case is mapped to
            // null below.
            var result = await database.QueryAsync<ToolTransaction>(query, toolId);
            if (result.Count > 0)
            {
                return result[0];
            }

            return null;
        }
        /// <summary>
        /// Selects every transaction whose Action equals ToolAction.Add, which is passed as a bound
        /// parameter.
        /// </summary>
        public async Task<List<ToolTransaction>> GetNewlyCreatedTransactions()
        {
            string query = $"SELECT * FROM {nameof(ToolTransaction)} WHERE {nameof(ToolTransaction.Action)} = ?";
            var result = await database.QueryAsync<ToolTransaction>(query, ToolAction.Add);
            return result;
        }
        /// <summary>
        /// Matches on LocalId rather than ToolId, and gives null when no row matches.
        /// </summary>
        public async Task<ToolTransaction> GetToolTransaction(long databaseId)
        {
            var query = await database.Table<ToolTransaction>().Where(x => x.LocalId == databaseId).FirstOrDefaultAsync();
            return query;
        }
        public async Task DeleteToolTransactions()
        {
            await database.ExecuteAsync("DELETE FROM ToolTransaction");
        }
        /// <summary>
        /// DeleteAsync removes the row whose primary key matches the passed object.
        /// </summary>
        public async Task DeleteToolTransaction(ToolTransaction transaction)
        {
            await database.DeleteAsync(transaction);
        }
        public async Task AddToolTransaction(ToolTransaction tool)
        {
            await database.InsertAsync(tool);
        }


        /*
         * Database logic for Jobs
         */
        public async Task<int> GetJobCount()
        {
            var count = await database.ExecuteScalarAsync<int>("SELECT COUNT (*) FROM Job");
            return count;
        }
        public async Task<List<Job>> GetJobs()
        {
            var result = await database.Table<Job>().ToListAsync();
            return result;
        }
        public async Task<Job> GetJob(long internalId)
        {
            var query = await database.Table<Job>().Where(x => x.InternalId == internalId).FirstOrDefaultAsync();
            return query;
        }
        public async Task ReplaceJobs(List<Job> jobs)
        {
            await database.ExecuteAsync("DELETE FROM Job");
            await database.InsertAllAsync(jobs, true);
        }

        /*
         * Database logic for Assoicates
         */
        public async Task<int> GetAssociateCount()
        {
            var count = await database.ExecuteScalarAsync<int>("SELECT COUNT (*) FROM Associate");
            return count;
        }
        public async Task<List<Associate>> GetAssociates()
        {
            var result = await database.Table<Associate>().ToListAsync();
            return result;
        }
        public async Task<Associate> GetAssociate(long internalId)
        {
            var query = await database.Table<Associate>().Where(x => x.InternalId == internalId).FirstOrDefaultAsync();
            return query;
        }
        public async Task ReplaceAssociates(List<Associate> associates)
        {
            await database.ExecuteAsync("DELETE FROM Associate");
            await database.InsertAllAsync(associates, true);
        }

        /*
         * Database logic for Categories
         */
        public async Task<int> GetCategoryCount()
        {
            var count = await database.ExecuteScalarAsync<int>("SELECT COUNT (*) FROM Category");
            return count;
        }
        public async Task<List<Category>> GetRawCategories()
        {
            var result = await database.Table<Category>().ToListAsync();
            return result;
        }
        /// <summary>
        /// Reads every category and returns only the roots, with Children and Parent links filled
        /// in by FilterCategories.
        /// </summary>
        public async Task<List<Category>> GetGroupedCategories()
        {
            var all_categories = await GetRawCategories();
            return FilterCategories(all_categories);
        }
        public async Task<Category> GetCategory(long categoryId)
        {
            var query = await database.Table<Category>().Where(x => x.CategoryID == categoryId).FirstOrDefaultAsync();
            return query;
        }
        public async Task ReplaceCategories(List<Category> categories)
        {
            await database.ExecuteAsync("DELETE FROM Category");
            await database.InsertAllAsync(categories, true);
        }
        /// <summary>
        /// Links each category to the rows whose ParentID equals its CategoryID, then keeps only
        /// the rows with ParentID 0 as roots. Example: A(id 1, parent 0), B(id 2, parent 1) and
        /// C(id 3, parent 2) give A.Children = [B], B.Parent = A, B.Children = [C], C.Parent = B,
        /// and the result [A]. A row whose ParentID is neither 0 nor present in the list is left
        /// out of the result. Each category scans the whole list, so the work grows with the square
        /// of the count.
        /// </summary>
        private List<Category> FilterCategories(List<Category> categories)
        {
            foreach (var category in categories)
            {
                var children = categories.FindAll(c => c.ParentID == category.CategoryID);
                if (children?.Count > 0)
                {
                    // Children is set only when at least one child exists, so leaf categories keep
                    // whatever value the model gives them.
                    category.Children = children;

                    foreach (var child in children)
                    {
                        child.Parent = category;
                    }
                }
            }

            var result = categories.FindAll(c => c.ParentID == 0);
            return result;
        }

        /*
         * Database logic for Companies
         */
        public async Task<int> GetCompanyCount()
        {
            var count = await database.ExecuteScalarAsync<int>("SELECT COUNT (*) FROM Company");
            return count;
        }
        public async Task<List<Company>> GetCompanies()
        {
            var result = await database.Table<Company>().ToListAsync();
            return result;
        }
        public async Task<Company> GetCompany(long internalId)
        {
            var query = await database.Table<Company>().Where(x => x.InternalId == internalId).FirstOrDefaultAsync();
            return query;
        }
        /// <summary>
        /// This uses the same clear-then-insert pattern as ReplaceTools. The table ends up holding
        /// exactly the passed list, or it is left empty if the insert fails.
        /// </summary>
        public async Task ReplaceCompanies(List<Company> companies)
        {
            await database.ExecuteAsync("DELETE FROM Company");
            await database.InsertAllAsync(companies, true);
        }
    }
}
