/*
 * Holds the match, weight and meter expression trees for one disease entry, and also exposes the
 * match expression as text. Setting that text parses it into a new tree, so the string property
 * and the tree property share one backing field.
 */
namespace PMUtils.AssessItems.Models
{
    public class TCIAssessDiseaseInfo
    {
        private BAS.Antlr4ExprEval.ExprTree _matchDiseaseExpr;
        public BAS.Antlr4ExprEval.ExprTree MatchDiseaseExpr
        {
            get { return _matchDiseaseExpr; }
            set { _matchDiseaseExpr = value; }
        }
        /// <summary>
        /// Reading a null tree gives an empty string, and setting a null, empty or whitespace-only
        /// string clears the tree. For example, writing "  " and then reading back gives "".
        /// </summary>
        public string MatchDiseaseExprString
        {
            get
            {
                if (_matchDiseaseExpr == null)
                {
                    return string.Empty;
                }
                return _matchDiseaseExpr.Expression;
            }
            set
            {
                if (!string.IsNullOrWhiteSpace(value))
                {
                    _matchDiseaseExpr = new BAS.Antlr4ExprEval.ExprTree(value);
                }
                else
                {
                    _matchDiseaseExpr = null;
                }
            }
        }

        private BAS.Antlr4ExprEval.ExprTree _weightExpr;
        public BAS.Antlr4ExprEval.ExprTree WeightExpr
        {
            get { return _weightExpr; }
            set { _weightExpr = value; }
        }

        private BAS.Antlr4ExprEval.ExprTree _unitDeductionExpr;
        private BAS.Antlr4ExprEval.ExprTree _meterExpr;
        public BAS.Antlr4ExprEval.ExprTree MeterExpr
        {
            get { return _meterExpr; }
            set { _meterExpr = value; }
        }
    }
}
