/*
 * Tests a formula library that parses infix text, converts it to prefix notation, evaluates it
 * against a Hashtable of variables and reports syntax errors as exceptions with fixed messages. A
 * console demo is also run in-process by loading its assembly by name and feeding it scripted
 * input.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Reflection;
using DynamicFormula;
using Xunit;

namespace DynamicFormula.Tests
{
	/// <summary>
	/// One class, so the tests that redirect the console run one after another.
	/// </summary>
	public class FormulaTests
	{
		/// <summary>
		/// Console input and output are process-wide and are not restored here, so they stay
		/// redirected after the call returns.
		/// </summary>
		private static string RunDemo(string input)
		{
			StringWriter output = new StringWriter();
			Console.SetIn(new StringReader(input));
			Console.SetOut(output);
			// The entry point is static, so the target is null; its single string[] parameter gets
			// an empty array.
			Assembly.Load("DynamicFormulaDemonstration").EntryPoint.Invoke(null, new object[] { new string[0] });
			return output.ToString();
		}

		[Fact]
		public void DemoPrintsValuesReportsBadFormulaAndEnds()
		{
			// The empty line is expected to produce the parse error, and "exit" must end the loop
			// before "1 + 1" is read.
			string output = RunDemo("1 + 2 * 3\n(1+2)*3\n\nexit\n1 + 1\n");
			Assert.Contains("OUTPUT : \"+ 1 * 2 3 \"", output);
			Assert.Contains("1 + 2 * 3 = 7", output);
			Assert.Contains("(1+2)*3 = 9", output);
			Assert.Contains("Error parsing formula, check the syntax and try again" + Environment.NewLine, output);
			Assert.DoesNotContain("1 + 1", output);
			Assert.Contains("2 * 2 = 4", RunDemo("2 * 2\n"));
		}

		[Fact]
		public void EvaluatesVariablesFromHashtable()
		{
			Formula formula = new Formula("Rate * Hours + bonus_pay");
			Hashtable variables = new Hashtable();
			// The keys are lowercase while the formula says Rate and Hours, so lookup is expected
			// to ignore case: 10 * 4 + 5 = 45.
			variables["rate"] = 10.0;
			variables["hours"] = 4.0;
			variables["bonus_pay"] = 5.0;
			Assert.Equal(45.0, formula.evaluate(variables));
			variables["hours"] = 2.5;
			Assert.Equal(30.0, formula.evaluate(variables));
		}

		[Fact]
		public void ListsDistinctVariableNamesInOrder()
		{
			// x appears twice but is listed once, in first-seen order.
			Assert.Equal(new object[] { "x", "y" }, new Formula("x * x + y").getVarableNames().ToArray());
		}

		[Fact]
		public void ConvertsInfixToPrefix()
		{
			Assert.Equal("+ a * b c ", Formula.ToPrefix("a + b * c"));
		}

		[Fact]
		public void GroupsByPrecedenceThenLeftToRight()
		{
			// Equal precedence groups left to right: (10 - 6) + 4 = 8.
			Assert.Equal("+ - 10 * 2 3 4 ", Formula.ToPrefix("10 - 2 * 3 + 4"));
			Assert.Equal(8.0, new Formula("10 - 2 * 3 + 4").evaluate(new Hashtable()));
			Assert.Equal(4.0, new Formula("8 - 6 / 2 - 1").evaluate(new Hashtable()));
			Assert.Equal(3.0, new Formula("10 - 4 - 3").evaluate(new Hashtable()));
			// ^ also groups left: (2^3)^2 = 64, not 2^9 = 512.
			Assert.Equal(64.0, new Formula("2^3^2").evaluate(new Hashtable()));
			Assert.Equal(11.0, new Formula("2 * (10 - 2 * 3 + 4) - 5").evaluate(new Hashtable()));
		}

		[Fact]
		public void ReadsDecimalPointWhateverTheCulture()
		{
			CultureInfo culture = CultureInfo.CurrentCulture;
			// de-DE uses a comma as its decimal separator, so "1.5" must still parse as one and a
			// half.
			CultureInfo.CurrentCulture = new CultureInfo("de-DE");
			try {
				Assert.Equal(6.0, new Formula("1.5 * 4").evaluate(new Hashtable()));
			}
			finally {
				CultureInfo.CurrentCulture = culture;
			}
		}

		[Fact]
		public void ReportsBadFormulas()
		{
			Assert.Equal("Unexpected end of formula", Assert.Throws<Exception>(() => new Formula("x + ")).Message);
			Assert.Equal("Unexpected remaining formula", Assert.Throws<Exception>(() => new Formula("3 4")).Message);
			Assert.Equal("Missing ) in formula", Assert.Throws<Exception>(() => new Formula("(1+2")).Message);
			Assert.Equal("UNKNOWN token", Assert.Throws<Exception>(() => new Formula("5 $ 3")).Message);
			Assert.Equal("A Value can only have one .", Assert.Throws<Exception>(() => new Formula("1.2.3")).Message);
			// An unknown variable fails only at evaluate, not when the formula is built.
			Assert.Equal("Undefined variable 'z'", Assert.Throws<Exception>(() => new Formula("z + 1").evaluate(new Hashtable())).Message);
		}
	}
}
