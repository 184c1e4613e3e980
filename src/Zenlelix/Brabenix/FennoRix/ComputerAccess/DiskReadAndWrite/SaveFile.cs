using System;
using System.IO;
using System.Text;

namespace Zenlelix.Brabenix.FennoRix.ComputerAccess.DiskReadAndWrite
{
	/// <remarks>
	///	Interface for saving a file to a computer's hard drive or network drive
	/// </remarks>
	public class SaveFile: BaseAccess, ISaveFile
	{
		//Constructor
		public SaveFile()
		{
			// Properties start as empty strings rather than null, so Save with no Filename set
			// reports through Status instead of failing.
			Status = "";
			Data = "";
			Filename = "";
		}

		//Properties

		/// <remarks>
		/// The name of the file to save.
		/// </remarks>
		public string Filename{get;set;}


		/// <remarks>
		/// The data to be saved to the file.
		/// </remarks>
		public string Data{get;set;}

		/// <remarks>
		/// Gets the status of the last save attempt.
		/// </remarks>
		public string Status{get;set;}


		//Methods

		/// <remarks>
		/// Determines whether the <see cref="SaveFile" /> can execute.
		/// </remarks>
		public bool CanExecute()
		{
			return true;
		}

		/// <remarks>
		/// Saves the file.
		/// </remarks>
		public void Save()
		{
			try{
				//if there is a file name, good
				if(!string.IsNullOrEmpty(Filename))
				{
					//write out the data to the file
					using(StreamWriter file = new StreamWriter(Filename,false,Encoding.UTF8))
					{
						// Append is false, so an existing file is overwritten. With Encoding.UTF8,
						// StreamWriter writes a byte order mark at the start of the file.
						file.Write(Data);
						file.Flush();
						file.Close();
					}
					Status = "Saved Successfully";
				}
				else//there is no file name
				{
					Status = "Filename not assigned, cannot save";
					DebugMessage = Status;
				}
			}catch(Exception e){

				// Status and DebugMessage both get the full exception text before the exception is
				// rethrown to the caller.
				Status = e.ToString();
				DebugMessage = e.ToString();
				throw e;
			}
		}
	}
}
