/*
 * Defines two string key/value holders. KeyValue adds a Guid Id, and KeyValuePair is non-generic,
 * unlike System.Collections.Generic.KeyValuePair<TKey,TValue>.
 */
using System;

namespace GardaRen.ApiModels
{
    public class KeyValue
    {
        public Guid Id { get; set; }
        public string Key { get; set; }
        public string Value { get; set; }
    }

    public class KeyValuePair
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }
}
