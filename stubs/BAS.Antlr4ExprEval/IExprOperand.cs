// Stand-in for the expression library BAS.Antlr4ExprEval (not served by any registry):
// the result of an evaluation.
namespace BAS.Antlr4ExprEval.Interfaces
{
    public interface IExprOperand
    {
        ExprExecuteStatus ExecuteStatus { get; }
        object Value { get; }
    }
}
