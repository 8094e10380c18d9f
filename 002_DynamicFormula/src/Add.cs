/*
 * Builds and evaluates a sum node of a prefix expression tree. parse expects text such as "+ a * b
 * c". It strips the leading plus and then reads two operands. For each operand it picks the first
 * of Add, Subtract, Multiply, Divide, Power, Variable or Value whose nextIs matches, lets that
 * node consume its own text, and hands back what follows. evaluate and getVariableNames then walk
 * the two stored subtrees, so parse must have succeeded first.
 */
using System;
using System.Collections;
namespace DynamicFormula
{
	/// <summary>
	/// Summary description for Add.
	/// </summary>
	internal class Add : FormulaObject 
	{
		/// <summary>
		/// Left and right subtrees; both stay null until parse reaches them.
		/// </summary>
		private FormulaObject operand1 = null;
		private FormulaObject operand2 = null;
		public Add()
		{
		}
		#region FormulaObject Members

		public string parse(string s)
		{
			s = s.Trim();
			// The empty branch just accepts a leading plus; any other start throws.
			if (s.StartsWith("+")) {
			}
			else 
			{
				throw new Exception("Illegal parse of add");
			}
			// Drop the symbol so the next token begins the first operand.
			string unparsedFormula = s.Substring(1);
			unparsedFormula = unparsedFormula.Trim();
			FormulaObject add = new Add();
			FormulaObject subtract = new Subtract();
			FormulaObject multiply = new Multiply();
			FormulaObject divide = new Divide();
			FormulaObject power = new Power();
			FormulaObject variable = new Variable();
			FormulaObject value = new Value();
			// Each branch parses a complete subtree and returns the text after it, so nested input
			// such as "+ * a b c" gives (a*b) + c.
			if (add.nextIs(unparsedFormula)) 
			{
				unparsedFormula = add.parse(unparsedFormula);
				operand1 = add;
			}
			else if (subtract.nextIs(unparsedFormula)) 
			{
				unparsedFormula = subtract.parse(unparsedFormula);
				operand1 = subtract;
			}
			else if (multiply.nextIs(unparsedFormula)) 
			{
				unparsedFormula = multiply.parse(unparsedFormula);
				operand1 = multiply;
			}

			else if (divide.nextIs(unparsedFormula)) 
			{
				unparsedFormula = divide.parse(unparsedFormula);
				operand1 = divide;

			}
			else if (power.nextIs(unparsedFormula)) 
			{
				unparsedFormula = power.parse(unparsedFormula);
				operand1 = power;

			}
			else if (variable.nextIs(unparsedFormula)) 
			{
				unparsedFormula = variable.parse(unparsedFormula);
				operand1 = variable;

			}
			else if (value.nextIs(unparsedFormula)) 
			{
				unparsedFormula = value.parse(unparsedFormula);
				operand1 = value;

			}
			else 
			{
				// No node recognised the text; report either missing input or the offending first
				// character.
				if (unparsedFormula.Equals("")) 
				{
					throw new Exception("Unexpected end of formula");
				}
				throw new Exception("Unknown token during parse [" + unparsedFormula[0] + "]");
			}
			unparsedFormula = unparsedFormula.Trim();
			// Fresh instances are needed because the first-operand node is now held in operand1,
			// and parsing the second operand through it would overwrite its fields.
			add = new Add();
			subtract = new Subtract();
			multiply = new Multiply();
			divide = new Divide();
			power = new Power();
			variable = new Variable();
			value = new Value();
			if (add.nextIs(unparsedFormula)) 
			{
				unparsedFormula = add.parse(unparsedFormula);
				operand2 = add;
			}
			else if (subtract.nextIs(unparsedFormula)) 
			{
				unparsedFormula = subtract.parse(unparsedFormula);
				operand2 = subtract;
			}
			else if (multiply.nextIs(unparsedFormula)) 
			{
				unparsedFormula = multiply.parse(unparsedFormula);
				operand2 = multiply;
			}

			else if (divide.nextIs(unparsedFormula)) 
			{
				unparsedFormula = divide.parse(unparsedFormula);
				operand2 = divide;

			}
			else if (power.nextIs(unparsedFormula)) 
			{
				unparsedFormula = power.parse(unparsedFormula);
				operand2 = power;

			}
			else if (variable.nextIs(unparsedFormula)) 
			{
				unparsedFormula = variable.parse(unparsedFormula);
				operand2 = variable;

			}
			else if (value.nextIs(unparsedFormula)) 
			{
				unparsedFormula = value.parse(unparsedFormula);
				operand2 = value;

			}
			else 
			{
				// For "+ 3" the first operand takes 3 and leaves "", so this throws "Unexpected
				// end of formula".
				if (unparsedFormula.Equals("")) 
				{
					throw new Exception("Unexpected end of formula");
				}
				throw new Exception("Unknown token during parse [" + unparsedFormula[0] + "]");
			}
			unparsedFormula = unparsedFormula.Trim();
			// The unconsumed tail goes back to the caller, which reads its own next operand from
			// it or, at top level, rejects leftovers.
			return unparsedFormula;
		}

		public double evaluate(Hashtable variables)
		{
			// Guards a node whose parse did not set both operands.
			if (operand1 == null || operand2 == null) 
			{
				throw new Exception("NULL operand in Add");
			}
			// Left operand first, then right, each given the same variables table.
			return (operand1.evaluate(variables) + operand2.evaluate(variables));
		}

		public bool nextIs(string s)
		{
			s = s.Trim();
			// Only the first non-blank character is checked.
			if (s.StartsWith("+")) 
			{
				return true;
			}
			return false;

		}

		public ArrayList getVariableNames()
		{
			// Requires a parsed node. The list from operand1 is extended in place with operand2's
			// names, so repeats stay; Formula removes them.
			ArrayList variables = operand1.getVariableNames();
			ArrayList variables2 = operand2.getVariableNames();
			for (int icount = 0; icount < variables2.Count; icount++) 
			{
				variables.Add(variables2[icount]);
			}
			return variables;
		}
		#endregion
	}
}
