/*
 * Turns an infix formula string into an evaluable expression tree. The constructor first rewrites
 * the input into space-separated prefix notation with ToPrefix. It then picks the root node by
 * testing each node type's nextIs on the prefix text and lets that node parse its operands
 * recursively. Construction fails unless the whole prefix text is consumed. Afterwards evaluate
 * computes the result from a table of variable values, and getVarableNames lists each variable
 * once.
 */
using System;
using System.Collections;
namespace DynamicFormula
{
	/// <summary>
	/// Summary description for Formula.
	/// </summary>
	public class Formula
	{
		/// <summary>
		/// Root of the parsed tree; evaluate and getVarableNames both work from it.
		/// </summary>
		FormulaObject formula = null;


		public Formula(string formulaString)
		{
			formula = null;

			// The input and its prefix form are written to the console on every construction.
			Console.WriteLine("INPUT  : \"" + formulaString + "\"");
			string prefixString = ToPrefix(formulaString);
			Console.WriteLine("OUTPUT : \"" + prefixString +"\"");
			string unparsedFormula = prefixString;
			unparsedFormula = unparsedFormula.Trim();
			FormulaObject add = new Add();
			FormulaObject subtract = new Subtract();
			FormulaObject multiply = new Multiply();
			FormulaObject divide = new Divide();
			FormulaObject power = new Power();
			FormulaObject variable = new Variable();
			FormulaObject value = new Value();
			// Root selection mirrors the operand selection inside each operator node: the first
			// node whose nextIs accepts the first token parses the whole tree.
			if (add.nextIs(unparsedFormula)) {
				unparsedFormula = add.parse(unparsedFormula);
				formula = add;
			}
			else if (subtract.nextIs(unparsedFormula)) {
				unparsedFormula = subtract.parse(unparsedFormula);
				formula = subtract;
			}
			else if (multiply.nextIs(unparsedFormula)) {
				unparsedFormula = multiply.parse(unparsedFormula);
				formula = multiply;
			}
			else if (divide.nextIs(unparsedFormula)) {
				unparsedFormula = divide.parse(unparsedFormula);
				formula = divide;
			}
			else if (power.nextIs(unparsedFormula)) {
				unparsedFormula = power.parse(unparsedFormula);
				formula = power;
			}
			else if (variable.nextIs(unparsedFormula)) {
				unparsedFormula = variable.parse(unparsedFormula);
				formula = variable;
			}
			else if (value.nextIs(unparsedFormula)) {
				unparsedFormula = value.parse(unparsedFormula);
				formula = value;
			}
			else {
				// An empty or blank input string ends up here and throws "Unexpected end of
				// formula".
				if (unparsedFormula.Equals("")) {
					throw new Exception("Unexpected end of formula");
				}
				throw new Exception("Unknown token during parse [" + unparsedFormula[0] + "]");
			}
			// A complete tree with text left over is rejected; "2x" becomes "2 x", the Value takes
			// 2 and "x" remains.
			if (!unparsedFormula.Trim().Equals("")) {
				throw new Exception("Unexpected remaining formula");
			}
		}

		public double evaluate(Hashtable variables) 
		{
			// Throws when no tree has been set.
			if (formula == null) {
				throw new Exception("Formula not parsed");
			}
			return formula.evaluate(variables);
		}
		public ArrayList getVarableNames() 
		{
			// The tree returns names in left-to-right order with repeats. A Hashtable records
			// names already seen, so each is kept once, in first-seen order; for "x + y * x" the
			// raw list x, y, x becomes x, y.
			ArrayList variables = formula.getVariableNames();
			Hashtable added = new Hashtable();
			ArrayList uniqueVariables = new ArrayList();
			for (int loop = 0; loop < variables.Count; loop++) {
				if (!added.ContainsKey(variables[loop].ToString())) {
					added.Add(variables[loop].ToString(), variables[loop].ToString());
					uniqueVariables.Add(variables[loop].ToString());
				}
			}
			return uniqueVariables;
		}
		public static string ToPrefix(string input)
		{
			// Lowercasing lets capital letters reach the variable branch, so variable names come
			// out lowercase.
			input = input.ToLower();
			Stack tempStorage = new Stack();
			string output = "";
			// Scanning from the end while prepending to output builds prefix order. Operators wait
			// on the stack until a looser operator, an opening bracket or the end of input
			// releases them. For "a+b*c", c and b are emitted and "*" is stacked; "+" pops "*", a
			// is emitted, and the final flush gives "+ a * b c".
			for (int i = input.Length -1; i>= 0; i--) 
			{
				if (input[i] == '/' || input[i] == '*' || input[i] == '+' || input[i] == '-' || input[i] == '^' )	//FOUND AN OPERATOR
				{
					if (tempStorage.Count > 0) {
						int compareOp1 = Formula.OperatorValue(tempStorage.Peek().ToString().ToCharArray()[0]);
						int compareOp2 = Formula.OperatorValue(input[i]);
						// Operators on the stack are popped only when the new one binds strictly
						// looser. Equal precedence stays stacked, which in a right-to-left scan
						// makes "a - b - c" group as "(a - b) - c".
						if (compareOp2 < compareOp1) {
							// Popping stops at a ")" so operators inside a bracket stay inside it,
							// and at an operator that binds no tighter than the new one.
							while (tempStorage.Count > 0 && !(tempStorage.Peek().Equals(")")) && Formula.OperatorValue(tempStorage.Peek().ToString().ToCharArray()[0]) > compareOp2) {
								output = tempStorage.Pop().ToString() + " " + output;
							}
							tempStorage.Push(input[i].ToString());
						}
						else {
							// Same or tighter binding is stacked without popping; by this rule
							// "a^b^c" becomes "^ ^ a b c", which evaluates as (a^b)^c.
							tempStorage.Push(input[i].ToString());
						}
					}
					else {
						tempStorage.Push(input[i].ToString());
					}		
				} 
				else if (input[i] == '(')
				{
					try {
						// Closes a bracketed group by popping operators into the output up to the
						// matching ")" and dropping it. With no ")" on the stack, Peek throws on
						// the empty stack, which is reported as a missing ).
						while (!tempStorage.Peek().ToString().Equals(")"))
						{
							output = tempStorage.Pop().ToString() + " " + output;
						}
						tempStorage.Pop();
					}
					catch (Exception) {
						throw new Exception("Missing ) in formula");
					}
				}
				else if (input[i] == ')')	// ")" PARENTHESIS
				{
					// In a right-to-left scan the closing bracket comes first, so it marks on the
					// stack where its group starts.
					tempStorage.Push(input[i].ToString());
				} 
				else if (input[i] == '0' || input[i] == '1' || input[i] == '2' || input[i] == '3' || input[i] == '4' || input[i] == '5' || input[i] == '6' || input[i] == '7' || input[i] == '8' || input[i] == '9') 
				{
					string outputValue = "";
					// The digit run, including any dots, is collected backwards into one token.
					for(;i>= 0 && ((input[i] == '0' ||(input[i] == '1' ||(input[i] == '2' ||(input[i] == '3' ||(input[i] == '4' ||(input[i] == '5' ||(input[i] == '6' ||(input[i] == '7' ||(input[i] == '8' ||(input[i] == '9' ||input[i] == '.')))))))))));i--) 	// READ IN FULL VALUE
					{
						outputValue = input[i] + outputValue;
					}
					// The inner loop stopped one character before the number; stepping forward
					// lets the outer loop's decrement land on that character instead of skipping
					// it.
					i += 1;
					output = outputValue + " " + output;
				} 
				else if (input[i] == 'a' || input[i] == 'b' || input[i] == 'c' || input[i] == 'd' || input[i] == 'e' || input[i] == 'f' || input[i] == 'g' || input[i] == 'h' || input[i] == 'i' || input[i] == 'j' || input[i] == 'k' || input[i] == 'l' || input[i] == 'm' || input[i] == 'n' || input[i] == 'o' || input[i] == 'p' || input[i] == 'q' || input[i] == 'r' || input[i] == 's' || input[i] == 't' || input[i] == 'u' || input[i] == 'v' || input[i] == 'w' || input[i] == 'x' || input[i] == 'y' || input[i] == 'z' ) 
				{
					string outputValue = "";
					// Names are read the same way and may contain underscores, but this branch is
					// entered only on a letter.
					for(;i>= 0 && ((input[i] == '_' ||(input[i] == 'a' ||(input[i] == 'b' ||(input[i] == 'c' ||(input[i] == 'd' ||(input[i] == 'e' ||(input[i] == 'f' ||(input[i] == 'g' ||(input[i] == 'h' ||(input[i] == 'i' ||(input[i] == 'j' ||(input[i] == 'k' ||(input[i] == 'l' ||(input[i] == 'm' ||(input[i] == 'n' ||(input[i] == 'o' ||(input[i] == 'p' ||(input[i] == 'q' ||(input[i] == 'r' ||(input[i] == 's' ||(input[i] == 't' ||(input[i] == 'u' ||(input[i] == 'v' ||(input[i] == 'w' ||(input[i] == 'x' ||(input[i] == 'y' ||input[i] == 'z')))))))))))))))))))))))))));i--) 	// READ IN FULL VALUE
					{
						outputValue = input[i] + outputValue;
					}
					i += 1;
					output = outputValue + " " + output;
				} 
				else if (input[i] == ' ') 	// WHITESPACE
				{
					
				} 
				else
				{
					// Any character not handled above, such as "%" or ",", aborts the conversion.
					throw new Exception("UNKNOWN token");
				}
			}
			// Flush remaining operators in stack order; a ")" left without its "(" is discarded
			// here.
			while (tempStorage.Count > 0) 
			{
				if (!tempStorage.Peek().Equals(")")) {
					output = tempStorage.Pop().ToString() + " " + output;
				}
				else {
					tempStorage.Pop();
				}
			}
			
			return output;
		}
		public static int OperatorValue(char value) 
		{
			if (value == '-') return 0;
			if (value == '+') return 0;
			if (value == '*') return 2;
			if (value == '/') return 2;
			if (value == '^') return 4;
			if (value == ')') return 5;
			if (value == '(') return 6;
			throw new Exception("Unknown Operator");
		}

	}
}
