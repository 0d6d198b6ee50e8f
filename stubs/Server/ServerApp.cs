// Stand-in for the supplier's server: answers every call of the app's WebApi* clients, with the
// app's own request and response DTOs, from the data set of supplier sco3 (data/sco3.json) and
// from what the app sends, which it keeps in memory for later answers.
using System.Reflection;
using AirServices.DTO;
using AirServices.DTO.Requests;
using AirServices.DTO.Responses;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using Shared.Legacy.Objects;
using Shared.Ordering.Filters;
using Shared.Setup.Config;
using Shared.Setup.Config.Properties;
using Shared.WebApi.Offline;
using Shared.WebApi.Offline.Assets;
using Row = System.Collections.Generic.Dictionary<string, object>;

namespace Server
{
    /// <summary>
    /// The data set's tables; the offline procedures of the app read them as they read the
    /// device's offline data.
    /// </summary>
    public class DataTables : IOfflineTables
    {
        public Dictionary<string, List<Row>> All { get; }

        public DataTables(string file)
        {
            All = JsonConvert.DeserializeObject<Dictionary<string, List<Row>>>(File.ReadAllText(file));
        }

        public List<Row> Get(string table)
        {
            if (!All.TryGetValue(table, out var rows))
                All[table] = rows = new List<Row>();
            return rows;
        }
    }

    public static class ServerApp
    {
        // Tables only the server uses; the rest make up a user's offline data.
        static readonly string[] serverOnly = { "suppliers", "prompts", "promptitems", "users", "devices", "configuration", "assetsets", "assets", "version", "help", "checkinfilters" };

        // Writes every property, including those a ShouldSerialize method hides from the app's requests.
        class AllProperties : DefaultContractResolver
        {
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization serialization)
            {
                var property = base.CreateProperty(member, serialization);
                property.ShouldSerialize = null;
                return property;
            }
        }

        static readonly JsonSerializerSettings json = new JsonSerializerSettings() { ContractResolver = new AllProperties() };

        static string Text(Row row, string column) => row != null && row.TryGetValue(column, out var v) && v != null ? v.ToString() : "";

        static bool Same(string a, string b) => string.Equals(a ?? "", b ?? "", StringComparison.OrdinalIgnoreCase);

        static string Property(User user, string key) => user?.Properties?.FirstOrDefault(x => x.Key == key)?.Value;

        public static WebApplication Build(string[] args, string dataDir)
        {
            var builder = WebApplication.CreateBuilder(args);
            builder.Logging.ClearProviders();
            var app = builder.Build();

            var data = new DataTables(Path.Combine(dataDir, "sco3.json"));
            var prepared = new Dictionary<string, DateTime>();
            string supplier = Text(data.Get("suppliers").FirstOrDefault(), "code");

            Row userRow(User user) => data.Get("users").FirstOrDefault(x => Text(x, "userid") == Property(user, "UserId"));
            string baseUrl(HttpContext context) => context.Request.Scheme + "://" + context.Request.Host;

            // Each call reads the request DTO and answers one response DTO; calls run one at a time.
            void on<T>(string path, Func<T, HttpContext, object> answer, bool anySupplier = false)
            {
                app.MapPost(path, async (HttpContext context) =>
                {
                    string body = await new StreamReader(context.Request.Body).ReadToEndAsync();
                    T request = JsonConvert.DeserializeObject<T>(body);
                    User user = (User)typeof(T).GetProperty("User")?.GetValue(request);
                    object response;
                    lock (data)
                    {
                        if (!anySupplier && !Same(user?.SupplierCode, supplier))
                            response = new Response() { Status = 0, Message = "Unknown supplier code." };
                        else
                            response = answer(request, context);
                    }
                    return Results.Text(JsonConvert.SerializeObject(response, json), "application/json");
                });
            }

            // Activation: the first unanswered prompt, or why an answer is refused.
            string refusal(User user, Row prompt)
            {
                string key = Text(prompt, "key"), value = Property(user, key);
                if (string.IsNullOrEmpty(value) && !Same(Text(prompt, "type"), "checkbox"))
                    return "Please answer: " + Text(prompt, "description") + ".";
                if (key == "UserId" && userRow(user) == null)
                    return "Sorry, user ID " + value + " was not found.";
                if (key == "UserPin" && Text(userRow(user), "pin") != value)
                    return "Sorry, that PIN is not correct.";
                if (Same(Text(prompt, "type"), "list") && !data.Get("promptitems").Any(x => Text(x, "prompt") == key && Text(x, "abbrev") == value))
                    return "Sorry, " + value + " is not one of the choices.";
                if (Same(Text(prompt, "type"), "user") && value.Split(',').Any(id => !data.Get("users").Any(x => Text(x, "userid") == id)))
                    return "Sorry, one of the IDs was not found.";
                return null;
            }

            IEnumerable<Row> prompts() => data.Get("prompts").OrderBy(x => Convert.ToInt32(x["seq"]));

            on<ActivateRequest>("/user/supplier", (r, c) =>
            {
                var row = data.Get("suppliers").FirstOrDefault(x => Same(Text(x, "code"), r.User?.SupplierCode));
                return new ActivateResponseRev() { Status = 1, Supplier = new SupplierConfiguration() { Code = Text(row, "code"), Name = Text(row, "name") } };
            });

            on<ActivateRequest>("/user/activate", (r, c) =>
            {
                foreach (var prompt in prompts())
                {
                    string key = Text(prompt, "key");
                    // An unchecked box the user never touched is sent without a value.
                    if (r.User?.Properties?.Any(x => x.Key == key) != true)
                    {
                        var json = JObject.FromObject(prompt);
                        json["PromptItems"] = JArray.FromObject(data.Get("promptitems").Where(x => Text(x, "prompt") == key));
                        return new ActivateResponseRev() { Status = 1, Result = new ActivateResult() { IsSuccessful = true }, Prompt = json.ToObject<ActivatePrompt>() };
                    }
                    string message = refusal(r.User, prompt);
                    if (message != null)
                        return new ActivateResponseRev() { Status = 1, Result = new ActivateResult() { IsSuccessful = false, Message = message } };
                }
                return new ActivateResponseRev() { Status = 1, Result = new ActivateResult() { IsSuccessful = true } };
            });

            on<ActivateRequest>("/user/configuration", (r, c) =>
            {
                if (prompts().Any(x => refusal(r.User, x) != null))
                    return new ActivateResponseRev() { Status = 0, Message = "Sorry, but activation is not complete." };
                var user = userRow(r.User);
                return new ActivateResponseRev()
                {
                    Status = 1,
                    Configuration = new ActivateConfiguration()
                    {
                        Parameters = data.Get("configuration").Select(x => new Info() { Key = Text(x, "key"), Value = Text(x, "value") }).ToList(),
                        Assets = data.Get("assets").Select(x => new Asset() { Key = Text(x, "key"), FileName = Text(x, "filename"), Url = baseUrl(c) + "/assets/" + Text(x, "filename") }).ToList(),
                        UserInfo = user.Where(x => x.Key != "pin" && x.Key != "userid").Select(x => new Info() { Key = x.Key, Value = Text(user, x.Key) }).ToList()
                    }
                };
            });

            on<ActivateRequest>("/user/iddescription", (r, c) =>
            {
                var row = data.Get("users").FirstOrDefault(x => Text(x, "userid") == r.Id);
                if (row == null)
                    return new ActivateResponseRev() { Status = 0, Message = "Sorry, but ID " + r.Id + " was not found." };
                return new ActivateResponseRev() { Status = 1, Description = Text(row, "name") };
            });

            on<StatusRequest>("/ping/disabled", (r, c) => new StatusResponse()
            {
                Status = 1,
                Disabled = data.Get("devices").Any(x => Text(x, "deviceid") == r.User?.DeviceId && Convert.ToBoolean(x["disabled"]))
            }, true);

            on<HelpRequest>("/help/get", (r, c) =>
            {
                var row = data.Get("help").FirstOrDefault(x => Same(Text(x, "screen"), r.Screen));
                if (row == null)
                    return new HelpResponse() { Status = 0, Message = "No help is available for this screen." };
                return new HelpResponse() { Status = 1, Text = Text(row, "text") };
            });

            on<GroupRequest>("/customer/groups", (r, c) => new OfflineProcedureGroups() { Tables = data }.Execute(r).Result);
            on<CustomerRequest>("/customer/all", (r, c) => new OfflineProcedureCustomers() { Tables = data }.Execute(r).Result);
            on<CategoryRequest>("/categories/get", (r, c) => new OfflineProcedureCategories() { Tables = data }.Execute(r).Result);
            on<ARDetailRequest>("/ar/get", (r, c) => new OfflineProcedureAR() { Tables = data }.Execute(r).Result);
            on<OrderRequest>("/order/types", (r, c) => new OfflineProcedureTypes() { Tables = data }.Execute(r).Result);
            on<OrderRequest>("/order/parameters", (r, c) => new OfflineProcedureParameters() { Tables = data }.Execute(r).Result);
            // Image files named from the server's root are given its address: the app shows them by URL.
            on<ItemRequest>("/items/search", (r, c) =>
            {
                var response = new OfflineProcedureItems() { Tables = data }.Execute(r).Result;
                response.ItemDetails.ForEach(x => x.ImageBlob = x.ImageBlob?.Replace("\"/assets/", "\"" + baseUrl(c) + "/assets/"));
                return response;
            });

            on<CategoryRequest>("/categories/delete", (r, c) =>
            {
                string id = r.Categories?.FirstOrDefault()?.ID;
                int removed = data.Get("categories").RemoveAll(x => Text(x, "id") == id && Convert.ToBoolean(x["isdeletable"]));
                if (removed == 0)
                    return new CategoryResponseRev() { Status = 0, Message = "This category cannot be deleted." };
                data.Get("categoryitems").RemoveAll(x => Text(x, "category") == id);
                return new CategoryResponseRev() { Status = 1 };
            });

            on<CheckInFilterRequest>("/order/checkinfilter", (r, c) =>
            {
                var rows = data.Get("checkinfilters").Where(x => Text(x, "parent") == (r.Filter?.Value ?? "")).ToList();
                if (rows.Count == 0)
                    return new CheckInFilterResponse() { Status = 1 };
                var filter = new JObject() { ["Items"] = JArray.FromObject(rows) };
                return new CheckInFilterResponse() { Status = 1, Populated = true, Filter = filter.ToObject<CheckInFilter>() };
            });

            // Sent records are kept; favourites, payments and order items also change later answers.
            on<SendRequest<JObject>>("/send/{kind}", (r, c) =>
            {
                string kind = (string)c.Request.RouteValues["kind"];
                var record = r.Record ?? new JObject();
                data.Get("sent_" + kind).Add(record.ToObject<Row>());
                SentRecords.Apply(data, kind, record);
                return new Response() { Status = 1 };
            });

            on<StatusRequest>("/offline/status", (r, c) =>
            {
                bool available = prepared.TryGetValue(Property(r.User, "UserId") ?? "", out var made);
                return new OfflineStatusResponse() { Status = 1, Available = available, DataDateTime = available ? made : (DateTime?)null };
            });

            on<OfflineRequest>("/offline/request", (r, c) =>
            {
                foreach (var number in (r.UserNumbers ?? new List<string>()).Where(x => data.Get("users").Any(u => Text(u, "userid") == x)))
                    prepared[number] = DateTime.Now;
                return new Response() { Status = 1 };
            });

            on<StatusRequest>("/offline/download", (r, c) =>
            {
                if (!prepared.TryGetValue(Property(r.User, "UserId") ?? "", out var made))
                    return new OfflineDataResponse() { Status = 0, Message = "No offline data has been prepared for this user." };
                return new OfflineDataResponse()
                {
                    Status = 1,
                    DataDateTime = made,
                    Tables = data.All.Where(x => !serverOnly.Contains(x.Key) && !x.Key.StartsWith("sent_")).ToDictionary(x => x.Key, x => x.Value)
                };
            });

            on<StatusRequest>("/assets/sets", (r, c) => new AssetResponse()
            {
                Status = 1,
                Sets = data.Get("assetsets").Select(set => new OfflineAssetSet()
                {
                    ID = Text(set, "id"),
                    Description = Text(set, "description"),
                    Assets = data.Get("assets").Where(x => Text(x, "set") == Text(set, "id")).Select(x => new OfflineAsset()
                    {
                        FileName = Text(x, "filename"),
                        Size = new FileInfo(Path.Combine(dataDir, "assets", Text(x, "filename"))).Length,
                        Url = baseUrl(c) + "/assets/" + Text(x, "filename")
                    }).ToList()
                }).ToList()
            });

            app.MapGet("/assets/{name}", (string name) =>
                data.Get("assets").Any(x => Text(x, "filename") == name)
                    ? Results.File(Path.Combine(dataDir, "assets", name), "application/octet-stream")
                    : Results.NotFound());

            on<StatusRequest>("/version/get", (r, c) =>
            {
                var row = data.Get("version").FirstOrDefault();
                return new VersionResponse() { Status = 1, Version = Text(row, "version"), Url = Text(row, "url") };
            });

            return app;
        }
    }
}
