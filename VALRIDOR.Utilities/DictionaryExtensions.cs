using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace VALRIDOR.Utilities
{
    public static class DictionaryExtensions
    {

        /// <description>
        /// Converts a http form data dictionary to an object
        /// </description>
        public static T ToObjectFromHttpFormData<T>(this IDictionary<string, object> source)
            where T : class, new()
        {
            T Result = new T();
            foreach (var pair in source)
            {
                SetValue(Result, pair.Key, pair.Value);
            }

            return Result;
        }

        /// <description>
        /// Recursively sets the value of a nested object via an indexed key property path
        /// </description>
        public static void SetValue(object property, String path, object value)
        {
            if (path.Contains("."))
            {
                var propToGo = path.Split('.').First();
                SetValue(property.GetType().GetProperty(propToGo).GetValue(property), path.Substring(propToGo.Length + 1), value);
                return;
            }
            string type = property.GetType().GetProperty(path).PropertyType.Name;
            if(type == "Boolean") property.GetType().GetProperty(path).SetValue(property, Boolean.Parse(value.ToString()), null);
            else property.GetType().GetProperty(path).SetValue(property, value is string text ? TypeDescriptor.GetConverter(property.GetType().GetProperty(path).PropertyType).ConvertFromInvariantString(text) : value, null);
        }

        /// <description>
        /// Returns a dictionary that represents an objects public properties and their associated values.
        /// </description>
        public static Dictionary<string, object> AsDictionary(this object source, BindingFlags bindingAttr = BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance) { 
            return source.GetType().GetProperties(bindingAttr).ToDictionary(propInfo => propInfo.Name, propInfo => propInfo.GetValue(source, null));
        }

    }
}
