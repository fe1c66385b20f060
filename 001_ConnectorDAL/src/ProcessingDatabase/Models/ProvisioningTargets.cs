/*
 * Maps one row of the ProvisioningTargets table. A row holds a target's request and response
 * payloads, its parent request's Id and its status Id. Identity is by Id alone: Equals,
 * GetHashCode, both operators and ToString use only Id.
 */
using ConnectorDAL.LogDatabase.Models;
using System;
using System.Data.SqlServerCe;

namespace ConnectorDAL.ProcessingDatabase.Models
{
    public class ProvisioningTargets
    {
        [Identity]
        public int Id { get; set; }        

        public int RequestId { get; set; }

        public string ResponseData { get; set; }

        public string RequestData { get; set; }

        public int StatusId { get; set; }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            // Because obj is typed object, the overloaded operator does not apply here, so this is
            // a plain reference comparison used as a shortcut.
            if (this == obj)
            {
                return true;
            }

            ProvisioningTargets pt = obj as ProvisioningTargets;
            if (pt == null)
            {
                return false;
            }

            // Two instances with the same Id are equal whatever their data. Two unsaved instances
            // that both still have Id 0 also compare equal.
            return (this.Id == pt.Id); 
        }

        public override int GetHashCode()
        {
            return this.Id;
        }

        public static bool operator ==(ProvisioningTargets a, ProvisioningTargets b)
        {
            if (object.ReferenceEquals(a, null))
            {
                return object.ReferenceEquals(b, null);
            }
            else
            {
                return a.Equals(b);
            }
        }

        public static bool operator !=(ProvisioningTargets a, ProvisioningTargets b)
        {
            if (object.ReferenceEquals(a, null))
            {
                return !object.ReferenceEquals(b, null);
            }
            else
            {
                return !a.Equals(b);
            }
        }

        public override string ToString()
        {
            return this.Id.ToString();
        }
    }
}
