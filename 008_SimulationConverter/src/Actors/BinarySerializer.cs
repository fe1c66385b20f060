/*
 * Writes and reads objects with BinaryFormatter. Writing accepts any serializable object, while
 * reading sends every type name in the stream through a nested binder that resolves it and rejects
 * anything outside a small allowed set. A rejected type stops deserialization with a
 * SerializationException.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

namespace SimulationConverter.Actors
{
    static class BinarySerializer
    {
        internal static void SerializeBinary(object savedObject, string pathToSave)
        {
            BinaryFormatter bf = new BinaryFormatter();
            // FileMode.Create truncates an existing file, so its previous contents are replaced.
            using (FileStream fs = new FileStream(pathToSave, FileMode.Create))
            {
                bf.Serialize(fs, savedObject);
            }
        }

        internal static object DeserializeBinary(string fileName)
        {
            BinaryFormatter bf = new BinaryFormatter();
            // The binder is set before Deserialize so that each type named in the stream is
            // checked as it is resolved.
            bf.Binder = new SavedParamsBinder();
            using (FileStream fs = new FileStream(fileName, FileMode.Open))
            {
                return bf.Deserialize(fs);
            }
        }

        // Lets a file name only the saved parameter classes and the strings, dictionaries and comparers they hold.
        private sealed class SavedParamsBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                // Type.GetType returns null when the assembly-qualified name cannot be resolved,
                // and that null is rejected below.
                Type type = Type.GetType(typeName + ", " + assemblyName);
                if (!IsSavedParamsType(type))
                {
                    throw new SerializationException(string.Format("Type '{0}' is not a saved parameters type", typeName));
                }
                return type;
            }

            private static bool IsSavedParamsType(Type type)
            {
                if (type == null)
                {
                    return false;
                }
                if (type.IsArray)
                {
                    return IsSavedParamsType(type.GetElementType());
                }
                // Non-generic types have no generic arguments, so All is true for them. For
                // Dictionary<string, string[]> the check recurses into string and string[], and
                // the array's element type is string again.
                bool known = type.Assembly == typeof(BinarySerializer).Assembly || type == typeof(string)
                    || typeof(StringComparer).IsAssignableFrom(type) || type.Namespace == "System.Collections.Generic";
                return known && type.GetGenericArguments().All(IsSavedParamsType);
            }
        }
    }
}
