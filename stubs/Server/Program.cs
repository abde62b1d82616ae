// Stand-in for the PelteRix backend server that the app talks to: the command URLs
// (/cgi-bin-jsmdirect/jsmdirect.exe?... and /ef/api/v1/jsm/proxy?...) and the EF REST API,
// answered in the formats the app parses, from seed.json, changing the data as the calls ask.
// Start: dotnet run --project stubs/Server -- --urls http://127.0.0.1:5080 [--ApiKey KEY]
using System.Globalization;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using PelteRix.Server;

var builder = WebApplication.CreateBuilder(args);
builder.Logging.SetMinimumLevel(LogLevel.Warning);
var app = builder.Build();
var seedPath = builder.Configuration["Seed"] ?? Path.Combine(AppContext.BaseDirectory, "seed.json");
var data = Seed.Load(seedPath);
var apiKey = builder.Configuration["ApiKey"] ?? data.ApiKey;
var imageFolder = Path.Combine(Path.GetDirectoryName(seedPath), "images");
var sessions = new List<PiSession>();
var validationResults = new List<JsonNode>();
var diagnostics = new List<string>();
var json = new JsonSerializerOptions { PropertyNamingPolicy = null };
var gate = new object();

// The key the server was given guards the EF API; the command URLs and images stay open.
app.Use(async (context, next) =>
{
    var path = context.Request.Path.Value ?? "";
    var open = !path.StartsWith("/ef/") || (context.Request.QueryString.Value ?? "").Contains("SERVER_TEST");
    if (!open && !string.IsNullOrEmpty(apiKey) && context.Request.Headers["X-API-KEY"] != apiKey)
    {
        context.Response.StatusCode = 401;
        return;
    }
    await next();
});

string Now(string format) => DateTime.Now.ToString(format, CultureInfo.InvariantCulture);
IResult Xml(XElement root) => Results.Text(root.ToString(SaveOptions.DisableFormatting), "application/xml", Encoding.UTF8);
IResult Text(string text) => Results.Text(text, "text/plain", Encoding.UTF8);
async Task<string> Body(HttpRequest request) => await new StreamReader(request.Body).ReadToEndAsync();
XDocument ParseXml(string body) => XDocument.Parse(body.Trim());
string Attr(XElement element, string name) => (string)element?.Attribute(name) ?? "";
Product ProductOf(string item) => data.Products.FirstOrDefault(p => p.Item == item);
Asset AssetOf(string id) => data.Assets.FirstOrDefault(a => a.AssetID == id);
Employee EmployeeOf(string id) => data.Employees.FirstOrDefault(e => e.UniqueID == id);
Tag TagOf(string id) => data.Tags.FirstOrDefault(t => string.Equals(t.TagID, id, StringComparison.OrdinalIgnoreCase));
string[] Levels(Func<int, string> level) => Enumerable.Range(1, 5).Select(i => level(i) ?? "").ToArray();

// A location matches the non-empty levels asked for, from the top.
bool AtLocation(string[] tagLevels, string[] levels) => levels.Select((l, i) => l == "" || tagLevels[i] == l).All(x => x);

Dictionary<string, string> Tokens(string query, out string program)
{
    var raw = (query ?? "").TrimStart('?');
    program = raw.Split('+')[0];
    return Regex.Matches(raw, @"([A-Z0-9]+)\(([^()]*)\)").ToDictionary(m => m.Groups[1].Value, m => Uri.UnescapeDataString(m.Groups[2].Value));
}

// ------------------------------------------------------------------ tags as the app reads them

XElement TagElement(string tagId)
{
    var tag = TagOf(tagId);
    var element = new XElement("Tag", new XAttribute("TagID", tagId), new XAttribute("EPCNumber", tagId));
    if (tag == null || tag.Object == "")
    {
        element.Add(new XAttribute("Object", ""), new XAttribute("Description", ""), Enumerable.Range(1, 5).Select(i => new XAttribute("Level" + i, "")),
            new XAttribute("MessageStatus", "OK"), new XAttribute("MessageText", "TAGID NOT MAPPED"));
        return element;
    }
    element.Add(new XAttribute("Object", tag.Object), Enumerable.Range(1, 5).Select(i => new XAttribute("Level" + i, tag.Levels[i - 1])),
        new XAttribute("ItemMapDate", tag.ItemMapDate), new XAttribute("ItemMapTime", tag.ItemMapTime),
        new XAttribute("MessageStatus", "OK"), new XAttribute("MessageText", ""), new XAttribute("TagMessageStatus", "OK"), new XAttribute("TagMessageText", ""));
    void AddProduct(Product p) => element.Add(new XAttribute("Item", p.Item), new XAttribute("PartID", p.PartID), new XAttribute("ItemName", p.ItemName),
        new XAttribute("BrandName", p.BrandName), new XAttribute("Description", p.Description), new XAttribute("Image", p.Image ?? ""));
    switch (tag.Object)
    {
        case "PRODUCT":
            AddProduct(ProductOf(tag.ObjectKey));
            element.Add(new XAttribute("Quantity", tag.Quantity), new XAttribute("LotNumber", tag.LotNumber), new XAttribute("LotStatus", tag.LotStatus),
                new XAttribute("ContainerID", tag.ContainerID), new XAttribute("ContainerMapDate", tag.ContainerMapDate), new XAttribute("ContainerMapTime", tag.ContainerMapTime));
            break;
        case "ASSET":
            var asset = AssetOf(tag.ObjectKey);
            AddProduct(ProductOf(asset.Item));
            element.Add(new XAttribute("AssetID", asset.AssetID), new XAttribute("SerialNumber", asset.SerialNumber), new XAttribute("DatePurchased", asset.DatePurchased),
                new XAttribute("Value", asset.Value), new XAttribute("CheckoutDuration", asset.CheckoutDuration), new XAttribute("Comment", asset.Comment),
                new XAttribute("AssetStatus", asset.Status), new XAttribute("Quantity", tag.Quantity), new XAttribute("ContainerID", tag.ContainerID),
                asset.Attributes.Select(a => new XElement("Element", new XAttribute("Name", a.Name), new XAttribute("Description", a.Description), new XAttribute("Value", a.Value))));
            break;
        case "EMPLOYEE":
            var employee = EmployeeOf(tag.ObjectKey);
            element.Add(new XAttribute("Item", employee.UniqueID), new XAttribute("EmployeeID", employee.UniqueID), new XAttribute("EmployeeBadgeNumber", employee.BadgeNumber),
                new XAttribute("Description", employee.FirstName + " " + employee.LastName), new XAttribute("Image", employee.Image ?? ""),
                employee.Elements.Select(e => new XElement("Element", new XAttribute("Name", e.Key), new XAttribute("Description", e.Key), new XAttribute("Value", e.Value))));
            break;
        case "LOCATION":
            var primary = data.PrimaryLocations.FirstOrDefault(p => p.Code == tag.Levels[0]);
            element.Add(new XAttribute("Item", tag.ObjectKey), new XAttribute("Description", primary?.Description ?? ""));
            break;
    }
    return element;
}

IEnumerable<string> TagIdsIn(string body) =>
    ParseXml(body).Descendants().Where(e => e.Name.LocalName == "Tag").Select(e => Attr(e, "TagID")).Where(id => id != "");

JsonObject Uda(string name, string description, string value, int sequence) => new() { ["Name"] = name, ["Description"] = description, ["Value"] = value, ["Sequence"] = sequence };

JsonObject ProductJson(Product p) => new()
{
    ["Item"] = p.Item, ["PartID"] = p.PartID, ["CategoryCode"] = p.CategoryCode, ["ItemName"] = p.ItemName,
    ["BrandName"] = p.BrandName, ["Description"] = p.Description, ["Image"] = p.Image
};

/// The search-result form of a tag (RfidTag), as the Geiger pages read it.
JsonObject RfidTag(string tagId)
{
    var tag = TagOf(tagId);
    var result = new JsonObject { ["TagType"] = 0, ["TagId"] = tagId, ["ItemId"] = "", ["SearchStatus"] = "OK", ["SearchMessage"] = "" };
    if (tag == null || tag.Object == "")
        return result;
    result["ItemId"] = tag.ObjectKey;
    result["ContainerId"] = tag.ContainerID;
    result["TagMappingDate"] = DateTime.ParseExact(tag.ItemMapDate + tag.ItemMapTime, "yyyyMMddHHmmss", CultureInfo.InvariantCulture).ToString("s");
    switch (tag.Object)
    {
        case "PRODUCT":
            result["TagType"] = 1;
            result["Product"] = ProductJson(ProductOf(tag.ObjectKey));
            break;
        case "ASSET":
            var asset = AssetOf(tag.ObjectKey);
            var json = ProductJson(ProductOf(asset.Item));
            json["AssetID"] = asset.AssetID;
            json["TagID"] = tag.TagID;
            json["SerialNumber"] = asset.SerialNumber;
            json["DatePurchased"] = asset.DatePurchased;
            json["Value"] = decimal.Parse(asset.Value, CultureInfo.InvariantCulture);
            json["CheckoutDuration"] = decimal.Parse(asset.CheckoutDuration, CultureInfo.InvariantCulture);
            json["Comment"] = asset.Comment;
            json["Status"] = asset.Status;
            json["UserDefinedAttributes"] = new JsonArray(asset.Attributes.Select((a, i) => (JsonNode)Uda(a.Name, a.Description, a.Value, i)).ToArray());
            result["TagType"] = 2;
            result["Asset"] = json;
            break;
        case "EMPLOYEE":
            var employee = EmployeeOf(tag.ObjectKey);
            result["TagType"] = 3;
            result["Employee"] = new JsonObject
            {
                ["UniqueID"] = decimal.Parse(employee.UniqueID, CultureInfo.InvariantCulture), ["FirstName"] = employee.FirstName, ["LastName"] = employee.LastName,
                ["Badge"] = employee.BadgeNumber, ["Company"] = employee.Company, ["Trade"] = employee.Trade, ["Status"] = employee.Status, ["Image"] = employee.Image,
                ["UserDefinedAttributes"] = new JsonArray(employee.Elements.Select((e, i) => (JsonNode)Uda(e.Key, e.Key, e.Value, i)).ToArray())
            };
            break;
    }
    if (tag.Object != "EMPLOYEE" && tag.Levels[0] != "")
    {
        result["Location"] = new JsonObject
        {
            ["Level1"] = tag.Levels[0], ["Level2"] = tag.Levels[1], ["Level3"] = tag.Levels[2], ["Level4"] = tag.Levels[3], ["Level5"] = tag.Levels[4],
            ["UserDefinedAttributes"] = new JsonArray()
        };
    }
    return result;
}

string FieldValue(JsonObject rfidTag, GeigerField field) =>
    rfidTag[field.Entity] is JsonObject part && part[field.Element] is JsonNode value ? value.ToString() : null;

GeigerField FieldFrom(JsonNode node) => node == null ? null : data.GeigerFields.FirstOrDefault(f =>
    f.SearchType == (string)node["SearchType"] && f.Entity == (string)node["Entity"] && f.Element == (string)node["Element"]);

// ------------------------------------------------------------------ settings

XElement SettingElement(Dictionary<string, string> setting, string server)
{
    var counter = data.EncodingCounters.First(c => c.ID == setting["EncodingCounterID"]);
    var root = new XElement("MobileDeviceSetting",
        setting.Where(s => s.Key != "EncodingCounterID").Select(s => new XElement(s.Key, s.Value)),
        new XElement("PelteRixServer", server),
        new XElement("EncodingCounter", new XElement("ID", counter.ID), new XElement("Name", counter.Name), new XElement("Prefix", counter.Prefix), new XElement("HexValue", counter.HexValue)));
    var field = data.GeigerFields.FirstOrDefault(f => f.Key == setting.GetValueOrDefault("GeigerDefaultSearchFieldKey"));
    if (field != null)
        root.Add(new XElement("GeigerDefaultSearchField", new XElement("Key", field.Key), new XElement("Name", field.Name),
            new XElement("SearchType", field.SearchType), new XElement("Entity", field.Entity), new XElement("Element", field.Element)));
    return root;
}

string ServerBase(HttpRequest request) => $"{request.Scheme}://{request.Host}";

app.MapGet("/ef/api/v1/mobile-device/settings/{id}", (string id, HttpRequest request) =>
{
    lock (gate)
    {
        var setting = data.Settings.FirstOrDefault(s => s["ID"] == id);
        return setting == null ? Results.NotFound() : Xml(SettingElement(setting, ServerBase(request)));
    }
});

app.MapPut("/ef/api/v1/mobile-device/settings/{id}", async (string id, HttpRequest request) =>
{
    var body = ParseXml(await Body(request)).Root;
    lock (gate)
    {
        var setting = data.Settings.FirstOrDefault(s => s["ID"] == id);
        if (setting == null)
            return Results.NotFound();
        var flags = new[] { "SendDeviceID", "UsePartID", "AllowProductCommissioning", "AllowAssetCommissioning", "AllowEmployeeCommissioning", "AllowLocationCommissioning",
            "EnableInventoryCommissioning", "EncodeWhenCommissioning", "AllowEncodingToggle", "AllowGrouping", "ShowUnmappedTags", "UseEfApis",
            "GeigerHideLocateModeButton", "GeigerHideValidateModeButton", "GeigerShowUnexpectedValidationItems" };
        foreach (var element in body.Elements().Where(e => !e.HasElements && e.Name.LocalName != "ID" && e.Name.LocalName != "PelteRixServer"))
        {
            var value = element.Value.Trim();
            setting[element.Name.LocalName] = flags.Contains(element.Name.LocalName) && value == "" ? "false" : value;
        }
        return Xml(SettingElement(setting, ServerBase(request)));
    }
});

// ------------------------------------------------------------------ command URLs

IResult Command(HttpRequest request, string body)
{
    var tokens = Tokens(request.QueryString.Value, out var program);
    var exec = tokens.GetValueOrDefault("RFDEXEC", "");
    lock (gate)
    {
        switch (program)
        {
            case "RFDMAPTAGSTOBIN" when exec == "SERVER_TEST":
                return Text("OK");
            case "RFDOBJECTSYNC" when exec == "PHYINVINIT":
                return Table(tokens);
            case "RFDTAGIDVERIFY" when exec == "LOTSTATUS":
                return Text("LOTSTATUS\tDESCRIPTION\n" + string.Concat(data.LotStatuses.Select(l => $"{l.Key}\t{l.Value}\n")));
            case "RFDTAGIDVERIFY" when exec == "LOCATIONS":
                var labels = data.PrimaryLocations.FirstOrDefault(p => p.Code == tokens.GetValueOrDefault("RFDLVL1"))?.Labels ?? new string[0];
                return Text("LOTSTATUS\tDESCRIPTION\n" + string.Concat(labels.Select((l, i) => $"{i + 1}\t{l}\n")));
            case "RFDOBJECTSYNC" when exec == "VERIFYTAGINFO":
                var request2 = ParseXml(body);
                return Xml(new XElement("VerifyTagInformation-Response",
                    new XElement("Device", new XAttribute("DeviceID", Attr(request2.Descendants("Device").FirstOrDefault(), "DeviceID"))),
                    new XElement("Tags", TagIdsIn(body).Select(TagElement))));
            case "RFDMAPTAGSTOBIN" when exec == "DECOMMISSION":
                return Decommission(body);
            case "RFDMAPTAGSTOBIN" when exec == "MAPBIN":
                var binTag = TagOf(body.Trim()) ?? AddTag(body.Trim());
                binTag.ContainerID = tokens.GetValueOrDefault("RFDBINID", "");
                binTag.ContainerMapDate = Now("yyyyMMdd");
                binTag.ContainerMapTime = Now("HHmmss");
                return Text($"0\tTAGIDS HAVE BEEN SUCCESSFULLY MAPPED TO {binTag.ContainerID}");
            case "RFDMAPITEMTOTAG":
                return Commission(tokens, exec);
            case "RFDSUGGESTEDLOCATION" when exec == "MOVE":
                return Move(body);
            case "RFDOBJECTSYNC" when exec == "PHYINVSYNC":
                return SessionSync(body, tokens.TryGetValue("RFDMAXREC", out var max) ? int.Parse(max) : 100);
            case "RFDOBJECTSYNC" when exec == "PHYINVCOMMIT":
                return Commit(body);
        }
    }
    return Results.BadRequest("Unknown command " + request.QueryString.Value);
}

IResult Table(Dictionary<string, string> tokens)
{
    switch (tokens.GetValueOrDefault("RFDTABLE"))
    {
        case "EMPLOYEE":
            return Xml(new XElement("Employees", data.Employees.Select(e => new XElement("Employee",
                new XAttribute("UniqueID", e.UniqueID), new XAttribute("FirstName", e.FirstName), new XAttribute("LastName", e.LastName),
                new XAttribute("BadgeNumber", e.BadgeNumber), new XAttribute("Company", e.Company), new XAttribute("Trade", e.Trade),
                new XAttribute("Image", e.Image ?? ""), new XAttribute("Status", e.Status), new XAttribute("LastUpdateDate", "20240101"),
                new XAttribute("LastUpdateTime", "080000"),
                new XAttribute("TagID", data.Tags.FirstOrDefault(t => t.Object == "EMPLOYEE" && t.ObjectKey == e.UniqueID)?.TagID ?? ""),
                e.Elements.Select(el => new XElement("Element", new XAttribute("Name", el.Key), new XAttribute("Description", el.Key), new XAttribute("Value", el.Value)))))));
        case "LOCATION":
            return Xml(new XElement("Locations", data.PrimaryLocations.Select(p => new XElement("Location",
                new XAttribute("PrimaryLocation", p.Code), new XAttribute("Description", p.Description)))));
        case "INVENTORYLEVEL":
            return InventoryLevels(tokens.GetValueOrDefault("RFDREQPRI"), int.Parse(tokens.GetValueOrDefault("RFDMAXREC", "5000")));
    }
    return Results.BadRequest("Unknown table");
}

IResult InventoryLevels(string primary, int limit)
{
    var labels = data.PrimaryLocations.FirstOrDefault(p => p.Code == primary)?.Labels ?? new string[5];
    return Xml(new XElement("InventoryLevels",
        Enumerable.Range(2, 4).Select(i => new XAttribute("NextLevel" + i, labels[i - 1] ?? "")),
        data.Locations.Where(l => l[0] == primary).Take(limit).Select(l => new XElement("InventoryLevel",
            Enumerable.Range(1, 5).Select(i => new XAttribute("Level" + i, l[i - 1]))))));
}

Tag AddTag(string tagId)
{
    var tag = new Tag { TagID = tagId.ToUpperInvariant() };
    data.Tags.Add(tag);
    return tag;
}

/// Maps a tag to a product, asset, employee or location; a tag mapped to something else is refused.
IResult Commission(Dictionary<string, string> tokens, string exec)
{
    var tagId = tokens.GetValueOrDefault("RFDTAGID", "");
    if (tagId == "")
        return Text("1\tERROR: NO TAGID GIVEN");
    var tag = TagOf(tagId) ?? AddTag(tagId);
    if (tag.Object != "")
        return Text($"1\tTAGID {tag.TagID} IS ALREADY MAPPED TO {tag.Object} {tag.ObjectKey}");
    var levels = Levels(i => tokens.GetValueOrDefault("RFDLVL" + i));
    var updateInventory = tokens.GetValueOrDefault("RFDUPDINV") == "Y";
    string objectType, key;
    if (exec == "ASSET")
    {
        key = tokens.GetValueOrDefault("RFDASSTID", "");
        if (AssetOf(key) == null)
            return Text($"1\tASSET {key} NOT FOUND");
        if (data.Tags.Any(t => t.Object == "ASSET" && t.ObjectKey == key))
            return Text($"1\tASSET {key} IS ALREADY MAPPED TO ANOTHER TAG");
        objectType = "ASSET";
    }
    else if (exec == "EMPLOYEE")
    {
        key = tokens.GetValueOrDefault("RFDIID", "");
        if (EmployeeOf(key) == null)
            return Text($"1\tEMPLOYEE {key} NOT FOUND");
        objectType = "EMPLOYEE";
        updateInventory = false;
    }
    else
    {
        key = tokens.GetValueOrDefault("RFDIID", "");
        objectType = key == "LOC_TAG" ? "LOCATION" : "PRODUCT";
        if (objectType == "PRODUCT" && ProductOf(key) == null)
            return Text($"1\tITEM {key} NOT FOUND");
        if (objectType == "LOCATION" && !data.Locations.Any(l => l.SequenceEqual(levels)))
            return Text($"1\tLOCATION {string.Join(".", levels.Where(l => l != ""))} NOT FOUND");
        tag.LotNumber = tokens.GetValueOrDefault("RFDLOCLOT", "");
        tag.LotStatus = tokens.GetValueOrDefault("RFDLTCODE", "");
    }
    tag.Object = objectType;
    tag.ObjectKey = key;
    tag.ItemMapDate = Now("yyyyMMdd");
    tag.ItemMapTime = Now("HHmmss");
    if (updateInventory || objectType == "LOCATION")
        tag.Levels = levels;
    if (double.TryParse(tokens.GetValueOrDefault("RFDQTY1"), NumberStyles.Float, CultureInfo.InvariantCulture, out var quantity))
        tag.Quantity = quantity;
    return Text($"0\tTAGID {tag.TagID} SUCCESSFULLY MAPPED TO {objectType} {key}");
}

IResult Decommission(string body)
{
    var ids = body.Split(new[] { ' ', '\n', '\r', '\t', ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
    var missing = ids.Where(id => TagOf(id)?.Object is null or "").ToList();
    if (ids.Length == 0 || missing.Any())
        return Text($"1\tTAGID {string.Join(", ", missing)} IS NOT MAPPED");
    foreach (var tag in ids.Select(TagOf))
    {
        tag.Object = "";
        tag.ObjectKey = "";
        tag.Levels = new[] { "", "", "", "", "" };
        tag.Quantity = 0;
        tag.LotNumber = tag.LotStatus = tag.ContainerID = "";
    }
    return Text($"0\tTAGID {string.Join(", ", ids)} SUCCESSFULLY DECOMMISSIONED");
}

IResult Move(string body)
{
    var request = ParseXml(body).Root;
    var location = request.Element("Location");
    var levels = Levels(i => Attr(location, "Level" + i));
    var quantity = request.Element("Quantity")?.Value ?? "";
    var lotStatus = request.Element("LotStatusCode")?.Value;
    var known = data.Locations.Any(l => l.SequenceEqual(levels));
    var results = new List<XElement>();
    foreach (var tagId in TagIdsIn(body))
    {
        var tag = TagOf(tagId);
        string status = "OK", text = "MOVED";
        if (!known)
            (status, text) = ("ERROR", "UNKNOWN LOCATION");
        else if (tag == null || tag.Object == "" || tag.Object == "EMPLOYEE" || tag.Object == "LOCATION")
            (status, text) = ("ERROR", "TAG CANNOT BE MOVED");
        else
        {
            tag.Levels = levels;
            if (double.TryParse(quantity, NumberStyles.Float, CultureInfo.InvariantCulture, out var q))
                tag.Quantity = q;
            if (!string.IsNullOrEmpty(lotStatus))
                tag.LotStatus = lotStatus;
        }
        results.Add(new XElement("Tag", new XAttribute("TagID", tagId), new XAttribute("TagMessageStatus", status), new XAttribute("TagMessageText", text)));
    }
    var ok = results.All(r => Attr(r, "TagMessageStatus") == "OK");
    return Xml(new XElement("MoveItem-Response",
        new XAttribute("MessageStatus", ok ? "OK" : "ERROR"),
        new XAttribute("MessageText", ok ? $"{results.Count} TAG(S) MOVED TO {string.Join(".", levels.Where(l => l != ""))}" : "NOT ALL TAGS WERE MOVED"),
        new XElement("Location", levels.Select((l, i) => new XAttribute("Level" + (i + 1), l))), new XElement("Quantity", quantity),
        new XElement("Tags", results)));
}

// ------------------------------------------------------------------ physical inventory

/// Creates the session on the first page (no SessionID), snapshotting the tags expected at its
/// location, or deletes it (Action DELETE); returns the next page of expected tags.
IResult SessionSync(string body, int max)
{
    var request = ParseXml(body).Root;
    var sessionElement = request.Element("Session");
    var sessionId = Attr(sessionElement, "SessionID");
    if (Attr(sessionElement, "Action") == "DELETE")
    {
        var doomed = sessions.FirstOrDefault(s => s.SessionID == sessionId);
        if (doomed != null)
            doomed.Status = "Deleted";
        return Xml(new XElement("SessionSync-Response", new XElement("Session", new XAttribute("SessionID", sessionId), new XAttribute("Action", "DELETE"),
            new XAttribute("MessageStatus", doomed == null ? "ERROR" : "OK"), new XAttribute("MessageText", doomed == null ? "SESSION NOT FOUND" : "SESSION DELETED"))));
    }
    var session = sessions.FirstOrDefault(s => s.SessionID == sessionId && s.Status == "Open");
    if (session == null)
    {
        var levels = Levels(i => Attr(request.Element("Locations")?.Element("Location"), "Level" + i));
        session = new PiSession
        {
            SessionID = "S" + (sessions.Count + 1),
            DeviceID = Attr(request.Element("Device"), "DeviceID"),
            EmployeeID = Attr(request.Element("Employee"), "EmployeeID"),
            Levels = levels,
            Expected = data.Tags.Where(t => t.Object is "ASSET" or "PRODUCT" && AtLocation(t.Levels, levels))
                .Select(t => new Tag { TagID = t.TagID, Object = t.Object, ObjectKey = t.ObjectKey, Levels = t.Levels, Quantity = t.Quantity }).ToList()
        };
        sessions.Add(session);
    }
    var page = session.Expected.Skip(session.Cursor).Take(max).ToList();
    session.Cursor += page.Count;
    var next = session.Expected.Skip(session.Cursor).FirstOrDefault()?.TagID ?? "";
    return Xml(new XElement("SessionSync-Response",
        new XElement("Device", new XAttribute("DeviceID", session.DeviceID)),
        new XElement("Employee", new XAttribute("EmployeeID", session.EmployeeID)),
        new XElement("Session", new XAttribute("SessionID", session.SessionID), new XAttribute("Description", "Physical inventory"),
            new XAttribute("SessionDate", Now("yyyyMMdd")), new XAttribute("SessionTime", Now("HHmmss"))),
        new XElement("Locations", new XElement("Location", session.Levels.Select((l, i) => new XAttribute("Level" + (i + 1), l)),
            new XAttribute("LocationStatus", "OK"))),
        new XElement("TagLocation", new XAttribute("NextTagID", next), page.Select(t =>
        {
            var product = t.Object == "ASSET" ? ProductOf(AssetOf(t.ObjectKey).Item) : ProductOf(t.ObjectKey);
            return new XElement("Tag", new XAttribute("TagID", t.TagID), new XAttribute("PartID", product.PartID), new XAttribute("Item", product.Item),
                t.Levels.Select((l, i) => new XAttribute("TagLevel" + (i + 1), l)), new XAttribute("Type", t.Object),
                new XAttribute("FrozenCount", t.Quantity), new XAttribute("PhysicalCount", 0),
                new XAttribute("AssetID", t.Object == "ASSET" ? t.ObjectKey : ""));
        }))));
}

/// Records the counts; the final batch (no NextTagID) closes the session and books its counts.
IResult Commit(string body)
{
    if (string.IsNullOrWhiteSpace(body))
        return Xml(new XElement("SessionCommit-Response", new XElement("Session", new XAttribute("MessageStatus", "OK"), new XAttribute("MessageText", "NOTHING TO COMMIT"))));
    var request = ParseXml(body).Root;
    var sessionId = Attr(request.Element("Session"), "SessionID");
    var session = sessions.FirstOrDefault(s => s.SessionID == sessionId && s.Status == "Open");
    if (session == null)
        return Xml(new XElement("SessionCommit-Response", new XElement("Session", new XAttribute("SessionID", sessionId),
            new XAttribute("MessageStatus", "ERROR"), new XAttribute("MessageText", "SESSION NOT OPEN"))));
    var count = request.Element("LocationCount");
    var results = new List<XElement>();
    foreach (var row in count?.Elements("Tag") ?? Enumerable.Empty<XElement>())
    {
        session.Counts[Attr(row, "TagID")] = double.Parse(Attr(row, "PhysicalCount") is var p && p != "" ? p : "0", CultureInfo.InvariantCulture);
        results.Add(new XElement("Tag", new XAttribute("TagID", Attr(row, "TagID")), new XAttribute("TagStatus", "OK"), new XAttribute("TagMessage", "COUNTED")));
    }
    if (Attr(count, "NextTagID") == "")
    {
        foreach (var counted in session.Counts)
        {
            var tag = TagOf(counted.Key);
            if (tag == null || tag.Object == "")
                continue;
            tag.Quantity = counted.Value;
            tag.Levels = session.Levels;
        }
        foreach (var missing in session.Expected.Where(e => !session.Counts.ContainsKey(e.TagID)))
            TagOf(missing.TagID).Quantity = 0;
        session.Status = "Committed";
    }
    return Xml(new XElement("SessionCommit-Response",
        new XElement("Session", new XAttribute("SessionID", sessionId), new XAttribute("MessageStatus", "OK"),
            new XAttribute("MessageText", session.Status == "Committed" ? "SESSION COMMITTED" : "COUNTS RECORDED")),
        new XElement("LocationCount", results)));
}

app.MapMethods("/cgi-bin-jsmdirect/jsmdirect.exe", new[] { "GET", "POST" }, async (HttpRequest request) => Command(request, await Body(request)));
app.MapMethods("/ef/api/v1/jsm/proxy", new[] { "GET", "POST" }, async (HttpRequest request) => Command(request, await Body(request)));

app.MapPost("/ef/api/v1/pi/location-info", async (HttpRequest request) =>
{
    var root = ParseXml(await Body(request)).Root;
    var levels = Levels(i => root.Element("Level" + i)?.Value);
    lock (gate)
    {
        return Xml(new XElement("PhysicalInventoryLocationInfoResponse", levels.Select((l, i) => new XElement("Level" + (i + 1), l)),
            new XElement("NumberOfItems", data.Tags.Count(t => t.Object is "ASSET" or "PRODUCT" && AtLocation(t.Levels, levels))),
            new XElement("Status", "OK"), new XElement("Message", "")));
    }
});

app.MapPost("/ef/api/v1/pi/session-sync", async (HttpRequest request, int maxRecords) =>
{
    var body = await Body(request);
    lock (gate) return SessionSync(body, maxRecords);
});

app.MapPost("/ef/api/v1/pi/session-reset", async (HttpRequest request) =>
{
    var root = ParseXml(await Body(request)).Root;
    lock (gate)
    {
        var session = sessions.FirstOrDefault(s => s.SessionID == root.Element("SessionID")?.Value);
        if (session != null)
        {
            // The download goes on from the tag after the last one received.
            var last = session.Expected.FindIndex(t => t.TagID == root.Element("LastTagID")?.Value);
            session.Cursor = last;
            if (last < 0)
                session.Cursor = 0;
        }
        return Xml(new XElement("PhysicalInventorySessionSyncResetResponse", new XElement("Status", session == null ? "ERROR" : "OK"), new XElement("Message", "")));
    }
});

app.MapPost("/ef/api/v1/pi/submit-summary", async (HttpRequest request) =>
{
    var summary = JsonNode.Parse(await Body(request)).AsObject();
    lock (gate)
    {
        var session = sessions.FirstOrDefault(s => s.SessionID == (string)summary["SessionID"]);
        if (session != null)
            session.Summary = summary.ToJsonString();
        double expected = (double?)summary["TotalExpectedCount"] ?? 0, found = (double?)summary["FoundCount"] ?? 0;
        summary["Status"] = session == null ? "ERROR" : "OK";
        summary["Message"] = "";
        summary["SummarizedAccuracy"] = expected == 0 ? 100 : Math.Round(100 * found / expected, 2);
        summary["NotFoundItemRate"] = expected == 0 ? 0 : Math.Round(100 * ((double?)summary["NotFoundCount"] ?? 0) / expected, 2);
        summary["UnexpectedItemRate"] = expected == 0 ? 0 : Math.Round(100 * ((double?)summary["UnexpectedCount"] ?? 0) / expected, 2);
        summary["DiscrepancyRate"] = expected == 0 ? 0 : Math.Round(100 * (expected - found) / expected, 2);
        return Results.Json(summary, json);
    }
});

// ------------------------------------------------------------------ other EF calls

app.MapGet("/ef/api/SrcAgentSync/ServerTest", () => Xml(new XElement("string", data.EfVersion)));

app.MapGet("/ef/api/v1/search/products", (string searchString) =>
{
    lock (gate)
    {
        return Xml(new XElement("ArrayOfProduct", data.Products.Where(p => p.Item != "LOC_TAG"
                && new[] { p.Item, p.PartID, p.ItemName }.Any(v => v.Contains(searchString ?? "", StringComparison.OrdinalIgnoreCase)))
            .Select(p => new XElement("Product", new XElement("Item", p.Item), new XElement("PartID", p.PartID), new XElement("CategoryCode", p.CategoryCode),
                new XElement("ItemName", p.ItemName), new XElement("BrandName", p.BrandName), new XElement("Description", p.Description), new XElement("Image", p.Image)))));
    }
});

app.MapGet("/ef/api/v1/search/assets", (string searchString) =>
{
    lock (gate)
    {
        return Xml(new XElement("ArrayOfAsset", data.Assets.Where(a => a.Status == "A"
                && new[] { a.AssetID, a.Item, a.SerialNumber, ProductOf(a.Item).ItemName }.Any(v => v.Contains(searchString ?? "", StringComparison.OrdinalIgnoreCase)))
            .Select(a =>
            {
                var p = ProductOf(a.Item);
                return new XElement("Asset", new XElement("Item", p.Item), new XElement("PartID", p.PartID), new XElement("CategoryCode", p.CategoryCode),
                    new XElement("ItemName", p.ItemName), new XElement("BrandName", p.BrandName), new XElement("Description", p.Description), new XElement("Image", p.Image),
                    new XElement("AssetID", a.AssetID), new XElement("TagID", data.Tags.FirstOrDefault(t => t.Object == "ASSET" && t.ObjectKey == a.AssetID)?.TagID ?? ""),
                    new XElement("SerialNumber", a.SerialNumber), new XElement("DatePurchased", a.DatePurchased), new XElement("Value", a.Value),
                    new XElement("CheckoutDuration", a.CheckoutDuration), new XElement("Comment", a.Comment), new XElement("Status", a.Status),
                    new XElement("UserDefinedAttributes", a.Attributes.Select(u => new XElement("UserDefinedAttribute",
                        new XAttribute("Name", u.Name), new XAttribute("Description", u.Description), new XAttribute("Value", u.Value)))));
            })));
    }
});

app.MapGet("/ef/api/v1/inventory-levels", (string primaryLocation, int locationLimit) =>
{
    lock (gate) return InventoryLevels(primaryLocation, locationLimit);
});

app.MapPost("/ef/api/v1/commissioning/next-tag/{id}", (string id) =>
{
    lock (gate)
    {
        var counter = data.EncodingCounters.FirstOrDefault(c => c.ID == id);
        if (counter == null)
            return Results.NotFound();
        var tagId = (counter.Prefix + counter.HexValue).ToUpperInvariant().PadLeft(24, '0');
        counter.HexValue = (System.Numerics.BigInteger.Parse("0" + counter.HexValue, NumberStyles.HexNumber) + 1).ToString("X").TrimStart('0').PadLeft(counter.HexValue.Length, '0');
        return Xml(new XElement("string", tagId));
    }
});

app.MapPost("/ef/api/v2/rfddtag", async (HttpRequest request) =>
{
    var entry = await Body(request);
    lock (gate) diagnostics.Add(entry);
    return Results.Json(new { }, json);
});

app.MapGet("/ef/api/v1/pelterix/location", (HttpRequest request) =>
{
    var levels = Levels(i => (string)request.Query["level" + i]);
    lock (gate)
    {
        if (!data.Locations.Any(l => l.SequenceEqual(levels)))
            return Results.NotFound();
        var primary = data.PrimaryLocations.FirstOrDefault(p => p.Code == levels[0]);
        return Results.Json(new
        {
            InventoryLevelRelationship = new { LocationLevel1 = levels[0], LocationLevel2 = levels[1], LocationLevel3 = levels[2], LocationLevel4 = levels[3], LocationLevel5 = levels[4] },
            InventoryLevelCodes = levels.Select((l, i) => new { LevelNumber = i + 1, LevelCode = l, LevelDescription = i == 0 ? primary?.Description : primary?.Labels[i] }).Where(c => c.LevelCode != ""),
            InventoryLevelAttributes = new object[0]
        }, json);
    }
});

app.MapGet("/ef/api/v1/geiger/search-filter/fields", (HttpRequest request) =>
    request.Headers.Accept.ToString().Contains("xml")
        ? Xml(new XElement("ArrayOfGeigerSearchField", data.GeigerFields.Select(f => new XElement("GeigerSearchField",
            new XElement("Key", f.Key), new XElement("Name", f.Name), new XElement("SearchType", f.SearchType), new XElement("Entity", f.Entity), new XElement("Element", f.Element)))))
        : Results.Json(data.GeigerFields, json));

app.MapGet("/ef/api/v1/geiger/display-attributes", () =>
    Xml(new XElement("ArrayOfGeigerDisplayAttribute", data.DisplayAttributes.Select(a => new XElement("GeigerDisplayAttribute", new XElement("ID", a.ID), new XElement("Name", a.Name))))));

app.MapPost("/ef/api/v1/geiger/search-filter/values", async (HttpRequest request) =>
{
    var body = JsonNode.Parse(await Body(request));
    lock (gate)
    {
        var field = FieldFrom(body["GeigerSearchField"]);
        var search = (string)body["SearchParameter"] ?? "";
        var limit = (int?)body["SearchLimit"] ?? 100;
        var start = int.TryParse((string)body["ContinuationToken"], out var offset) ? offset : 0;
        var values = field == null ? new List<(string Item, int Count)>() : data.Tags.Select(t => FieldValue(RfidTag(t.TagID), field))
            .Where(v => !string.IsNullOrEmpty(v) && v.Contains(search, StringComparison.OrdinalIgnoreCase))
            .GroupBy(v => v).OrderBy(g => g.Key).Select(g => (Item: g.Key, Count: g.Count())).ToList();
        var page = values.Skip(start).Take(limit).Select(v => new { v.Item, v.Count }).ToList();
        return Results.Json(new { GeigerSearchValue = new { SearchValues = page }, ContinuationToken = (start + page.Count).ToString() }, json);
    }
});

app.MapPost("/ef/api/v1/geiger/search-list", async (HttpRequest request) =>
{
    var body = JsonNode.Parse(await Body(request));
    lock (gate)
    {
        var field = FieldFrom(body["SearchField"]);
        var value = (string)body["SearchValue"];
        var tags = field == null ? new List<JsonObject>() : data.Tags.Select(t => RfidTag(t.TagID))
            .Where(t => string.Equals(FieldValue(t, field), value, StringComparison.OrdinalIgnoreCase))
            .Take((int?)body["ResultLimit"] ?? 100).ToList();
        return Results.Json(new JsonObject { ["SearchField"] = body["SearchField"]?.DeepClone(), ["SearchValue"] = value, ["RfidTags"] = new JsonArray(tags.ToArray()) }, json);
    }
});

app.MapPost("/ef/api/v1/read-event-validation", async (HttpRequest request) =>
{
    var body = JsonNode.Parse(await Body(request)).AsObject();
    lock (gate)
    {
        var tags = body["Tags"].AsArray().Select(t => (JsonNode)new JsonObject { ["RfidTag"] = RfidTag((string)t), ["SuggestedImove"] = null }).ToArray();
        body["Tags"] = new JsonArray(tags);
        return Results.Json(body, json);
    }
});

app.MapPost("/ef/api/v1/geiger/search-list-validation-result", async (HttpRequest request) =>
{
    var body = JsonNode.Parse(await Body(request));
    lock (gate) validationResults.Add(body);
    return Results.Json(body, json);
});

// The results recorded so far, for whoever checks what the handheld posted.
app.MapGet("/ef/api/v1/geiger/search-list-validation-result", () => { lock (gate) return Results.Json(validationResults, json); });

app.MapMethods("/rfidimages/{**file}", new[] { "GET", "HEAD" }, (string file) =>
{
    var path = Path.Combine(imageFolder, Path.GetFileName(file ?? ""));
    return string.IsNullOrEmpty(file) || !File.Exists(path) ? Results.NotFound() : Results.File(path, "image/png");
});

app.Run();
