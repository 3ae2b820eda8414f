/*
 * Returns the digit in the last character of an identifier, so "slot3" gives 3 and "slot12" gives
 * 2. A non-digit ending or an empty string throws.
 */
using UnityEngine;
using System;
using TordeRel;

public class Identifier {

	// get digit string
	private static string _GetDigitStringFromIdentifier(string identifier)
	{
		return identifier.Substring(identifier.Length - 1);
	}   
	
	// parse digit string as int
	private static int _ParseDigit(string digitString)
	{	
		return Int32.Parse(digitString);
	}
		
	// ParseDigit
	public static int ExtractNumberFromIdentifier(string identifier)
	{	
		return _ParseDigit(_GetDigitStringFromIdentifier(identifier));
	}
}
