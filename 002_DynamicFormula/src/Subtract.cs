/*
 * Difference node of the prefix expression tree. parse strips a leading "-", then reads the
 * minuend and the subtrahend as complete subtrees and returns what is left. Each is chosen as the
 * first of Add, Subtract, Multiply, Divide, Power, Variable and Value whose nextIs matches.
 * Because ToPrefix emits every "-" as a binary operator, input like "-3" becomes "- 3" and fails
 * for lack of a second operand. evaluate subtracts the second result from the first.
 */
using System;
using System.Collections;
namespace DynamicFormula
{
	/// <summary>
	/// Summary description for Subtract.
	/// </summary>
	internal class Subtract : FormulaObject 
	{
		/// <summary>
		/// operand1 is the value subtracted from; operand2 is the amount subtracted.
		/// </summary>
		private FormulaObject operand1 = null;
		private FormulaObject operand2 = null;
		public Subtract()
		{
		}
		#region FormulaObject Members

		public string parse(string s)
		{
			s = s.Trim();
			// Input must start with "-".
			if (s.StartsWith("-")) {
			}
			else {
				throw new Exception("Illegal parse of add");
			}
			// For "- 5 2" the rest is "5 2": the first operand takes 5, the second takes 2, and
			// evaluate gives 3.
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
				// No operand could be read for the minuend.
				if (unparsedFormula.Equals("")) {
					throw new Exception("Unexpected end of formula");
				}
				throw new Exception("Unknown token during parse [" + unparsedFormula[0] + "]");
			}
			unparsedFormula = unparsedFormula.Trim();
			// Re-create the candidates so the node stored as operand1 is not reused for the second
			// operand.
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
				// Missing subtrahend, as in "- 3".
				if (unparsedFormula.Equals("")) {
					throw new Exception("Unexpected end of formula");
				}
				throw new Exception("Unknown token during parse [" + unparsedFormula[0] + "]");
			}
			unparsedFormula = unparsedFormula.Trim();
			// The remaining text is the enclosing node's next operand, or leftover that Formula
			// rejects.
			return unparsedFormula;
		}

		public double evaluate(Hashtable variables)
		{
			// Guards against a node whose operands parse did not set.
			if (operand1 == null || operand2 == null) {
				throw new Exception("NULL operand in Add");
			}
			// Order matters: first operand minus second, so "- 5 2" is 3 and not -3.
			return (operand1.evaluate(variables) - operand2.evaluate(variables));
		}

		public bool nextIs(string s)
		{
			s = s.Trim();
			// Only a leading "-" is accepted.
			if (s.StartsWith("-")) {
				return true;
			}
			return false;

		}

		public ArrayList getVariableNames()
		{
			// Left names, then right names, with repeats kept.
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
