// Stand-in for SimpleJson's deserializer: hands on to LitJson, which fills public fields and properties.
namespace SimpleJson
{
    public static class SimpleJson
    {
        public static T DeserializeObject<T>(string json) { return LitJson.JsonMapper.ToObject<T>(json); }
    }
}
