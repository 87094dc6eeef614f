using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace LSRetail.Omni.Infrastructure.Data.Omniservice.Base
{
    /// <summary>
    /// The JSON form of the domain objects, shared by the web-service client, the local database and
    /// the server: a value held in a base-typed member carries its type ($type), limited to this library's types.
    /// </summary>
    public static class OmniJson
    {
        public static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            TypeNameHandling = TypeNameHandling.Auto,
            SerializationBinder = new DomainTypesBinder(),
            NullValueHandling = NullValueHandling.Include,
            DateTimeZoneHandling = DateTimeZoneHandling.RoundtripKind
        };

        public static string Serialize(object value) => JsonConvert.SerializeObject(value, Settings);

        public static T Deserialize<T>(string json) => JsonConvert.DeserializeObject<T>(json, Settings);

        private class DomainTypesBinder : DefaultSerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                Type type = base.BindToType(assemblyName, typeName);
                if (type.Assembly != typeof(OmniJson).Assembly)
                    throw new JsonSerializationException("Type not allowed: " + typeName);
                return type;
            }
        }
    }
}
