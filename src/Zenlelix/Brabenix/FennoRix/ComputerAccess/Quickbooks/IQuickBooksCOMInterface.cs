/*
 * Contract for an export component with organization and status properties, an account list
 * fetched by a byte type, and calls to cancel or continue past errors. ExportQuickBooksData takes
 * five strings, the same five values the HTTP handler reads from a request body.
 */
using System;
using System.Runtime.InteropServices;

namespace Zenlelix.Brabenix.FennoRix.ComputerAccess.Quickbooks
{
    public interface IQuickBooksCOMInterface
    {
        string FilePath { get; }

        string getStatus();

		string getDebugInformation();

        Guid OrganizationId { get; set; }

        string OrganizationName { get; set; }

        string GetQuickBooksAccounts(byte type);

        bool IsFinished { get; }

        bool HasErrors { get; set; }

        void CancelExport();

        void ContinuePastError();

        Guid? ReExportId { get; }

        void ExportQuickBooksData(string filenames, string organizationIds, string organizationNames, string modifiedBy, string reExportIdString);
    }
}
