/*
 * Deep-copies a serializable value by writing it with a BinaryFormatter into a MemoryStream and
 * reading it back. A nested surrogate, registered on the formatter before serializing, turns each
 * List<Enum> into an object[] on write and rebuilds the list on read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

public static class ObjectCopier
{
    #region Методы
    /// <summary>
    /// Клонирование объекта, обязательно который должен быть сериализуем
    /// </summary>
    /// <typeparam name="T">тип объекта</typeparam>
    /// <param name="source">исходный объект</param>
    /// <returns></returns>
    public static T Clone<T>(T source)
    {
        // Only the static type T is checked, so a serializable T that holds non-serializable
        // members still throws later inside Serialize.
        if (!typeof(T).IsSerializable)
        {
            throw new ArgumentException("The type must be serializable.", "source");
        }
        // A null source skips serialization entirely and returns default(T).
        if (!ReferenceEquals(source, null))
        {
            IFormatter formatter = new BinaryFormatter();
            // .NET's formatter can't read back an Enum[] (the store of a List<Enum>), so such lists travel as object[].
            var selector = new SurrogateSelector();
            selector.AddSurrogate(typeof(List<Enum>), new StreamingContext(StreamingContextStates.All), new EnumListSurrogate());
            formatter.SurrogateSelector = selector;
            Stream stream = new MemoryStream();
            using (stream)
            {
                formatter.Serialize(stream, source);
                // Rewinds to the start so Deserialize reads the bytes just written.
                stream.Seek(0, SeekOrigin.Begin);
                return (T)formatter.Deserialize(stream);
            }
        }
        else
        {
            return default(T);
        }
    }
    #endregion

    private class EnumListSurrogate : ISerializationSurrogate
    {
        public void GetObjectData(object obj, SerializationInfo info, StreamingContext context)
        {
            info.AddValue("items", ((List<Enum>)obj).Cast<object>().ToArray());
        }

        public object SetObjectData(object obj, SerializationInfo info, StreamingContext context, ISurrogateSelector selector)
        {
            // Each stored element is cast back to Enum, keeping its boxed concrete enum type.
            return new List<Enum>(((object[])info.GetValue("items", typeof(object[]))).Cast<Enum>());
        }
    }
}
