/*
 * A log message pairs its text with a type of Info, Warning or Error.
 */
using UnityEngine;


namespace InControl
{
	public struct LogMessage
	{
		public LogMessageType type;
		public string text;
	}


	public enum LogMessageType
	{
		Info,
		Warning,
		Error
	}
}
