/*
 * Builds URL query strings from a dictionary, with both the keys and the values URL-encoded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace VALRIDOR.Utilities
{
    public static class UrlHelpers
    {
        public static string OptionalUrlParams(
            Dictionary<string, string> URLParams)
        {
            // An empty dictionary gives "". For example, {a:"1", b:"x y"} gives "?a=1&b=x+y",
            // because UrlEncode turns spaces into '+'.
            return (URLParams.Count() > 0 ? "?" : string.Empty) +
                string.Join("&", URLParams.Select(p =>
                    string.Format("{0}={1}", HttpUtility.UrlEncode(p.Key),
                        HttpUtility.UrlEncode(p.Value))));
        }

        public static string ToUrlParamsString(this Dictionary<string, string> URLParams)
        {
            return OptionalUrlParams(URLParams);
        }
    }
}
