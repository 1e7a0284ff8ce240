/*
 * Holds the constant endpoint and account values used to connect to the Ciiva API.
 */
namespace PartSource.Ciiva
{
    public static class CiivaConnectionParameters
    {
        public const string CUrl = @"https://api.ciiva.com/api";
        public const string CUserName = "YOUR_CIIVA_API_USER";
        public const string CPassword = "YOUR_CIIVA_API_PASSWORD";
    }
}
