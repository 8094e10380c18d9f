/*
 * Reads formulas from the console one line at a time, parses each with DynamicFormula.Formula,
 * evaluates it with an empty Hashtable, and prints the result or an error until input ends or
 * reads exit.
 */
using System;

namespace DynamicFormulaDemonstration
{
    class Program
    {
        static void Main(string[] args)
        {
            while (true)
            {
                Console.WriteLine("Input formula to parse or exit...");
                string input = Console.ReadLine();
                // ReadLine returns null once standard input ends, so this stops the loop rather
                // than passing null to the parser.
                if (input == null || input.Equals("exit"))
                {
                    return;
                }
                // f is declared outside the try so the catch can check it.
                DynamicFormula.Formula f = null;
                try
                {
                    f = new DynamicFormula.Formula(input);
                    Console.WriteLine(input + " = " + f.evaluate(new System.Collections.Hashtable()));
                }
                catch (Exception e)
                {
                    // f is still null only when parsing failed; otherwise evaluation did.
                    Console.WriteLine(f == null ? "Error parsing formula, check the syntax and try again" : "Error evaluating formula: " + e.Message);
                }
                Console.WriteLine("");
            }
        }
    }
}
