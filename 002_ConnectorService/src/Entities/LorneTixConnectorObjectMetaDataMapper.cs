/*
 * Holds only a managed system id, with a settable property and an empty constructor.
 */
namespace ConnectorService.Entities
{
    public class LorneTixConnectorObjectMetaDataMapper
    {
        public string managedSystemId { get; set; }

        public LorneTixConnectorObjectMetaDataMapper()
        {

        }
    }
}
