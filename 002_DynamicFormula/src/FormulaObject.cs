using System.Collections;
namespace DynamicFormula
{
	/// <summary>
	/// Summary description for FormulaObject.
	/// </summary>
	internal interface FormulaObject
	{
		/// <summary>
		/// Fills this node from the start of a prefix string and returns the unconsumed rest.
		/// </summary>
		string parse(string s);
		double evaluate(Hashtable variables);
		/// <summary>
		/// Must check only the first non-blank token without changing any state.
		/// </summary>
		bool nextIs(string s);
		ArrayList getVariableNames();
	}
}
