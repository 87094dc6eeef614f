/*
 * Converts values of type T to and from JSON text with Newtonsoft.Json default settings.
 */
using Newtonsoft.Json;

namespace Presentation.Utils
{
    public class GenericJsonConverter<T>
    {
        public string SerializeItem(T item)
        {
            return JsonConvert.SerializeObject(item);
        }

        public T DeserializeItem(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }
    }
}
