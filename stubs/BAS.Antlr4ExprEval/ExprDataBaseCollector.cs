// Stand-in for the expression library BAS.Antlr4ExprEval (not served by any registry):
// the variables an expression is evaluated with.
using System.Collections.Generic;

namespace BAS.Antlr4ExprEval
{
    public class ExprDataBaseCollector
    {
        private readonly Dictionary<string, object> _variables = new Dictionary<string, object>();

        public Dictionary<string, object> Variables => _variables;

        /// <summary>
        /// Registering a name again replaces its value.
        /// </summary>
        public void RegisterVariable(string name, object value)
        {
            _variables[name] = value;
        }
    }
}
