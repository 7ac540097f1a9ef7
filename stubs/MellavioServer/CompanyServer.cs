// Stand-in for the company server that the app's DataAccess classes call: a small ASP.NET Core
// server holding the company's records in memory, seeded from seed.json beside it. It answers the
// sign-in service and the tool management actions on one address, told apart by the query string.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace MellavioServer
{
    public class CompanyServer
    {
        static readonly string[] TransactionFields = { "Action", "PerformedOn", "MILSEC" };

        readonly object sync = new object();
        readonly JsonObject data;
        readonly HashSet<string> tokens = new HashSet<string>();
        readonly Dictionary<string, DateTime> lastUpdated = new Dictionary<string, DateTime>();
        readonly Dictionary<(long, long), bool> batches = new Dictionary<(long, long), bool>();
        long nextBatch = 1;

        /// <summary>
        /// The records as they stand now, by kind: Tools, Jobs, Associates, Categories, Companies.
        /// </summary>
        public JsonArray Records(string kind) => data[kind].AsArray();

        CompanyServer(string seedFile)
        {
            data = JsonNode.Parse(File.ReadAllText(seedFile)).AsObject();
            foreach (var kind in new[] { "Tool", "Job", "Associate", "Category", "Company", "Contractor", "User" })
                lastUpdated[kind] = DateTime.Now;
        }

        /// <summary>
        /// Builds the web server bound to the given address; port 0 takes a free one.
        /// </summary>
        public static WebApplication Create(string url, out CompanyServer server)
        {
            var builder = WebApplication.CreateBuilder();
            builder.Logging.ClearProviders();
            builder.Services.ConfigureHttpJsonOptions(options => options.SerializerOptions.PropertyNamingPolicy = null);
            builder.WebHost.UseUrls(url);
            var app = builder.Build();
            var companyServer = new CompanyServer(Path.Combine(AppContext.BaseDirectory, "seed.json"));
            app.Map("/", (Func<HttpContext, Task<IResult>>)companyServer.Handle);
            server = companyServer;
            return app;
        }

        public static WebApplication Create(string url) => Create(url, out _);

        async Task<IResult> Handle(HttpContext context)
        {
            var query = context.Request.Query;
            var method = context.Request.Method;
            JsonNode body = null;
            var text = await new StreamReader(context.Request.Body).ReadToEndAsync();
            if (!string.IsNullOrWhiteSpace(text))
                body = JsonNode.Parse(text);

            lock (sync)
            {
                if (query["appname"] == "IFSAuth" && query["arguments"] == "-AUAuth#v2" && method == "POST")
                    return Results.Json(Login(body));
                if (query["appname"] != "IFSToolManagement" || !query["arguments"].ToString().StartsWith("-ATMS#"))
                    return Results.NotFound();
                if (!tokens.Contains(context.Request.Headers["Token"].ToString()))
                    return Results.Unauthorized();

                var action = query["arguments"].ToString().Substring("-ATMS#".Length);
                string Param(string name) => query[name].ToString();
                switch (action, method)
                {
                    case ("Tool", "GET"):
                        return Results.Json(string.IsNullOrEmpty(Param("ToolID")) ? Records("Tools").DeepClone() : new JsonArray(Find("Tools", "ToolId", Param("ToolID"))?.DeepClone()).Where(t => t != null));
                    case ("Tool", "POST"):
                        return Results.Json(Add("Tool", "Tools", "ToolId", body.AsArray()));
                    case ("Tool", "DELETE"):
                        return Results.Json(Delete("Tool", "Tools", "ToolId", Param("ToolID")));
                    case ("GetNextToolID", "GET"):
                        var used = Records("Tools").Select(t => long.TryParse((string)t["ToolId"], out var id) ? id : 0);
                        return Results.Json(new { NextID = (used.DefaultIfEmpty(100000).Max() + 1).ToString() });
                    case ("JobToJob", "POST"):
                        return Results.Json(TransferTools((long)body["FromJob"], (long)body["ToJob"]));
                    case ("BatchTransactions", "PUT"):
                        return Results.Json(ApplyBatch(body.AsArray()));
                    case ("CheckBatchStatus", "GET"):
                        if (!batches.TryGetValue((long.Parse(Param("ID1")), long.Parse(Param("ID2"))), out var withErrors))
                            return Results.NotFound();
                        return Results.Json(new { Status = withErrors ? 2 : 1 });
                    case ("LastUpdatedTimestamp", "GET"):
                        var summary = new JsonObject();
                        foreach (var stamp in lastUpdated)
                        {
                            summary[stamp.Key + "LastDate"] = (stamp.Value.Year - 1900) * 1000 + stamp.Value.DayOfYear;
                            summary[stamp.Key + "LastTime"] = stamp.Value.Hour * 10000 + stamp.Value.Minute * 100 + stamp.Value.Second;
                        }
                        return Results.Json(summary);
                }

                var kinds = new Dictionary<string, (string Records, string Key)>
                {
                    ["Job"] = ("Jobs", "InternalId"),
                    ["Associate"] = ("Associates", "InternalId"),
                    ["Company"] = ("Companies", "InternalId"),
                    ["Category"] = ("Categories", "CategoryID"),
                };
                if (!kinds.TryGetValue(action, out var kind))
                    return Results.NotFound();
                switch (method)
                {
                    case "GET":
                        return Results.Json(string.IsNullOrEmpty(Param("ID")) ? Records(kind.Records).DeepClone() : new JsonArray(Find(kind.Records, kind.Key, Param("ID"))?.DeepClone()).Where(r => r != null));
                    case "POST":
                        return Results.Json(Add(action, kind.Records, kind.Key, body.AsArray()));
                    case "PUT":
                        return Results.Json(Update(action, kind.Records, kind.Key, Param("ID"), body.AsArray()[0].AsObject()));
                    case "DELETE":
                        return Results.Json(Delete(action, kind.Records, kind.Key, Param("ID")));
                }
                return Results.NotFound();
            }
        }

        object Login(JsonNode request)
        {
            var user = data["Users"].AsArray().FirstOrDefault(u => (string)u["Username"] == (string)request?["Username"]);
            if (user == null || (string)user["Password"] != (string)request["Password"])
                return new { Success = false, Error = "Invalid user name or password" };

            var token = Guid.NewGuid().ToString("N");
            tokens.Add(token);
            var claims = new { Name = (string)user["Name"], MellavioToken = token, AddressNumber = (long)user["AddressNumber"], ShipTo = (long)user["ShipTo"], IsAdmin = (bool)user["IsAdmin"] };
            return new { Success = true, UserClaims = claims };
        }

        JsonObject Find(string records, string key, string id) =>
            Records(records).FirstOrDefault(r => r[key]?.ToString() == id)?.AsObject();

        static object Failure(string error) => new { Success = false, Error = error };

        static readonly object Done = new { Success = true };

        object Add(string kind, string records, string key, JsonArray items)
        {
            var existing = items.FirstOrDefault(i => Find(records, key, i[key]?.ToString()) != null);
            if (existing != null)
                return Failure($"{kind} {existing[key]} already exists");
            foreach (var item in items)
                Records(records).Add(item.DeepClone());
            lastUpdated[kind] = DateTime.Now;
            return Done;
        }

        object Update(string kind, string records, string key, string id, JsonObject item)
        {
            var record = Find(records, key, id);
            if (record == null)
                return Failure($"{kind} {id} does not exist");
            foreach (var field in item)
                record[field.Key] = field.Value?.DeepClone();
            record[key] = JsonValue.Create(long.Parse(id));
            lastUpdated[kind] = DateTime.Now;
            return Done;
        }

        object Delete(string kind, string records, string key, string id)
        {
            var record = Find(records, key, id);
            if (record == null)
                return Failure($"{kind} {id} does not exist");
            Records(records).Remove(record);
            lastUpdated[kind] = DateTime.Now;
            return Done;
        }

        object TransferTools(long fromJob, long toJob)
        {
            var job = Find("Jobs", "InternalId", toJob.ToString());
            if (job == null || Find("Jobs", "InternalId", fromJob.ToString()) == null)
                return Failure($"Job {(job == null ? toJob : fromJob)} does not exist");
            foreach (var tool in Records("Tools").Where(t => t["JobInternalId"]?.ToString() == fromJob.ToString()))
            {
                tool["JobInternalId"] = toJob;
                tool["JobId"] = job["JobId"]?.DeepClone();
                tool["JobName"] = job["JobName"]?.DeepClone();
            }
            lastUpdated["Tool"] = DateTime.Now;
            return Done;
        }

        /// <summary>
        /// Applies each transaction to its tool by its Action; those that can't be applied come
        /// back in error_data.
        /// </summary>
        object ApplyBatch(JsonArray transactions)
        {
            var errors = new JsonArray();
            foreach (var transaction in transactions.Select(t => t.AsObject()))
            {
                var toolId = (string)transaction["ToolId"];
                var tool = Find("Tools", "ToolId", toolId);
                var action = (int)transaction["Action"];
                string error = null;
                if (action == 1 && tool != null)
                    error = $"Tool {toolId} already exists";
                else if (action != 1 && tool == null)
                    error = $"Tool {toolId} does not exist";
                else if (action < 1 || action > 5)
                    error = $"Unknown action {action}";

                if (error != null)
                {
                    errors.Add(new JsonObject { ["ToolID"] = toolId, ["MILSEC"] = transaction["MILSEC"]?.DeepClone(), ["error_message"] = error });
                    continue;
                }

                if (action == 5)
                {
                    Records("Tools").Remove(tool);
                }
                else
                {
                    if (tool == null)
                        Records("Tools").Add(tool = new JsonObject());
                    foreach (var field in transaction.Where(f => !TransactionFields.Contains(f.Key)))
                        tool[field.Key] = field.Value?.DeepClone();
                }
                lastUpdated["Tool"] = DateTime.Now;
            }

            var batch = (nextBatch++, DateTime.Now.Ticks);
            batches[batch] = errors.Count > 0;
            return new JsonObject { ["Success"] = true, ["ID1"] = batch.Item1, ["ID2"] = batch.Item2, ["error_data"] = errors };
        }
    }
}
