// Stand-in for the remote admin API that the portal's helpers call; it is not the real service.
// It answers only the calls that src/Helper/ makes, in the shapes that their view models read,
// and keeps its data in memory, seeded from seed.json beside this file.
using System.Text.Json.Nodes;

var builder = WebApplication.CreateBuilder(args);
builder.Services.ConfigureHttpJsonOptions(o => o.SerializerOptions.PropertyNamingPolicy = null);
var app = builder.Build();

var db = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "seed.json")))!.AsObject();
var tokens = new HashSet<string>();

JsonArray Table(string name) => db[name]!.AsArray();
JsonNode? Find(string table, string key, string? id) => Table(table).FirstOrDefault(row => row![key]!.ToString() == id);
JsonNode? Link(string? merchantId, string? userId) => Table("merchantUsers").FirstOrDefault(l => l!["merchantId"]!.ToString() == merchantId && l["userId"]!.ToString() == userId);
int NextId(string table, string key) => Table(table).Select(row => (int)row![key]!).DefaultIfEmpty(0).Max() + 1;
IResult Reply(int r, string m) => Results.Json(new { r, m });

// start and end pick rows start..end-1; an empty or non-positive end means to the last row.
IEnumerable<JsonNode?> Slice(IList<JsonNode?> rows, IFormCollection form)
{
    int start = int.TryParse(form["start"], out var s) ? s : 0;
    int end = int.TryParse(form["end"], out var e) && e > 0 ? Math.Min(e, rows.Count) : rows.Count;
    return rows.Skip(start).Take(end - start);
}

// A user as the list and get calls show it: without the password.
JsonObject Shown(JsonNode user)
{
    var copy = user.DeepClone().AsObject();
    copy.Remove("password");
    return copy;
}

// Every call but login and the vault call: form fields with a token that login gave out.
void Post(string path, Func<IFormCollection, IResult> handle) => app.MapPost(path, async (HttpContext context) =>
{
    var form = await context.Request.ReadFormAsync();
    lock (db)
        return tokens.Contains(form["token"].ToString()) ? handle(form) : Reply(401, "invalid token");
});

app.MapPost("/", async (HttpContext context) =>
{
    var form = await context.Request.ReadFormAsync();
    string username = form["username"].ToString(), pwd = form["pwd"].ToString();
    lock (db)
    {
        var user = Find("users", "username", username);
        if (username == "" || pwd == "" || user == null || (string?)user["password"] != pwd)
            return Results.Json(new { R = "1", M = "wrong username or password" });
        var admin = Find("admins", "uid", user["uid"]!.ToString());
        if (form["reqPermFlag[0]"] == "admin-login" && (admin == null || (int)admin["enabled"]! != 1))
            return Results.Json(new { R = "2", M = "not an enabled admin" });
        var token = Guid.NewGuid().ToString("N");
        tokens.Add(token);
        return Results.Json(new { R = "0", M = "ok", Token = token });
    }
});

Post("/merchant/list", form =>
{
    var merchants = Table("merchants");
    return Results.Json(new { r = 0, m = "ok", count = merchants.Count, merchants = Slice(merchants, form) });
});

// The add call takes MerchantModel; the list gives MerchantListDataModel, with type and level by
// name, countryid as country_id, and each verify flag of 1 as the date of that check.
Post("/merchant/add", form =>
{
    var data = JsonNode.Parse(form["data"].ToString())!;
    if (string.IsNullOrEmpty((string?)data["name"]))
        return Reply(2, "name is required");
    int id = NextId("merchants", "merchant_id");
    JsonNode? Checked(string flag) => (int?)data[flag] == 1 ? DateTime.Now : null;
    var merchant = new JsonObject
    {
        ["merchant_id"] = id,
        ["merchant_type"] = db["merchantTypes"]![data["merchant_type_id"]?.ToString() ?? ""]?.DeepClone(),
        ["merchant_level"] = db["merchantLevels"]![data["merchant_level_id"]?.ToString() ?? ""]?.DeepClone(),
        ["country_id"] = data["countryid"]?.DeepClone(),
        ["vatid_verify"] = Checked("VATID_verify"),
        ["deposit_book_verify"] = Checked("deposit_book_verify"),
        ["user_natid_verify"] = Checked("user_NATID_verify"),
        ["enabled_transaction"] = Checked("enabled_transaction"),
        ["enabled"] = 1,
        ["creation_date"] = DateTime.Now,
    };
    foreach (var key in new[] { "main_uid", "name", "name_en", "vatid", "address", "postcode", "phone" })
        merchant[key] = data[key]?.DeepClone();
    Table("merchants").Add(merchant);
    return Results.Json(new { r = 0, m = "ok", uid = id });
});

Post("/merchant/adduser", form =>
{
    var pairs = JsonNode.Parse(form["data"].ToString())!.AsArray();
    if (pairs.Any(p => Find("users", "uid", p!["userId"]!.ToString()) == null || Find("merchants", "merchant_id", p["merchantId"]!.ToString()) == null))
        return Reply(3, "unknown user or merchant");
    foreach (var pair in pairs)
        if (Link(pair!["merchantId"]!.ToString(), pair["userId"]!.ToString()) == null)
            Table("merchantUsers").Add(new JsonObject { ["userId"] = pair!["userId"]!.DeepClone(), ["merchantId"] = pair["merchantId"]!.DeepClone(), ["roles"] = new JsonArray(), ["enabled"] = 1 });
    return Reply(0, "ok");
});

Post("/merchant/user/mod", form =>
{
    var link = Link(form["mid"], form["uid"]);
    if (link == null)
        return Reply(4, "the user is not linked to the merchant");
    link["roles"] = JsonNode.Parse(form["roles"].ToString());
    if (int.TryParse(form["enabled"], out var enabled))
        link["enabled"] = enabled;
    return Reply(0, "ok");
});

Post("/user/add", form =>
{
    var user = JsonNode.Parse(form["data"].ToString())!.AsObject();
    var username = (string?)user["username"];
    if (string.IsNullOrEmpty(username) || Find("users", "username", username) != null)
        return Reply(5, "the username is empty or taken");
    int uid = NextId("users", "uid");
    user["uid"] = uid;
    user["creationdate"] = DateTime.Now;
    Table("users").Add(user);
    var verifyEmail = user["email_add"]?.AsArray().Select(e => new { email = (string?)e!["value"], verify_code = Random.Shared.Next(100000, 1000000).ToString() });
    return Results.Json(new { r = 0, m = "ok", uid, code_time = 600, verifyEmail });
});

// The query is looked for in the username, the email addresses and the phone numbers.
Post("/user/list", form =>
{
    var query = form["query"].ToString();
    bool Holds(JsonNode? value) => ((string?)value ?? "").Contains(query, StringComparison.OrdinalIgnoreCase);
    var found = Table("users").Where(u => Holds(u!["username"])
        || new[] { "email_add", "phone_add" }.Any(list => u[list]?.AsArray().Any(e => Holds(e!["value"])) == true)).ToList();
    return Results.Json(new { r = 0, m = "ok", userCount = found.Count, users = Slice(found, form).Select(u => Shown(u!)) });
});

Post("/user/get", form =>
{
    var user = Find("users", "uid", form["uid"]);
    if (user == null)
        return Reply(6, "unknown user");
    var roles = Find("admins", "uid", form["uid"])?["roles"]?.DeepClone() ?? new JsonArray();
    return Results.Json(new { R = 0, M = "ok", User = new[] { Shown(user) }, Role = roles, Address = user["address_add"]?.AsArray().FirstOrDefault() });
});

// Each listed user becomes an admin with its roles, desc and enabled flag, replacing an earlier entry.
Post("/admin/add", form =>
{
    var admins = JsonNode.Parse(form["user"].ToString())!.AsArray();
    if (admins.Count == 0 || admins.Any(a => Find("users", "uid", a!["uid"]?.ToString()) == null))
        return Reply(7, "unknown user");
    foreach (var admin in admins)
    {
        Table("admins").Remove(Find("admins", "uid", admin!["uid"]!.ToString()));
        Table("admins").Add(admin.DeepClone());
    }
    return Results.Json(new { r = 0, m = "ok", id = (int)admins[^1]!["uid"]!, desc = (string?)admins[^1]!["desc"] });
});

// Without id: the merchant's vaults. With id: that vault, and its fields when info asks FIELDS,
// each with its masks when it asks MASKS and its users' permissions when it asks USERS.
app.MapPost("/v2/vault/get", async (HttpContext context) =>
{
    var auth = context.Request.Headers.Authorization.ToString();
    var form = await context.Request.ReadFormAsync();
    lock (db)
    {
        if (!auth.StartsWith("Bearer ") || !tokens.Contains(auth["Bearer ".Length..]))
            return Results.Unauthorized();
        var vaults = Table("vaults").Where(v => v!["merchant_id"]!.ToString() == form["Merchant_id"]).ToList();
        if (!form.ContainsKey("id"))
            return Results.Json(new { r = 0, m = "ok", info = vaults.Select(v => VaultInfo(v!)) });
        var vault = vaults.FirstOrDefault(v => v!["vault_id"]!.ToString() == form["id"]);
        if (vault == null)
            return Reply(8, "no such vault for this merchant");
        var info = form["info"].ToString();
        var fields = info.Contains("FIELDS") ? vault["fields"]!.AsArray().Select(f => Field(f!, info)) : null;
        return Results.Json(new { r = 0, m = "ok", info = new[] { VaultInfo(vault) }, fields });
    }
});

JsonObject VaultInfo(JsonNode vault)
{
    var info = vault.DeepClone().AsObject();
    info.Remove("fields");
    info["userCount"] = vault["fields"]!.AsArray().SelectMany(f => f!["users"]!.AsArray()).Select(u => (int)u!["id"]!).Distinct().Count();
    return info;
}

JsonObject Field(JsonNode field, string info)
{
    var shown = field.DeepClone().AsObject();
    if (!info.Contains("MASKS"))
        shown.Remove("masks");
    if (!info.Contains("USERS"))
        shown.Remove("users");
    foreach (var permission in shown["users"]?.AsArray() ?? [])
    {
        var user = Find("users", "uid", permission!["id"]!.ToString());
        permission["name"] = user?["name"]?.DeepClone();
        permission["username"] = user?["username"]?.DeepClone();
    }
    return shown;
}

app.Run();

/// <summary>Marks this assembly for the tests, which start the stand-in in-process.</summary>
public class AdminApi;
