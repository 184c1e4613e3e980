using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

namespace FennoRix.Tests
{
	public class QuickBooksTests : IDisposable, IClassFixture<ServicesStandIn>
	{
		private readonly Portal _portal = new Portal();
		private readonly ServicesStandIn _service;
		private readonly string _company1, _company2;

		public QuickBooksTests(ServicesStandIn service)
		{
			_service = service;
			_company1 = CompanyFile("Account\tBank\tChecking\nAccount\tBank\tSavings\nAccount\tIncome\tSales\nAccount\tIncome\tSales:Services\n"
				+ "Account\tAccountsPayable\tAccounts Payable\nClass\tStore 1\nClass\tStore 2\nVendor\tAcme Supply\nVendor\tBolt Co\n");
			_company2 = CompanyFile("Account\tBank\tOperating\nAccount\tIncome\tRetail Sales\nClass\tDowntown\n");
			Send("SetFinancialExportServiceEndpointAddress", "financialExportServiceEndpointAddress=" + _service.Url("FinancialExportService.asmx"));
		}

		public void Dispose()
		{
			_portal.Dispose();
		}

		private string Send(string function, string body = null)
		{
			return _portal.Send("QuickBooksInterface/" + function, body);
		}

		private string Financial(string file)
		{
			return Path.Combine(_service.Folder, "financial", file);
		}

		private string CompanyFile(string text)
		{
			string path = Path.Combine(_service.Folder, Guid.NewGuid() + ".qbw");
			File.WriteAllText(path, text);
			return path;
		}

		private static string[] JournalEntries(string company)
		{
			return File.ReadAllLines(company).Where(line => !line.StartsWith("Account") && !line.StartsWith("Class") && !line.StartsWith("Vendor")).ToArray();
		}

		/// <summary>An organisation of the service: its export lines and its mapping.</summary>
		private Guid Organization(string exports, string mapping)
		{
			Guid id = Guid.NewGuid();
			Directory.CreateDirectory(Financial(id.ToString()));
			File.WriteAllText(Financial(id + "/exports.txt"), exports);
			File.WriteAllText(Financial(id + "/mapping.txt"), mapping);
			return id;
		}

		private void Export(string files, string ids, string names, string reExportId = "")
		{
			Assert.Equal("Success!", Send("ExportQuickBooksData", "filenames=" + files + "\norganizationIds=" + ids + "\norganizationNames=" + names
				+ "\nmodifiedBy=tester\nreExportId=" + reExportId));
		}

		private void WaitFor(string function, string answer = "True")
		{
			for (int i = 0; i < 300 && Send(function) != answer; i++)
			{
				Thread.Sleep(100);
			}
			Assert.Equal(answer, Send(function));
		}

		[Fact]
		public void ConnectsToACompanyFilePickedInTheDialog()
		{
			Assert.Equal("True", Send("CanExecute"));
			Assert.Equal("True", Send("CanLoadAssembly"));
			Assert.Equal("True", Send("GetQuickBooksFilename"));
			Assert.Equal("True", Send("IsGettingFile"));
			Portal.AnswerFileDialog(_company1);
			WaitFor("IsGettingFile", "False");
			Assert.Equal(_company1, Send("GetFilePath"));

			Assert.Contains("QuickBooks company file does not exist", Send("OpenLocalConnection", "filename=" + _company1 + ".missing"));
			Assert.Equal("True", Send("OpenLocalConnection", "filename=" + _company1));
			Assert.Contains("QuickBooks session already open", Send("OpenLocalConnection", "filename=" + _company1));
			Assert.Equal("Success!", Send("CloseConnection"));
			Assert.Equal("True", Send("OpenLocalConnection", "filename=" + _company2));
			Assert.Equal("Success!", Send("CloseConnection"));
		}

		[Fact]
		public void ListsTheCompanyFilesAccountsVendorsAndClasses()
		{
			Assert.Equal("True", Send("OpenLocalConnection", "filename=" + _company1));
			Assert.Equal("Checking;Savings;", Send("GetQuickBooksAccounts", "type=2"));
			Assert.Equal("Sales;Sales:Services;", Send("GetQuickBooksAccounts", "type=8"));
			Assert.Equal("", Send("GetQuickBooksAccounts", "type=4"));
			Assert.Equal("Acme Supply;Bolt Co;", Send("GetQuickBooksVendors"));
			Assert.Equal("Store 1;Store 2;", Send("GetQuickBooksClasses"));
			Assert.Equal("Success!", Send("CloseConnection"));
		}

		[Fact]
		public void ExportsEachOrganizationsJournalsIntoItsCompanyFile()
		{
			Guid store1 = Organization("10000000-0000-0000-0000-000000000001\t2024-01-31\tCASH\tS1\t\t150.00\tJanuary\n"
				+ "10000000-0000-0000-0000-000000000001\t2024-01-31\tSALES\tS1\t\t-100.00\tJanuary\n"
				+ "10000000-0000-0000-0000-000000000001\t2024-01-31\tAP\t\tACME\t-50.00\tJanuary\n",
				"CASH=Checking\nSALES=Sales\nAP=Accounts Payable\nS1=Store 1\nACME=Acme Supply\n");
			Guid store2 = Organization("20000000-0000-0000-0000-000000000001\t2024-02-29\tCASH\t\t\t42.5\tFebruary\n"
				+ "20000000-0000-0000-0000-000000000001\t2024-02-29\tSALES\t\t\t-42.5\tFebruary\n",
				"CASH=Operating\nSALES=Retail Sales\n");
			Export(_company1 + ";" + _company2, store1 + ";" + store2, "Store One;Store Two");
			WaitFor("IsFinished");
			Assert.Equal("Export finished", Send("GetStatus"));
			Assert.Equal("Store Two", Send("OrganizationName"));
			Assert.Equal("False", Send("HasErrors"));
			Assert.Equal(new[] { "JournalEntry\t1\t2024-01-31", "Debit\tChecking\t150.00\tStore 1\t\tJanuary",
				"Credit\tSales\t100.00\tStore 1\t\tJanuary", "Credit\tAccounts Payable\t50.00\t\tAcme Supply\tJanuary" }, JournalEntries(_company1));
			Assert.Equal(new[] { "JournalEntry\t1\t2024-02-29", "Debit\tOperating\t42.50\t\t\tFebruary",
				"Credit\tRetail Sales\t42.50\t\t\tFebruary" }, JournalEntries(_company2));
		}

		[Fact]
		public void AJournalIsExportedOnceUnlessAskedForAgainByItsReExportId()
		{
			Guid store = Organization("30000000-0000-0000-0000-000000000001\t2024-03-01\tCASH\t\t\t7\tOne\n30000000-0000-0000-0000-000000000001\t2024-03-01\tSALES\t\t\t-7\tOne\n"
				+ "30000000-0000-0000-0000-000000000002\t2024-03-02\tCASH\t\t\t9\tTwo\n30000000-0000-0000-0000-000000000002\t2024-03-02\tSALES\t\t\t-9\tTwo\n",
				"CASH=Checking\nSALES=Sales\n");
			Export(_company1, store.ToString(), "Store");
			WaitFor("IsFinished");
			Assert.Equal(6, JournalEntries(_company1).Length);
			Export(_company1, store.ToString(), "Store");
			WaitFor("IsFinished");
			Assert.Equal(6, JournalEntries(_company1).Length);
			Export(_company1, store.ToString(), "Store", "30000000-0000-0000-0000-000000000002");
			WaitFor("IsFinished");
			Assert.Equal(new[] { "JournalEntry\t3\t2024-03-02", "Debit\tChecking\t9.00\t\t\tTwo", "Credit\tSales\t9.00\t\t\tTwo" }, JournalEntries(_company1).Skip(6));
		}

		[Fact]
		public void AnUnmappedAccountStopsTheExportUntilContinuedOrCancelled()
		{
			string exports = "40000000-0000-0000-0000-000000000001\t2024-04-01\tCASH\t\t\t5\tGift card\n40000000-0000-0000-0000-000000000001\t2024-04-01\tGIFT\t\t\t-5\tGift card\n"
				+ "40000000-0000-0000-0000-000000000002\t2024-04-02\tCASH\t\t\t8\tSale\n40000000-0000-0000-0000-000000000002\t2024-04-02\tSALES\t\t\t-8\tSale\n";
			Guid store = Organization(exports, "CASH=Checking\nSALES=Sales\n");
			Guid other = Organization(exports.Replace("40000000", "50000000"), "CASH=Operating\nSALES=Retail Sales\n");
			string log = Financial("errors.log");

			Export(_company1 + ";" + _company2, store + ";" + other, "Store;Other");
			WaitFor("HasErrors");
			Assert.Equal("Error exporting Store: No QuickBooks account is mapped to account code GIFT", Send("GetStatus"));
			Assert.Contains("account code GIFT", Send("GetDebugInformation"));
			Assert.Contains("Organization: Store (" + store + ")", File.ReadAllText(log));
			Assert.Empty(JournalEntries(_company1));
			Assert.Equal("Success!", Send("ContinuePastError"));
			WaitFor("HasErrors");
			Assert.Equal("Other", Send("OrganizationName"));
			Assert.Equal("False", Send("IsFinished"));
			Assert.Equal("JournalEntry\t1\t2024-04-02", JournalEntries(_company1).Single(line => line.StartsWith("JournalEntry")));
			Assert.Equal("Success!", Send("CancelExport"));
			WaitFor("IsFinished");
			Assert.Equal("Export cancelled", Send("GetStatus"));
			Assert.Empty(JournalEntries(_company2));
			Assert.Equal(2, File.ReadAllLines(log).Count(line => line.Contains("Organization: ")));
		}
	}
}
