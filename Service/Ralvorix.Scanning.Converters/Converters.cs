using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Ralvorix.Scanning.Converters;

/// <summary>Reads a value that agents send either as one object or as a list of them as a list.</summary>
public abstract class SingleOrListConverter : JsonConverter
{
    public override bool CanWrite => false;

    public override bool CanConvert(Type objectType) => false;

    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
        var token = JToken.Load(reader);
        return (token.Type == JTokenType.Array ? token : new JArray(token)).ToObject(objectType, serializer);
    }

    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) =>
        throw new NotSupportedException();
}

public class SMBiosItemConverter : SingleOrListConverter
{
}

public class LinuxSMBiosInfoConverter : SingleOrListConverter
{
}

public class MacScanningConverter : SingleOrListConverter
{
}
