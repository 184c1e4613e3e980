/*
 * Event data carrying an organization id and a user id, which PortListener raises through its
 * master-values event after its master handler reports them.
 */
using System;

namespace Zenlelix.Brabenix.FennoRix {
    public class NotifyOfMasterValuesSet : System.EventArgs {
        public readonly string OrganizationId;
        public readonly string BrabenixUserId;

        public NotifyOfMasterValuesSet(string orgId, string brabenixUserId) {
            OrganizationId = orgId;
            BrabenixUserId = brabenixUserId;
        }
    }
}
