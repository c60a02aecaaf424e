/*
 * Pulls one value out of a semicolon-separated key=value connection string, returning an empty
 * string instead of throwing when it cannot.
 */
using System;
using System.Linq;

namespace com.galnotia.sw.client.proxy.standard.data {
    public static class ConnectionStringParser {
        static public string GetValue(string ConnectionString, string Key) {
            try {

                if(string.IsNullOrWhiteSpace(ConnectionString) || string.IsNullOrWhiteSpace(Key)) throw new ArgumentException("Connection string or key are empty.");

                var ValueArray = ConnectionString.Split(';');
                // Matching is a case-sensitive prefix test on each entry as written, with no
                // trimming.
                var ValueByKey = ValueArray.Where(x => x.StartsWith(Key, StringComparison.InvariantCulture));

                if(ValueByKey == null || !ValueByKey.Any()) throw new ArgumentException(string.Format("Connection string doesn't contain a {0} property.", Key));

                // More than one matching entry makes SingleOrDefault throw, and the catch turns
                // that into an empty string.
                var ValueString = ValueArray.SingleOrDefault(x => x.StartsWith(Key, StringComparison.InvariantCulture));
                var ValueByKeyStart = ValueString.Split('=')[1];

                return ValueByKeyStart;
            }
            catch(Exception ex) {
                return string.Empty;
            }
            finally {
            }
        }
    }
}
