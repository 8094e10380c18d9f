/*
 * Represents a quotient in the prefix expression tree. parse takes text beginning with "/", strips
 * it, and reads two complete operands in turn. Each time, the first matching node type (Add,
 * Subtract, Multiply, Divide, Power, Variable, Value) consumes its own text, and the unread
 * remainder is returned to the caller. evaluate divides the first operand's value by the second's,
 * and getVariableNames merges both sides' names.
 */
using System;
using System.Collections;
namespace DynamicFormula
{
	/// <summary>
	/// Summary description for Divide.
	/// </summary>
	internal class Divide : FormulaObject 
	{
		/// <summary>
		/// operand1 is the dividend and operand2 the divisor, in the order they follow the "/".
		/// </summary>
		private FormulaObject operand1 = null;
		private FormulaObject operand2 = null;
		public Divide()
		{
		}
		#region FormulaObject Members

		public string parse(string s)
		{
			s = s.Trim();
			if (s.StartsWith("/")) {
			}
			else {
				// Any input not starting with "/" is rejected.
				throw new Exception("Illegal parse of add");
			}
			// For "/ 6 2" the rest is "6 2"; the first operand takes 6 and leaves "2" for the
			// second.
			string unparsedFormula = s.Substring(1);
			unparsedFormula = unparsedFormula.Trim();
			FormulaObject add = new Add();
			FormulaObject subtract = new Subtract();
			FormulaObject multiply = new Multiply();
			FormulaObject divide = new Divide();
			FormulaObject power = new Power();
			FormulaObject variable = new Variable();
			FormulaObject value = new Value();
			if (add.nextIs(unparsedFormula)) {
				unparsedFormula = add.parse(unparsedFormula);
				operand1 = add;
			}
			else if (subtract.nextIs(unparsedFormula)) {
				unparsedFormula = subtract.parse(unparsedFormula);
				operand1 = subtract;
			}
			else if (multiply.nextIs(unparsedFormula)) {
				unparsedFormula = multiply.parse(unparsedFormula);
				operand1 = multiply;
			}

			else if (divide.nextIs(unparsedFormula)) {
				unparsedFormula = divide.parse(unparsedFormula);
				operand1 = divide;

			}
			else if (power.nextIs(unparsedFormula)) {
				unparsedFormula = power.parse(unparsedFormula);
				operand1 = power;

			}
			else if (variable.nextIs(unparsedFormula)) {
				unparsedFormula = variable.parse(unparsedFormula);
				operand1 = variable;

			}
			else if (value.nextIs(unparsedFormula)) {
				unparsedFormula = value.parse(unparsedFormula);
				operand1 = value;

			}
			else {
				// No node accepted the text for the dividend; an empty string means the operator
				// had no operands left.
				if (unparsedFormula.Equals("")) {
					throw new Exception("Unexpected end of formula");
				}
				throw new Exception("Unknown token during parse [" + unparsedFormula[0] + "]");
			}
			unparsedFormula = unparsedFormula.Trim();
			// New nodes for the divisor, since the dividend node is now referenced by operand1 and
			// must not be parsed a second time.
			add = new Add();
			subtract = new Subtract();
			multiply = new Multiply();
			divide = new Divide();
			power = new Power();
			variable = new Variable();
			value = new Value();
			if (add.nextIs(unparsedFormula)) {
				unparsedFormula = add.parse(unparsedFormula);
				operand2 = add;
			}
			else if (subtract.nextIs(unparsedFormula)) {
				unparsedFormula = subtract.parse(unparsedFormula);
				operand2 = subtract;
			}
			else if (multiply.nextIs(unparsedFormula)) {
				unparsedFormula = multiply.parse(unparsedFormula);
				operand2 = multiply;
			}

			else if (divide.nextIs(unparsedFormula)) {
				unparsedFormula = divide.parse(unparsedFormula);
				operand2 = divide;

			}
			else if (power.nextIs(unparsedFormula)) {
				unparsedFormula = power.parse(unparsedFormula);
				operand2 = power;

			}
			else if (variable.nextIs(unparsedFormula)) {
				unparsedFormula = variable.parse(unparsedFormula);
				operand2 = variable;

			}
			else if (value.nextIs(unparsedFormula)) {
				unparsedFormula = value.parse(unparsedFormula);
				operand2 = value;

			}
			else {
				// Reached for "/ 6", where nothing remains for the divisor.
				if (unparsedFormula.Equals("")) {
					throw new Exception("Unexpected end of formula");
				}
				throw new Exception("Unknown token during parse [" + unparsedFormula[0] + "]");
			}
			unparsedFormula = unparsedFormula.Trim();
			// What follows the divisor goes back to the enclosing node.
			return unparsedFormula;
		}

		public double evaluate(Hashtable variables)
		{
			// Both operands must have been set by parse.
			if (operand1 == null || operand2 == null) {
				throw new Exception("NULL operand in Add");
			}
			// Plain double division, so a zero divisor gives Infinity or NaN rather than an
			// exception; for example, 1/0 yields positive infinity.
			return (operand1.evaluate(variables) / operand2.evaluate(variables));
		}

		public bool nextIs(string s)
		{
			s = s.Trim();
			// Claims the text only when its first non-blank character is "/".
			if (s.StartsWith("/")) {
				return true;
			}
			return false;

		}

		public ArrayList getVariableNames()
		{
			// Needs parse to have set both operands. Dividend names come first, then divisor
			// names, with repeats kept.
			ArrayList variables = operand1.getVariableNames();
			ArrayList variables2 = operand2.getVariableNames();
			for (int icount = 0; icount < variables2.Count; icount++) {
				variables.Add(variables2[icount]);
			}
			return variables;
		}
		#endregion
	}
}
