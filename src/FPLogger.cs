/*
 * Static Log, LogError and Assert methods with empty bodies, so calls produce no output.
 */
using UnityEngine;
using DRAVAVAN.Frontpage.Data.Constants;

public static class FPLogger {

	public static void Log (string msg, string logColor = "#0080ff")
	{	
	}

	public static void LogError(string msg)
	{
	}

	public static void Assert( bool condition, string msg )
	{
	}

}
