/*
 * Output formats for the save cmdlets; Binary is the default value.
 */
namespace SimulationConverter.Enums
{
    public enum SerializationTypes
    {
        Binary,
        XML,
        JSON
    }
}
