// Stand-in for the expression library BAS.Antlr4ExprEval (not served by any registry):
// an expression and its free variables; parsing is handed to DynamicExpresso.Core.
using System.Collections.Generic;
using System.Linq;
using DynamicExpresso;

namespace BAS.Antlr4ExprEval
{
    public class ExprTree
    {
        private readonly string _expression;

        public ExprTree(string expression)
        {
            _expression = expression;
        }

        public string Expression => _expression;

        /// <summary>
        /// The names the expression reads and does not define.
        /// </summary>
        public List<string> ExternalVariableNames =>
            new Interpreter().DetectIdentifiers(_expression).UnknownIdentifiers.ToList();
    }
}
