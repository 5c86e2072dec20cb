/*
 * Appends timestamped lines to a text file when logging is enabled, and formats arrays as strings
 * for use in such messages. Each Write call opens the file, creating it if absent, writes one
 * entry and closes it, so no handle is held between calls. The two-argument Write does the work,
 * and the one-argument form passes no delimiter.
 */
using System;
using System.IO;

namespace wsSubjectDirectory3
{
	public class Logger
	{
		private string mLogFile;
		private bool mLogging;

		public Logger(string	aFile,
                      bool		aLogging)
		{
			mLogFile = aFile;
			mLogging = aLogging;
		}

		public void Write(string aMsg)
		{
			Write(aMsg, false);
		}

		public void Write(string aMsg, bool aWithDelimiter)
		{
			// When logging was disabled at construction, every call returns without touching the
			// file.
			if (mLogging)
			{
				FileStream logFileStream	= null;
				StreamWriter logWriter		= null;
				
				try
				{
					if (!File.Exists(mLogFile))
						logFileStream = File.Create(mLogFile);
					else
						logFileStream = new FileStream(mLogFile, FileMode.Append, FileAccess.Write);

					logWriter = new StreamWriter(logFileStream);
					logWriter.Write(DateTime.Now.ToString());
					logWriter.Write("    ");
					logWriter.Write(aMsg);
					logWriter.Write(logWriter.NewLine);

					// The dashed line follows the entry and separates it from whatever is logged
					// next.
					if (aWithDelimiter)
					{
						logWriter.Write("--------------------------------------------------------------------------------------");
						logWriter.Write(logWriter.NewLine);
					}
				}
				finally
				{
					if (logWriter != null)
						logWriter.Close();
					if (logFileStream != null)
						logFileStream.Close();			
				}
			}
		}

		public string ArrayToString(object[] array)
		{
			if (array == null)
				return "null";
			else
			{	
				string toReturn = array.GetType().ToString() + "{";

				// Items are joined with no separator, so {1, "a", null} gives
				// "System.Object[]{1anull}".
				foreach (object item in array) 
					toReturn = toReturn + (item == null ? "null" : item.ToString());

				toReturn = toReturn + "}";
				return toReturn;
			}
		}
		
		public string ArrayToString(int[] array)
		{
			if (array == null)
				return "null";
			else
			{	
				string toReturn = "int[] {";
				
				// Digits of neighbouring items run together, so {1, 23} becomes "int[] {123}".
				foreach (int item in array) 
					toReturn = toReturn + item.ToString();
				
				toReturn = toReturn + "}";
				return toReturn;
			}
		}
		
		public string ArrayToString(long[] array)
		{
			if (array == null)
				return "null";
			else
			{	
				string toReturn = "long[] {";
				
				foreach (long item in array) 
					toReturn = toReturn + item.ToString();
				
				toReturn = toReturn + "}";
				return toReturn;
			}
		}
	}
}
