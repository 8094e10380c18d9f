/*
 * Numeric leaf of the expression tree. parse reads a run of digits with at most one decimal point
 * from the start of the text, stores it as a double and returns the rest. evaluate returns that
 * stored number whatever the variables table holds.
 */
using System;
using System.Collections;
namespace DynamicFormula
{
	/// <summary>
	/// Summary description for Value.
	/// </summary>
	internal class Value : FormulaObject
	{
		double value;
		public Value()
		{
		}
		#region FormulaObject Members

		public string parse(string s)
		{
			s = s.Trim();
			int counter = 0;
			string valueString = "";
			bool hasDecimal = false;
			// Stops at the first character that is neither a digit nor a dot, so "12.5 x" yields
			// 12.5 and returns "x".
			while (counter < s.Length) 
			{
				if (s[counter].Equals('0')) 
				{
					valueString += s[counter];
				}

				else if (s[counter].Equals('1')) 
				{
					valueString += s[counter];
				}

				else if (s[counter].Equals('2')) 
				{
					valueString += s[counter];
				}

				else if (s[counter].Equals('3')) 
				{
					valueString += s[counter];
				}

				else if (s[counter].Equals('4')) 
				{
					valueString += s[counter];
				}

				else if (s[counter].Equals('5')) 
				{
					valueString += s[counter];
				}

				else if (s[counter].Equals('6')) 
				{
					valueString += s[counter];
				}

				else if (s[counter].Equals('7')) 
				{
					valueString += s[counter];
				}

				else if (s[counter].Equals('8')) 
				{
					valueString += s[counter];
				}

				else if (s[counter].Equals('9')) 
				{
					valueString += s[counter];
				}
				else if (s[counter].Equals('.')) 
				{
					// A second dot, as in "1.2.3", throws.
					if (!hasDecimal) 
					{
						hasDecimal = true;
						valueString += s[counter];
					}
					else 
					{
						throw new Exception("A Value can only have one .");
					}
				}
				else  
				{
					break;
				}
        	
				counter +=1 ;
			}
			// The invariant culture keeps "." as the decimal separator whatever the machine's
			// locale.
			value = Double.Parse(valueString, System.Globalization.CultureInfo.InvariantCulture);	
			return s.Substring(counter).Trim();
		}

		public double evaluate(Hashtable variables)
		{
			return this.value;
		}

		public bool nextIs(string s)
		{
			s = s.Trim();
			// A number must start with a digit; a leading dot is not recognised.
			if (s.StartsWith("0") || s.StartsWith("1") || s.StartsWith("2") || s.StartsWith("3") || s.StartsWith("4") || s.StartsWith("5") || s.StartsWith("6") || s.StartsWith("7") || s.StartsWith("8") || s.StartsWith("9")) 
			{
				return true;
			}
			return false;

		}

		public ArrayList getVariableNames()
		{
			// Constants contribute no names, so a fresh empty list is returned.
			return new ArrayList();
		}
		#endregion
	}
}
