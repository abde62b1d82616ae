// Stand-in for the PelteRix backend: its data, loaded from seed.json and changed by the calls.
using System.Text.Json;

namespace PelteRix.Server;

public class Seed
{
    public string ApiKey { get; set; }
    public string EfVersion { get; set; }
    public List<Dictionary<string, string>> Settings { get; set; }
    public List<EncodingCounter> EncodingCounters { get; set; }
    public List<Employee> Employees { get; set; }
    public List<PrimaryLocation> PrimaryLocations { get; set; }
    public List<string[]> Locations { get; set; }
    public List<Product> Products { get; set; }
    public List<Asset> Assets { get; set; }
    public List<KeyValue> LotStatuses { get; set; }
    public List<Tag> Tags { get; set; }
    public List<GeigerField> GeigerFields { get; set; }
    public List<DisplayAttribute> DisplayAttributes { get; set; }

    public static Seed Load(string path) => JsonSerializer.Deserialize<Seed>(File.ReadAllText(path));
}

public class EncodingCounter { public string ID { get; set; } public string Name { get; set; } public string Prefix { get; set; } public string HexValue { get; set; } }

public class Employee
{
    public string UniqueID { get; set; }
    public string BadgeNumber { get; set; }
    public string FirstName { get; set; }
    public string LastName { get; set; }
    public string Company { get; set; }
    public string Trade { get; set; }
    public string Image { get; set; }
    public string Status { get; set; }
    public Dictionary<string, string> Elements { get; set; } = new();
}

public class PrimaryLocation { public string Code { get; set; } public string Description { get; set; } public string[] Labels { get; set; } }

public class Product
{
    public string Item { get; set; }
    public string PartID { get; set; }
    public string CategoryCode { get; set; }
    public string ItemName { get; set; }
    public string BrandName { get; set; }
    public string Description { get; set; }
    public string Image { get; set; }
}

public class Asset
{
    public string AssetID { get; set; }
    public string Item { get; set; }
    public string SerialNumber { get; set; }
    public string DatePurchased { get; set; }
    public string Value { get; set; }
    public string CheckoutDuration { get; set; }
    public string Comment { get; set; }
    public string Status { get; set; }
    public List<Attribute> Attributes { get; set; } = new();
}

public class Attribute { public string Name { get; set; } public string Description { get; set; } public string Value { get; set; } }

public class KeyValue { public string Key { get; set; } public string Value { get; set; } }

/// <summary>What a tag is mapped to (Object "" when nothing), where it is and how many.</summary>
public class Tag
{
    public string TagID { get; set; }
    public string Object { get; set; } = "";
    public string ObjectKey { get; set; } = "";
    public string[] Levels { get; set; } = { "", "", "", "", "" };
    public double Quantity { get; set; }
    public string LotNumber { get; set; } = "";
    public string LotStatus { get; set; } = "";
    public string ContainerID { get; set; } = "";
    public string ContainerMapDate { get; set; } = "";
    public string ContainerMapTime { get; set; } = "";
    public string ItemMapDate { get; set; } = "20240101";
    public string ItemMapTime { get; set; } = "080000";
}

public class GeigerField { public string Key { get; set; } public string Name { get; set; } public string SearchType { get; set; } public string Entity { get; set; } public string Element { get; set; } }

public class DisplayAttribute { public string ID { get; set; } public string Name { get; set; } }

/// <summary>A physical-inventory session: the tags expected at its location and the counts sent.</summary>
public class PiSession
{
    public string SessionID { get; set; }
    public string DeviceID { get; set; }
    public string EmployeeID { get; set; }
    public string[] Levels { get; set; }
    public string Status { get; set; } = "Open";
    public List<Tag> Expected { get; set; } = new();
    public int Cursor { get; set; }
    public Dictionary<string, double> Counts { get; } = new();
    public string Summary { get; set; }
}
