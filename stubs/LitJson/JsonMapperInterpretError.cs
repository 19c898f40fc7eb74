// Stand-in: the two JsonMapper members that the LitJson package (0.19.0) lacks. The package throws a
// JsonException on bad JSON, so no interpret error is ever left pending after a call returns.
namespace LitJson
{
    public static class JsonMapperInterpretError
    {
        extension(JsonMapper)
        {
            public static bool HasInterpretError() => false;

            public static string GetInterpretError() => string.Empty;
        }
    }
}
