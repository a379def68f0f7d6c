/*
 * Reads component settings from the local machine registry and turns question-type codes into
 * display names. GetCacheEnabled and GetRessourceDir each open a key under HKLM and fall back to
 * false or null when the key is missing. GetQuestionType passes non-numeric input through
 * unchanged and sends digit-only input to TranslateQuestionType.
 */
using System;
using Microsoft.Win32;
using System.Text.RegularExpressions;

namespace Zenleza.OC.Interview
{
	internal class Globals
	{
		/// <summary>
		/// Returns weither the cache has been enabled
		/// </summary>
		public static bool GetCacheEnabled()
		{
			RegistryKey key = Registry.LocalMachine.OpenSubKey(@"Software\Zenleza\Interview Component\1.0");
			if (key == null)
			{
				return false;
			}
			// A missing EnableCache value defaults to 0, so only a stored value of exactly 1
			// enables the cache; 2 or -1 read as disabled.
			int enabled = (int)key.GetValue("EnableCache", 0);
			return (enabled == 1);
		}

		/// <summary>
		/// Returns the OC resource directory
		/// </summary>
		public static string GetRessourceDir()
		{
			RegistryKey key = Registry.LocalMachine.OpenSubKey(@"Software\Zenleza\OC\Common");
			if (key == null)
			{
				return null;
			}
			return (string)key.GetValue("RessourceDir",null);
		}

		public static string GetQuestionType(string source)
		{
			// Only strings made entirely of ASCII digits match, so "7" and "07" both go to
			// translation and give "Integer", while "Text" or "7a" are returned as they are.
			Regex numereric = new Regex(@"^[0-9]+$");
			if (numereric.IsMatch(source))
			{
				return TranslateQuestionType(source);
			}
			else
			{
				return source;
			}
		}

		private static string TranslateQuestionType(string source)
		{
			// Digit-only input can still exceed the int range, and then int.Parse throws
			// OverflowException.
			int questionType = int.Parse(source);

			switch (questionType)
			{
				case 1: 
					return "Symbolic";
				case 2: 
					return "Numeric";
				case 3: 
					return "Text";
				case 4: 
					return "Password";
				case 5: 
					return "TextArea";
				case 6: 
					return "Date";
				case 7: 
					return "Integer";
				case 8: 
					return "Boolean";
				case 9: 
					return "MultiSelect";
				case 10: 
					return "Table Element";
				case 11: 
					return "Table Definition";
				case 12: 
					return "Display Header";
				case 13: 
					return "Display Link";
				case 14: 
					return "Display Line";
				case 15: 
					return "Email";
				case 16: 
					return "Image";
				case 17: 
					return "HiddenText";
				case 18: 
					return "HelpText";
				case 19: 
					return "Display Text";
				case 20: 
					return "DisplayVariable";
				case 21: 
					return "CPRNumber";
				case 22: 
					return "Button";
				case 23: 
					return "Group";
				case 24: 
					return "SubGroup";
				case 25 : 
					return "PDF_Link";
				case 26 :
					return "IFrame";
				case 27 :
					return "SignApplet";
				case 28 :
					return "CodePicker";
				case 29 :
					return "FileStore";
				// Codes outside 1 to 29, including "0" or "00", end here with an
				// ArgumentException.
				default : 
					throw new ArgumentException("Invalid question type");
			}
		}
    }
}
