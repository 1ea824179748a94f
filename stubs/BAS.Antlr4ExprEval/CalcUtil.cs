// Stand-in for the expression library BAS.Antlr4ExprEval (not served by any registry).
namespace BAS.Antlr4ExprEval.Utils
{
    public static class CalcUtil
    {
        public static bool IsNumber(object value)
        {
            return value is sbyte || value is byte || value is short || value is ushort || value is int || value is uint
                || value is long || value is ulong || value is float || value is double || value is decimal;
        }
    }
}
