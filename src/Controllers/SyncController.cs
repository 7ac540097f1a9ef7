using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ToolManagement.DataAccess;
using ToolManagement.Models;

namespace ToolManagement.Controllers
{
    /// <summary>
    /// Moves data between the phone and the company server: the first download, and sending the
    /// transactions made on the phone.
    /// </summary>
    public class SyncController
    {
        public static SyncController Instance { get; } = new SyncController();

        /// <summary>
        /// True when any local table the app works from is empty.
        /// </summary>
        public async Task<bool> ShouldInit()
        {
            var database = DatabaseController.Instance;
            return await database.GetToolCount() == 0
                || await database.GetJobCount() == 0
                || await database.GetAssociateCount() == 0
                || await database.GetCategoryCount() == 0
                || await database.GetCompanyCount() == 0;
        }

        /// <summary>
        /// Replaces every local table with the server's records.
        /// </summary>
        public async Task Init()
        {
            var claims = MellavioContext.Instance.UserClaims;
            var database = DatabaseController.Instance;
            await database.ReplaceTools(await ToolsDataAccess.GetList(claims));
            await database.ReplaceJobs(await JobsDataAccess.GetList(claims));
            await database.ReplaceAssociates(await AssociateDataAccess.GetList(claims));
            await database.ReplaceCategories(await CategoryDataAccess.GetList(claims));
            await database.ReplaceCompanies(await CompanyDataAccess.GetList(claims));
        }

        /// <summary>
        /// Sends the waiting transactions in one batch, waits for the server to finish it, keeps
        /// on the phone those it rejected, then downloads as Init does.
        /// </summary>
        public async Task<SyncSummary> Sync()
        {
            var claims = MellavioContext.Instance.UserClaims;
            var database = DatabaseController.Instance;
            var summary = new SyncSummary();

            var transactions = await database.GetToolTransactions();
            if (transactions.Count > 0)
            {
                var response = await ToolsDataAccess.BatchTransactions(transactions, claims);
                if (!response.Success)
                    throw new Exception(response.Error);

                var state = await MellavioDataAccess.GetTransactionState(response.ID1, response.ID2, claims);
                while (state.Status == TransactionStatus.Processing)
                {
                    await Task.Delay(500);
                    state = await MellavioDataAccess.GetTransactionState(response.ID1, response.ID2, claims);
                }

                summary.TransactionsSent = transactions.Count;
                summary.Errors = response.Errors ?? new List<BatchTransactionError>();
                foreach (var transaction in transactions)
                {
                    if (!summary.Errors.Any(e => e.ToolId == transaction.ToolId && e.Millisecconds == transaction.Milliseconds))
                        await database.DeleteToolTransaction(transaction);
                }
            }

            await Init();
            summary.Tools = await database.GetToolCount();
            summary.Jobs = await database.GetJobCount();
            summary.Associates = await database.GetAssociateCount();
            summary.Categories = await database.GetCategoryCount();
            summary.Companies = await database.GetCompanyCount();
            return summary;
        }
    }
}
