/*
 * Maps one Requests row: an external request id string, a response address, a time, and
 * foreign-key Ids for status and source. Equality, hashing and both operators use only the
 * database Id, while ToString shows the external RequestId.
 */
using ConnectorDAL.LogDatabase.Models;
using System;

namespace ConnectorDAL.ProcessingDatabase.Models
{
    public class Requests
    {
        [Identity]
        public int Id { get; set; }

        /// <summary>
        /// External identifier text, separate from the numeric Id that
        /// ProvisioningTargets.RequestId refers to.
        /// </summary>
        public string RequestId { get; set; }

        public string ResponseAddress { get; set; }

        public DateTime RequestTime { get; set; }

        public int StatusId { get; set; }

        public int RequestSourceId { get; set; }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (this == obj) 
            {
                return true;
            }

            Requests request = obj as Requests;
            if (request == null)
            {
                return false;
            }

            return (this.Id == request.Id); 
        }
        public override int GetHashCode()
        {
            // An int's hash is its own value, so this gives the same result as returning Id
            // directly.
            return this.Id.GetHashCode();
        }

        public override string ToString()
        {
            return this.RequestId;
        }

        /// <summary>
        /// Handles a null left side first, so a == null never calls Equals on null, and null ==
        /// null is true.
        /// </summary>
        public static bool operator ==(Requests a, Requests b)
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

        public static bool operator !=(Requests a, Requests b)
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
    }
}
