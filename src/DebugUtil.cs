/*
 * Debug-only checks: the first logs an error and the second throws the given exception. Because of
 * Conditional("DEBUG"), calls and the evaluation of their arguments are removed when DEBUG is not
 * defined.
 */
using System;
using UnityEngine;
using System.Diagnostics;

public static class DebugUtil
{
	[Conditional("DEBUG")]
	public static void Assert(bool condition, string message = "Assertion failure!")
	{
		if (!condition)
		{
			UnityEngine.Debug.LogError(message);			
		}
	}
	
	[Conditional("DEBUG")]
	public static void Assert(bool _condition, Exception _ex)
	{
		if (!_condition)
		{
			throw _ex;
		}
	}

	
}
