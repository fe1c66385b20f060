/*
 * Holds an additionalProperties string, carried as a response's fieldMappings.
 */
namespace IAMRequestParseCmdlet.V4
{
    public class PowershellFeildAttribute
    {
        public string additionalProperties { get; set; }
    }
}
