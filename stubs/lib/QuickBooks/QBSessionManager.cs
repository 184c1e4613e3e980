// Stand-in for QuickBooks and its QBFC 8 COM library, which can't be had here (and Mono has no
// COM): a managed session manager implementing the QBFC8 interfaces the program calls, working on
// the stand-in's plain company file (CompanyFile.cs). A local connection opens the file it is
// given; an online connection (ctRemoteQBOE) opens the file named by the appSetting
// QuickBooksOnlineCompanyFile.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Runtime.InteropServices;

namespace Interop.QBFC8
{
	public class QBSessionManager : IQBSessionManager
	{
		private const int E_FAIL = unchecked((int)0x80004005);

		private bool _connected;
		private ENConnectionType _connectionType;
		private CompanyFile _company;

		/// <summary>
		/// The app ID and name are ignored here. QuickBooks itself shows the name when it asks the
		/// user to authorize the application.
		/// </summary>
		public void OpenConnection2(string appID, string appName, ENConnectionType connType)
		{
			if (_connected)
			{
				throw new COMException("A connection to QuickBooks is already open.", E_FAIL);
			}
			_connectionType = connType;
			_connected = true;
		}

		public void BeginSession(string qbFile, ENOpenMode openMode)
		{
			if (!_connected)
			{
				throw new COMException("OpenConnection must be called before BeginSession.", E_FAIL);
			}
			if (_company != null)
			{
				throw new COMException("A QuickBooks session is already open.", E_FAIL);
			}
			// The open mode is ignored in this stub. QuickBooks honours single-user and multi-user
			// modes.
			_company = CompanyFile.Open(_connectionType == ENConnectionType.ctRemoteQBOE
				? ConfigurationManager.AppSettings["QuickBooksOnlineCompanyFile"] : qbFile);
		}

		public IMsgSetRequest CreateMsgSetRequest(string country, short qbXMLMajorVersion, short qbXMLMinorVersion)
		{
			// Country and qbXML version are ignored here, so any version is accepted. QBFC builds
			// the request set for the version it is given.
			return new QBMsgSetRequest();
		}

		public IMsgSetResponse DoRequests(IMsgSetRequest request)
		{
			if (_company == null)
			{
				throw new COMException("There is no open QuickBooks session.", E_FAIL);
			}
			QBMsgSetRequest requestSet = (QBMsgSetRequest)request;
			QBMsgSetResponse responseSet = new QBMsgSetResponse();
			foreach (object rq in requestSet.Requests)
			{
				QBResponse response = Answer(rq);
				responseSet.Responses.Add(response);
				if (response.StatusCode != 0 && requestSet.OnError != ENRqOnError.roeContinue)
				{
					break;
				}
			}
			return responseSet;
		}

		private QBResponse Answer(object rq)
		{
			// A query that finds nothing answers status 0 with an empty list in this stub.
			// QuickBooks answers status 1 with no Detail.
			if (rq is QBAccountQuery)
			{
				List<ENAccountType> types = ((QBAccountQuery)rq).Types;
				return new QBResponse(new QBRetList(_company.Accounts.Where(a => types.Count == 0 || types.Contains(a.Value)).Select(a => a.Key)));
			}
			if (rq is QBClassQuery)
			{
				return new QBResponse(new QBRetList(_company.Classes));
			}
			if (rq is QBVendorQuery)
			{
				return new QBResponse(new QBRetList(_company.Vendors));
			}
			string failure = _company.AddJournalEntry((QBJournalEntryAdd)rq);
			// Every failed add reports code 3000 here. QuickBooks gives different codes for
			// different errors.
			return failure == null ? new QBResponse(null) : new QBResponse(3000, failure);
		}

		public void EndSession()
		{
			_company = null;
		}

		public void CloseConnection()
		{
			_company = null;
			_connected = false;
		}
	}

	internal class QBMsgSetRequest : IMsgSetRequest, IAttributesRqSet
	{
		public readonly List<object> Requests = new List<object>();

		public IAttributesRqSet Attributes { get { return this; } }

		public ENRqOnError OnError { get; set; }

		public IAccountQuery AppendAccountQueryRq() { return Append(new QBAccountQuery()); }

		public IClassQuery AppendClassQueryRq() { return Append(new QBClassQuery()); }

		public IVendorQuery AppendVendorQueryRq() { return Append(new QBVendorQuery()); }

		public IJournalEntryAdd AppendJournalEntryAddRq() { return Append(new QBJournalEntryAdd()); }

		private T Append<T>(T rq)
		{
			Requests.Add(rq);
			return rq;
		}
	}

	internal class QBMsgSetResponse : IMsgSetResponse, IResponseList
	{
		public readonly List<QBResponse> Responses = new List<QBResponse>();

		public IResponseList ResponseList { get { return this; } }

		public IResponse GetAt(int index) { return Responses[index]; }

		public int Count { get { return Responses.Count; } }
	}

	internal class QBResponse : IResponse
	{
		public QBResponse(IQBBase detail)
		{
			Detail = detail;
			StatusMessage = "Status OK";
		}

		public QBResponse(int statusCode, string statusMessage)
		{
			StatusCode = statusCode;
			StatusMessage = statusMessage;
		}

		public int StatusCode { get; private set; }

		public string StatusMessage { get; private set; }

		public IQBBase Detail { get; private set; }
	}

	/// <summary>An account, class or vendor list answered by a query.</summary>
	internal class QBRetList : IAccountRetList, IClassRetList, IVendorRetList
	{
		private readonly List<QBRet> _items;

		public QBRetList(IEnumerable<string> names)
		{
			_items = names.Select(name => new QBRet(name)).ToList();
		}

		public int Count { get { return _items.Count; } }

		IAccountRet IAccountRetList.GetAt(int index) { return _items[index]; }

		IClassRet IClassRetList.GetAt(int index) { return _items[index]; }

		IVendorRet IVendorRetList.GetAt(int index) { return _items[index]; }
	}

	internal class QBRet : IAccountRet, IClassRet, IVendorRet
	{
		private readonly QBString _name = new QBString();

		public QBRet(string name)
		{
			_name.SetValue(name);
		}

		/// <summary>
		/// Name and FullName give the same string here. In QuickBooks a subaccount's Name is only
		/// its last part, and its FullName is the colon-joined path.
		/// </summary>
		public IQBStringType FullName { get { return _name; } }

		public IQBStringType Name { get { return _name; } }
	}

	internal class QBAccountQuery : IAccountQuery, IORAccountListQuery, IAccountListFilter, IENAccountTypeList
	{
		public readonly List<ENAccountType> Types = new List<ENAccountType>();

		public IORAccountListQuery ORAccountListQuery { get { return this; } }

		public IAccountListFilter AccountListFilter { get { return this; } }

		public IENAccountTypeList AccountTypeList { get { return this; } }

		public void Add(ENAccountType addValue) { Types.Add(addValue); }
	}

	internal class QBClassQuery : IClassQuery { }

	internal class QBVendorQuery : IVendorQuery { }

	internal class QBJournalEntryAdd : IJournalEntryAdd, IORJournalLineList
	{
		public readonly QBDate TxnDate = new QBDate();
		public readonly QBString RefNumber = new QBString();
		public readonly List<QBJournalLine> Lines = new List<QBJournalLine>();

		IQBDateType IJournalEntryAdd.TxnDate { get { return TxnDate; } }

		IQBStringType IJournalEntryAdd.RefNumber { get { return RefNumber; } }

		public IORJournalLineList ORJournalLineList { get { return this; } }

		public IORJournalLine Append()
		{
			QBJournalLine line = new QBJournalLine();
			Lines.Add(line);
			return line;
		}
	}

	/// <summary>One journal line; reaching it as the credit line makes it one.</summary>
	internal class QBJournalLine : IORJournalLine, IJournalDebitLine, IJournalCreditLine
	{
		public bool IsCredit;
		public readonly QBRef AccountRef = new QBRef(), EntityRef = new QBRef(), ClassRef = new QBRef();
		public readonly QBAmount Amount = new QBAmount();
		public readonly QBString Memo = new QBString();

		public IJournalDebitLine JournalDebitLine { get { IsCredit = false; return this; } }

		public IJournalCreditLine JournalCreditLine { get { IsCredit = true; return this; } }

		IQBBaseRef IJournalDebitLine.AccountRef { get { return AccountRef; } }
		IQBAmountType IJournalDebitLine.Amount { get { return Amount; } }
		IQBStringType IJournalDebitLine.Memo { get { return Memo; } }
		IQBBaseRef IJournalDebitLine.EntityRef { get { return EntityRef; } }
		IQBBaseRef IJournalDebitLine.ClassRef { get { return ClassRef; } }
		IQBBaseRef IJournalCreditLine.AccountRef { get { return AccountRef; } }
		IQBAmountType IJournalCreditLine.Amount { get { return Amount; } }
		IQBStringType IJournalCreditLine.Memo { get { return Memo; } }
		IQBBaseRef IJournalCreditLine.EntityRef { get { return EntityRef; } }
		IQBBaseRef IJournalCreditLine.ClassRef { get { return ClassRef; } }
	}

	internal class QBRef : IQBBaseRef
	{
		public readonly QBString Name = new QBString();

		public IQBStringType FullName { get { return Name; } }
	}

	internal class QBString : IQBStringType
	{
		public string Value;

		public void SetValue(string val) { Value = val; }

		public string GetValue() { return Value; }
	}

	internal class QBAmount : IQBAmountType
	{
		public double? Value;

		public void SetValue(double val) { Value = val; }
	}

	internal class QBDate : IQBDateType
	{
		public DateTime? Value;

		public void SetValue(DateTime val) { Value = val; }
	}
}
