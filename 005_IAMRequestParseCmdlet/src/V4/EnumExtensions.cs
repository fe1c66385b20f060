/*
 * Maps the unqualified enums that the request JSON is read into onto their counterparts in the
 * Models namespace, which the cmdlet output uses. Each known member maps to one target member. Any
 * other value throws NotImplementedException naming it, so a new member needs a new case here.
 */
using System;
using IAMRequestParseCmdlet.Models;

namespace IAMRequestParseCmdlet.V4
{
    public static class EnumExtensions
    {

        /// <summary>
        /// For example, DELETE becomes Models delete. Its name "delete" is used in the group-style
        /// maps, and its integer value in the extended attribute CSV pair.
        /// </summary>
        public static Models.AttributeOperationEnum ConvertOperationEnum(this AttributeOperationEnum operation)
        {
            switch (operation)
            {
                case AttributeOperationEnum.ADD:
                    return Models.AttributeOperationEnum.add;
                case AttributeOperationEnum.DELETE:
                    return Models.AttributeOperationEnum.delete;
                case AttributeOperationEnum.REPLACE:
                    return Models.AttributeOperationEnum.replace;
                case AttributeOperationEnum.NO_CHANGE:
                    return Models.AttributeOperationEnum.nochange;
                default:
                    throw new NotImplementedException($"Unknown type {operation}");          
            }
        }

        /// <summary>
        /// GROUP, USER, COMPUTER and FILESHARE map to target members of the same name, and nothing
        /// else is accepted.
        /// </summary>
        public static Models.ExtensibleObjectType ConvertToExtensibleObjectType(this ProvisioningObjectType type)
        {
            switch (type)
            {
                case ProvisioningObjectType.GROUP:
                    return Models.ExtensibleObjectType.GROUP;
                case ProvisioningObjectType.USER:
                    return Models.ExtensibleObjectType.USER;
                case ProvisioningObjectType.COMPUTER:
                    return Models.ExtensibleObjectType.COMPUTER;
                case ProvisioningObjectType.FILESHARE:
                    return Models.ExtensibleObjectType.FILESHARE;
                default:
                    throw new NotImplementedException($"Unknown type {type}");         
            }

        }
    }
}
