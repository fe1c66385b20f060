/*
 * Pairs a request with a copy of its provisioning targets. Two collections count as equal when
 * their request ids match, ignoring case.
 */
using ConnectorDAL.ProcessingDatabase.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace ConnectorService.Entities
{
    public class RequestTargetsCollection
    {
        [JsonProperty]
        public Requests Request { get; set; }

        [JsonProperty]
        public List<ProvisioningTargets> ProvisioningTargetsList { get; set; }

        public RequestTargetsCollection(Requests request, IEnumerable<ProvisioningTargets> targets)
        {
            Request = request;
            // Copies the targets into a new list, so later changes to the source sequence don't
            // show here; a null sequence throws ArgumentNullException.
            ProvisioningTargetsList = new List<ProvisioningTargets>(targets);
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;

            if (ReferenceEquals(this, obj)) return true;

            var t = obj as RequestTargetsCollection;
            if (t == null) return false;

            // Equality looks only at RequestId, compared with the invariant culture and ignoring
            // case, so "ab" equals "AB".
            return string.Equals(Request.RequestId, t.Request.RequestId, StringComparison.InvariantCultureIgnoreCase);
        }

        public override int GetHashCode()
        {
            return StringComparer.InvariantCultureIgnoreCase.GetHashCode(Request.RequestId);
        }
    }
}
