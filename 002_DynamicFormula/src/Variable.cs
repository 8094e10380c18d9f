/*
 * Named leaf of the expression tree. parse collects a run of lowercase letters and underscores
 * into variableName and returns the text after it. evaluate looks that name up in the caller's
 * Hashtable, and getVariableNames reports it so Formula can list what must be supplied.
 */
using System;
using System.Collections;
namespace DynamicFormula
{
	/// <summary>
	/// Summary description for Variable.
	/// </summary>
	internal class Variable : FormulaObject
	{
		/// <summary>
		/// Starts empty and parse appends to it, so each parse needs a fresh instance; the callers
		/// here create one each time.
		/// </summary>
		string variableName = "";
		public Variable()
		{
		}
		#region FormulaObject Members

		public string parse(string s)
		{
			s = s.Trim();
			int counter = 0;
			// Reads until the first character that is not a lowercase letter or underscore; "x_y
			// 2" gives the name x_y and returns "2".
			while (counter < s.Length) 
			{
				if (s[counter].Equals('_')) {
					variableName += s[counter];
				}

				else if (s[counter].Equals('a')) {
					variableName += s[counter];
				}

				else if (s[counter].Equals('b')) {
					variableName += s[counter];
				}

				else if (s[counter].Equals('c')) {
					variableName += s[counter];
				}

				else if (s[counter].Equals('d')) {
					variableName += s[counter];
				}

				else if (s[counter].Equals('e')) {
					variableName += s[counter];
				}

				else if (s[counter].Equals('f')) {
					variableName += s[counter];
				}

				else if (s[counter].Equals('g')) {
					variableName += s[counter];
				}

				else if (s[counter].Equals('h')) {
					variableName += s[counter];
				}

				else if (s[counter].Equals('i')) {
					variableName += s[counter];
				}
        	
				else if (s[counter].Equals('j')) {
					variableName += s[counter];
				}

				else if (s[counter].Equals('k')) {
					variableName += s[counter];
				}

				else if (s[counter].Equals('l')) {
					variableName += s[counter];
				}

				else if (s[counter].Equals('m')) {
					variableName += s[counter];
				}

				else if (s[counter].Equals('n')) {
					variableName += s[counter];
				}

				else if (s[counter].Equals('o')) {
					variableName += s[counter];
				}

				else if (s[counter].Equals('p')) {
					variableName += s[counter];
				}

				else if (s[counter].Equals('q')) {
					variableName += s[counter];
				}

				else if (s[counter].Equals('r')) {
					variableName += s[counter];
				}

				else if (s[counter].Equals('s')) {
					variableName += s[counter];
				}

				else if (s[counter].Equals('t')) {
					variableName += s[counter];
				}

				else if (s[counter].Equals('u')) {
					variableName += s[counter];
				}

				else if (s[counter].Equals('v')) {
					variableName += s[counter];
				}

				else if (s[counter].Equals('w')) {
					variableName += s[counter];
				}

				else if (s[counter].Equals('x')) {
					variableName += s[counter];
				}

				else if (s[counter].Equals('y') || s[counter].Equals('z') ) {
					variableName += s[counter];
				}
				else  {
					break;
				}
				counter += 1;
			}
			
			
			return s.Substring(counter).Trim();

		}

		public double evaluate(Hashtable variables)
		{
			// Keys must match exactly, and because ToPrefix lowercases the formula, the table
			// needs lowercase names. A missing name throws.
			if (variables.Contains(variableName)) {
				// Unboxing cast, so the stored value must be a boxed double; a boxed int, for
				// instance, raises InvalidCastException.
				return (double) variables[variableName];
			}
			else {
				throw new Exception("Undefined variable '" + variableName + "'");
			}
		}

		public bool nextIs(string s)
		{
			s = s.Trim();
			// Only a lowercase letter can start a name here, so a leading underscore is not
			// recognised.
			if (s.StartsWith("a") || s.StartsWith("b") || s.StartsWith("c") || s.StartsWith("d") || s.StartsWith("e") || s.StartsWith("f") || s.StartsWith("g") || s.StartsWith("h") || s.StartsWith("i") || s.StartsWith("j") || s.StartsWith("k") || s.StartsWith("l") || s.StartsWith("m") || s.StartsWith("n") || s.StartsWith("o") || s.StartsWith("p") || s.StartsWith("q") || s.StartsWith("r") || s.StartsWith("s") || s.StartsWith("t") || s.StartsWith("u") || s.StartsWith("v") || s.StartsWith("w") || s.StartsWith("x") || s.StartsWith("y") || s.StartsWith("z")) 
			{
				return true;
			}
			
			return false;

		}

		public ArrayList getVariableNames()
		{
			// Exactly one name per leaf; Formula removes duplicates later.
			ArrayList variables = new ArrayList();
			variables.Add(variableName);
			return variables;
		}
		#endregion
	}
}
