using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

namespace SimulationConverter.Actors
{
    static class BinarySerializer
    {
        internal static void SerializeBinary(object savedObject, string pathToSave)
        {
            BinaryFormatter bf = new BinaryFormatter();
            using (FileStream fs = new FileStream(pathToSave, FileMode.Create))
            {
                bf.Serialize(fs, savedObject);
            }
        }

        internal static object DeserializeBinary(string fileName)
        {
            BinaryFormatter bf = new BinaryFormatter();
            object savedObject = new object();
            using (FileStream fs = new FileStream(fileName, FileMode.Open))
            {
                savedObject = bf.Deserialize(fs);
            }
            return savedObject;
        }
    }
}
