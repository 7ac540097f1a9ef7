/*
 * Calls the data-access classes directly against the company server, without going through pages,
 * inside a Phone that is not signed in. Each test signs in as admin for the claims that every call
 * takes. The tests cover add, get, update and delete of tools, jobs, associates, categories and
 * companies, then batch transactions, the data summary and a forged token. Error waits on a call
 * expected to fail and unwraps the exception it raised.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using ToolManagement.DataAccess;
using ToolManagement.Models;
using Xunit;

namespace ToolManagement.Tests
{
    public class DataAccessTests
    {
        /// <summary>
        /// Result blocks until the login finishes; the returned claims carry the token that later
        /// calls send.
        /// </summary>
        static UserClaims SignIn() => LoginDataAccess.Login(new LoginRequest { Username = "admin", Password = "admin123" }).Result.UserClaims;

        /// <summary>
        /// Wait wraps a faulted task's exception in an AggregateException, so InnerException is the
        /// exception the data-access call raised, with the server's message.
        /// </summary>
        static Exception Error(System.Threading.Tasks.Task call) => Assert.ThrowsAny<Exception>(() => call.Wait()).InnerException;

        [Fact]
        public void ToolsAreAddedFoundNumberedAndDeleted()
        {
            using (new Phone())
            {
                var claims = SignIn();
                // The next ID is one past the highest numeric ID: 100005 before the add and 100006
                // after it.
                Assert.Equal("100005", ToolsDataAccess.GetNextToolId(claims).Result);
                ToolsDataAccess.Add(new Tool { ToolId = "100005", Description = "Torque wrench", Value = 12000 }, claims).Wait();
                Assert.Equal("Torque wrench", ToolsDataAccess.Get("100005", claims).Result.Description);
                Assert.Equal("100006", ToolsDataAccess.GetNextToolId(claims).Result);
                Assert.Equal("Tool 100001 already exists", Error(ToolsDataAccess.Add(new Tool { ToolId = "100001" }, claims)).Message);
                // Checks that an ID containing & and a space is still found and deleted.
                ToolsDataAccess.Add(new Tool { ToolId = "A&B 7", Description = "Pipe bender" }, claims).Wait();
                Assert.Equal("Pipe bender", ToolsDataAccess.Get("A&B 7", claims).Result.Description);
                Assert.True(ToolsDataAccess.Delete("A&B 7", claims).Result.Success);

                Assert.True(ToolsDataAccess.Delete("100005", claims).Result.Success);
                Assert.Null(ToolsDataAccess.Get("100005", claims).Result);
                // Deleting a tool that is already gone reports Success false instead of throwing.
                Assert.False(ToolsDataAccess.Delete("100005", claims).Result.Success);
            }
        }

        [Fact]
        public void JobsAreAddedUpdatedDeletedAndTheirToolsTransferred()
        {
            using (new Phone())
            {
                var claims = SignIn();
                JobsDataAccess.AddList(new List<Job> { new Job { InternalId = 503, JobId = "J-503", JobName = "School" } }, claims).Wait();
                JobsDataAccess.Update(new Job { InternalId = 503, JobId = "J-503", JobName = "High School" }, claims).Wait();
                Assert.Equal("High School", JobsDataAccess.GetList(claims).Result.Single(j => j.InternalId == 503).JobName);

                // Tool 100003 is on job 501, so after the transfer it carries job 503 and that
                // job's updated name.
                JobsDataAccess.TransferTools(501, 503, claims).Wait();
                Assert.Equal((503L, "High School"), (ToolsDataAccess.Get("100003", claims).Result.JobInternalId.Value, ToolsDataAccess.Get("100003", claims).Result.JobName));

                // A missing job makes Update throw with the message, while Delete returns the same
                // kind of message in Error.
                Assert.Equal("Job 999 does not exist", Error(JobsDataAccess.Update(new Job { InternalId = 999 }, claims)).Message);
                Assert.True(JobsDataAccess.Delete(new Job { InternalId = 503 }, claims).Result.Success);
                Assert.Equal("Job 503 does not exist", JobsDataAccess.Delete(new Job { InternalId = 503 }, claims).Result.Error);
            }
        }

        [Fact]
        public void AssociatesCategoriesAndCompaniesAreAddedUpdatedAndDeleted()
        {
            using (new Phone())
            {
                var claims = SignIn();
                AssociateDataAccess.AddList(new List<Associate> { new Associate { InternalId = 303, Name = "Lee" } }, claims).Wait();
                AssociateDataAccess.Update(new Associate { InternalId = 303, Name = "Lee Plumber" }, claims).Wait();
                Assert.Equal("Lee Plumber", AssociateDataAccess.Get(303, claims).Result.Name);
                Assert.True(AssociateDataAccess.Delete(new Associate { InternalId = 303 }, claims).Result.Success);
                Assert.Null(AssociateDataAccess.Get(303, claims).Result);

                CategoryDataAccess.Add(new Category { CategoryID = 6, Name = "Ladders" }, claims).Wait();
                // Category Update takes the ID as a separate argument; the object passed carries
                // no CategoryID.
                CategoryDataAccess.Update(new Category { Name = "Step Ladders", ParentID = 4 }, 6, claims).Wait();
                var category = CategoryDataAccess.GetList(claims).Result.Single(c => c.CategoryID == 6);
                Assert.Equal(("Step Ladders", 4), (category.Name, category.ParentID));
                Assert.True(CategoryDataAccess.Delete(6, claims).Result.Success);

                CompanyDataAccess.AddList(new List<Company> { new Company { InternalId = 3, Name = "Tool Depot" } }, claims).Wait();
                CompanyDataAccess.Update(new Company { InternalId = 3, Name = "Tool Depot", City = "Ogdenville" }, claims).Wait();
                Assert.Equal("Ogdenville", CompanyDataAccess.GetList(claims).Result.Single(c => c.InternalId == 3).City);
                Assert.True(CompanyDataAccess.Delete(new Company { InternalId = 3 }, claims).Result.Success);
                // Only the two seeded companies remain once company 3 is deleted.
                Assert.Equal(2, CompanyDataAccess.GetList(claims).Result.Count);
            }
        }

        [Fact]
        public void ABatchIsAppliedAndItsErrorsNameTheToolAndTime()
        {
            using (new Phone())
            {
                var claims = SignIn();
                var checkOut = new ToolTransaction { ToolId = "100001", Action = ToolAction.CheckOut, Status = "CheckedOutToAssociate", OutTo = "Lee", PerformedOn = DateTime.Now };
                var unknown = new ToolTransaction { ToolId = "999999", Action = ToolAction.CheckIn, PerformedOn = DateTime.Now.AddSeconds(1) };
                // The batch holds one valid check-out and one check-in for an unknown tool.
                var batch = ToolsDataAccess.BatchTransactions(new List<ToolTransaction> { checkOut, unknown }, claims).Result;

                var error = batch.Errors.Single();
                // The error names the failing tool and the Milliseconds of its PerformedOn, so it
                // can be matched back to its transaction.
                Assert.Equal(("999999", unknown.Milliseconds), (error.ToolId, error.Millisecconds));
                Assert.Equal(TransactionStatus.CompletedWithErrors, MellavioDataAccess.GetTransactionState(batch.ID1, batch.ID2, claims).Result.Status);
                // The valid transaction is still applied even though the batch ended with errors.
                Assert.Equal("Lee", ToolsDataAccess.Get("100001", claims).Result.OutTo);

                var delete = new ToolTransaction { ToolId = "100001", Action = ToolAction.Delete, PerformedOn = DateTime.Now };
                // A Delete action in a batch removes the tool on the server.
                batch = ToolsDataAccess.BatchTransactions(new List<ToolTransaction> { delete }, claims).Result;
                Assert.Equal(TransactionStatus.Completed, MellavioDataAccess.GetTransactionState(batch.ID1, batch.ID2, claims).Result.Status);
                Assert.Null(ToolsDataAccess.Get("100001", claims).Result);
            }
        }

        [Fact]
        public void TheDataSummaryStampsTheLastChange()
        {
            using (new Phone())
            {
                var claims = SignIn();
                var summary = MellavioDataAccess.GetDataSummary(claims).Result;
                // Both last-change dates come back as today's Julian number.
                Assert.Equal(DateTime.Today.ToJulian(), summary.ToolLastDate);
                Assert.Equal(DateTime.Today.ToJulian(), summary.CompanyLastDate);
            }
        }

        [Fact]
        public void ACallWithoutAValidTokenIsRefused()
        {
            using (new Phone())
            {
                var claims = SignIn();
                claims.MellavioToken = "forged";
                // The server answers 401, which reaches the caller as an HttpRequestException
                // carrying that StatusCode.
                Assert.Equal(System.Net.HttpStatusCode.Unauthorized, Assert.IsType<HttpRequestException>(Error(ToolsDataAccess.GetList(claims))).StatusCode);
            }
        }
    }
}
