using System.Text.RegularExpressions;

namespace Ru.Mirefen.AirhockeyVR.Networking
{
    /// <summary>
    /// Simple regexp-based extracter of an IP address from a string
    /// Can be tested online:
    /// http://regextester.com/91957
    /// </summary>
    public class IpExtracter
    {
        private const string RegExp =
           @"\b(?:(?:25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\.){3}(?:25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\b";

        public static bool Extract(string source, out string result)
        {
            var ip = new Regex(RegExp);
            var match = ip.Match(source);
            if (match.Success)
            {
                result = match.Value;   
                return true;
            }

            result = string.Empty;
            return false;
        }
    }
}
