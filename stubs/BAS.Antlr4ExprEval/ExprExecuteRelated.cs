// Stand-in for the expression library BAS.Antlr4ExprEval (not served by any registry):
// evaluates an expression with DynamicExpresso.Core, numbers as decimal.
using System;
using BAS.Antlr4ExprEval.Interfaces;
using DynamicExpresso;

namespace BAS.Antlr4ExprEval
{
    public enum ExprExecuteStatus
    {
        OK = 0,
        Normal = OK,
        Error = 1
    }

    public class ExprExecuteRelated
    {
        private readonly ExprTree _exprTree;
        private readonly ExprDataBaseCollector _collector;

        public ExprExecuteRelated(ExprTree exprTree, ExprDataBaseCollector collector)
        {
            _exprTree = exprTree;
            _collector = collector;
        }

        /// <summary>
        /// Never throws: an error gives the Error status with its message as the value. A
        /// true/false result reads as 1/0.
        /// </summary>
        public IExprOperand Eval()
        {
            try
            {
                var interpreter = new Interpreter().SetDefaultNumberType(DefaultNumberType.Decimal);
                foreach (var variable in _collector.Variables)
                {
                    interpreter.SetVariable(variable.Key, variable.Value);
                }
                var value = interpreter.Eval(_exprTree.Expression);
                if (value is bool b)
                {
                    value = b ? 1M : 0M;
                }
                return new ExprOperand(ExprExecuteStatus.OK, value);
            }
            catch (Exception ex)
            {
                return new ExprOperand(ExprExecuteStatus.Error, ex.Message);
            }
        }

        private class ExprOperand : IExprOperand
        {
            public ExprOperand(ExprExecuteStatus executeStatus, object value)
            {
                ExecuteStatus = executeStatus;
                Value = value;
            }

            public ExprExecuteStatus ExecuteStatus { get; }
            public object Value { get; }
        }
    }
}
