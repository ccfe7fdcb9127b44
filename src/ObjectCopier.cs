using System;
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
        // Checks only the declared type T; a serializable T can still hold a non-serializable
        // field, which throws during Serialize.
        if (!typeof(T).IsSerializable)
        {
            throw new ArgumentException("The type must be serializable.", "source");
        }
        // A null source returns default without serializing.
        if (!ReferenceEquals(source, null))
        {
            IFormatter formatter = new BinaryFormatter();
            Stream stream = new MemoryStream();
            using (stream)
            {
                formatter.Serialize(stream, source);
                // The stream must be rewound before reading back what was just written.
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
}
