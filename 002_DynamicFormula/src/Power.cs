/*
 * Exponent node of the prefix expression tree, for text such as "^ x 2". parse removes the leading
 * "^" and fills the base and then the exponent. Each time it hands the text to the first of Add,
 * Subtract, Multiply, Divide, Power, Variable or Value whose nextIs accepts it, and the remainder
 * it returns lets the enclosing node continue. evaluate raises the base to the exponent through
 * Math.Pow, and getVariableNames gathers names from both.
 */
using System;
using System.Collections;
namespace DynamicFormula
{
	/// <summary>
	/// Summary description for Power.
	/// </summary>
	internal class Power : FormulaObject 
	{
		/// <summary>
		/// operand1 is the base and operand2 the exponent.
		/// </summary>
		private FormulaObject operand1 = null;
		private FormulaObject operand2 = null;
		public Power()
		{
		}
		#region FormulaObject Members

		public string parse(string s)
		{
			s = s.Trim();
			// Anything but a leading "^" is rejected with an exception.
			if (s.StartsWith("^")) {
			}
			else {
				throw new Exception("Illegal parse of add");
			}
			// For "^ x 2" the base parse sees "x 2", takes x and leaves "2" for the exponent.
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
				// No node matched the base; the two messages separate running out of input from an
				// unknown first character.
				if (unparsedFormula.Equals("")) {
					throw new Exception("Unexpected end of formula");
				}
				throw new Exception("Unknown token during parse [" + unparsedFormula[0] + "]");
			}
			unparsedFormula = unparsedFormula.Trim();
			// New candidate nodes for the exponent, since the base node is already stored in
			// operand1.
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
				// The exponent could not be read; "^ x" fails here with "Unexpected end of
				// formula".
				if (unparsedFormula.Equals("")) {
					throw new Exception("Unexpected end of formula");
				}
				throw new Exception("Unknown token during parse [" + unparsedFormula[0] + "]");
			}
			unparsedFormula = unparsedFormula.Trim();
			// Text after the exponent goes back to the caller.
			return unparsedFormula;
		}

		public double evaluate(Hashtable variables)
		{
			// Both base and exponent must exist before evaluation.
			if (operand1 == null || operand2 == null) {
				throw new Exception("NULL operand in Add");
			}
			// Math.Pow follows IEEE rules: Pow(2, 3) is 8, and a negative base with a fractional
			// exponent gives NaN instead of throwing.
			return (System.Math.Pow(operand1.evaluate(variables),  operand2.evaluate(variables)));
		}

		public bool nextIs(string s)
		{
			s = s.Trim();
			// Claims text whose first non-blank character is "^".
			if (s.StartsWith("^")) {
				return true;
			}
			return false;

		}

		public ArrayList getVariableNames()
		{
			// Base names first, then exponent names, with repeats kept.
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
