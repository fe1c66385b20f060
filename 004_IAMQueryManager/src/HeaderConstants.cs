/*
 * Header keys used when publishing and reading broker messages.
 */
namespace IAMQueryManager
{
    public static class HeaderConstants
    {
        public const string APIName = "API_NAME";
        public const string ResponseType = "__TypeId__";
    }
}
