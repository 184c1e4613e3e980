// Stand-in for a QuickBooks company file: a plain UTF-8 text file of tab-separated lines,
//   Account<TAB><type, an ENAccountType name without "at", e.g. Bank><TAB><full name>
//   Class<TAB><full name>
//   Vendor<TAB><name>
//   JournalEntry<TAB><reference number><TAB><yyyy-MM-dd>
//   Debit|Credit<TAB><account><TAB><amount><TAB><class><TAB><vendor><TAB><memo>
// ('#' lines are comments). Journal entries added through the QBFC stand-in are appended to it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace Interop.QBFC8
{
	internal class CompanyFile
	{
		private const int E_FAIL = unchecked((int)0x80004005);

		private readonly string _path;
		public readonly List<KeyValuePair<string, ENAccountType>> Accounts = new List<KeyValuePair<string, ENAccountType>>();
		public readonly List<string> Classes = new List<string>();
		public readonly List<string> Vendors = new List<string>();

		private CompanyFile(string path)
		{
			_path = path;
		}

		public static CompanyFile Open(string path)
		{
			if (string.IsNullOrEmpty(path) || !File.Exists(path))
			{
				throw new COMException("Could not open the QuickBooks company file: the file \"" + path + "\" does not exist.", E_FAIL);
			}
			CompanyFile company = new CompanyFile(path);
			foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
			{
				string[] fields = line.Split('\t');
				switch (fields[0])
				{
					case "Account":
						company.Accounts.Add(new KeyValuePair<string, ENAccountType>(fields[2], (ENAccountType)Enum.Parse(typeof(ENAccountType), "at" + fields[1])));
						break;
					case "Class":
						company.Classes.Add(fields[1]);
						break;
					case "Vendor":
						company.Vendors.Add(fields[1]);
						break;
				}
			}
			return company;
		}

		/// <summary>
		/// Checks the entry as QuickBooks would (known account, class and vendor on every line,
		/// debits equal to credits) and appends it to the file; answers the failure, or null.
		/// </summary>
		public string AddJournalEntry(QBJournalEntryAdd entry)
		{
			if (entry.Lines.Count == 0 || entry.TxnDate.Value == null)
			{
				return "A journal entry needs a date and at least one line.";
			}
			StringBuilder text = new StringBuilder();
			text.Append("JournalEntry\t" + entry.RefNumber.Value + "\t" + entry.TxnDate.Value.Value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + "\n");
			decimal balance = 0;
			foreach (QBJournalLine line in entry.Lines)
			{
				string account = line.AccountRef.Name.Value;
				if (!Accounts.Any(a => a.Key == account))
				{
					return "There is no account \"" + account + "\" in the company file.";
				}
				if (!string.IsNullOrEmpty(line.ClassRef.Name.Value) && !Classes.Contains(line.ClassRef.Name.Value))
				{
					return "There is no class \"" + line.ClassRef.Name.Value + "\" in the company file.";
				}
				if (!string.IsNullOrEmpty(line.EntityRef.Name.Value) && !Vendors.Contains(line.EntityRef.Name.Value))
				{
					return "There is no vendor \"" + line.EntityRef.Name.Value + "\" in the company file.";
				}
				decimal amount = Math.Round((decimal)(line.Amount.Value ?? 0), 2);
				balance += line.IsCredit ? -amount : amount;
				text.Append((line.IsCredit ? "Credit" : "Debit") + "\t" + account + "\t" + amount.ToString("0.00", CultureInfo.InvariantCulture)
					+ "\t" + line.ClassRef.Name.Value + "\t" + line.EntityRef.Name.Value + "\t" + line.Memo.Value + "\n");
			}
			if (balance != 0)
			{
				return "The journal entry is not in balance: debits and credits differ by " + balance.ToString(CultureInfo.InvariantCulture) + ".";
			}
			string existing = File.ReadAllText(_path, Encoding.UTF8);
			if (existing.Length > 0 && !existing.EndsWith("\n"))
			{
				text.Insert(0, "\n");
			}
			File.AppendAllText(_path, text.ToString(), Encoding.UTF8);
			return null;
		}
	}
}
