/*
 * Checks utility extension methods one scenario at a time. They cover GB postcode formatting and
 * its Int64 round trip, a delegate-based equality comparer, form-data to typed-object conversion,
 * CSV encoding and parsing, query-string building, and DataContract serialization of a nested
 * ShipmentAddonInfo.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Web;
using GardaRen.ApiModels;
using VALRIDOR.Utilities;
using Xunit;

namespace MobileScanner.Tests
{
    public class UtilitiesTests
    {
        [Fact]
        public void GBPostCodesFormatAndRoundTripThroughInt64()
        {
            // Lower-case input without a space comes back upper-case, with the space placed before
            // the last three characters.
            Assert.Equal("IP11 3AA", "ip113aa".GBPostCodeFormatted());
            Assert.Equal("SW1A 1AA", "SW1A 1AA".GBPostCodeFormatted());
            Assert.Equal("IP11 3AA", "IP11 3AA".GBPostCodeToInt64().GBPostCodeFromInt64());
            Assert.Equal("AB10 1AA", "AB10 1AA".GBPostCodeToInt64().GBPostCodeFromInt64());
        }

        [Fact]
        public void InlineComparerFindsEqualItemsInHashedCollections()
        {
            // The comparer is given only an equality delegate.
            var ignoreCase = new InlineEqualityComparer<string>((x, y) => string.Equals(x, y, StringComparison.OrdinalIgnoreCase));
            // Distinct and HashSet look at hash codes before equality, so these checks pass only
            // if case variants get matching hash codes.
            Assert.Single(new[] { "CONT001", "cont001" }.Distinct(ignoreCase));
            Assert.Contains("cont001", new HashSet<string>(new[] { "CONT001" }, ignoreCase));
        }

        public class FormModel { public int Qty { get; set; } public DateTime Date { get; set; } public int? Packs { get; set; } public string Name { get; set; } }

        [Fact]
        public void FormDataStringsAreConvertedToThePropertyTypes()
        {
            // Every value is a string, so each one must be converted to the property's type: int,
            // DateTime, nullable int or string.
            var model = new Dictionary<string, object> { ["Qty"] = "12", ["Date"] = "2026-12-13", ["Packs"] = "3", ["Name"] = "beans" }.ToObjectFromHttpFormData<FormModel>();
            Assert.Equal((12, new DateTime(2026, 12, 13), (int?)3, "beans"), (model.Qty, model.Date, model.Packs, model.Name));
        }

        [Fact]
        public void CsvKeepsEmptyFieldsAndQuotedSeparators()
        {
            // A lone quote is both the first and the last character, so trimming both ends leaves
            // an empty string.
            Assert.Equal("", "'".TrimSingleBothEnds('\''));
            var values = new List<string> { "a,b", "", "say \"hi\"" };
            // The round trip has to keep a comma inside a field, an empty field and embedded
            // double quotes.
            Assert.Equal(values, values.ToCsvString().FromCsvString<string>());
            // Two commas in a row give an empty middle item, so the result has three entries.
            Assert.Equal(new List<string> { "1", "", "3" }, "1,,3".FromCsvString<string>());
        }

        [Fact]
        public void UrlParamsEscapeQueryDelimiters()
        {
            // ParseQueryString decodes the output, so '&', '=', '+' and the space can only come
            // back unchanged if they were escaped.
            var query = HttpUtility.ParseQueryString(UrlHelpers.OptionalUrlParams(new Dictionary<string, string> { ["search"] = "a&b=c+d e", ["page"] = "2" }));
            Assert.Equal(("a&b=c+d e", "2"), (query["search"], query["page"]));
        }

        [Fact]
        public void ShipmentAddonInfoTreeSurvivesSerialization()
        {
            // The collection initializer adds to Values, so the constructor must create that list.
            var info = new ShipmentAddonInfo { Key = "insurance", Values = { new ShipmentAddonInfo { Key = "500 GBP" } } };
            var serializer = new DataContractSerializer(typeof(ShipmentAddonInfo));
            var stream = new MemoryStream();
            serializer.WriteObject(stream, info);
            // The stream is rewound so that ReadObject starts at the first byte written.
            stream.Position = 0;
            var read = (ShipmentAddonInfo)serializer.ReadObject(stream);
            Assert.Equal(("insurance", "500 GBP"), (read.Key, read.Values.Single().Key));
        }
    }
}
