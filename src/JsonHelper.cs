/*
 * Builds Newtonsoft.Json settings that write full type names with full assembly names, so
 * polymorphic values read back as concrete types.
 */
using Newtonsoft.Json;

using System.Runtime.Serialization.Formatters;

public static class JsonHelper
{
    #region Методы
    public static JsonSerializerSettings GetJsonSerializerSettings()
    {
        return new JsonSerializerSettings
        {
            TypeNameHandling = TypeNameHandling.All,
            TypeNameAssemblyFormat = FormatterAssemblyStyle.Full
        };
    }
    #endregion
}
