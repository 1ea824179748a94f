/*
 * Holds three parsed expression trees for one disease entry: one to match the disease, one for its
 * weight and one for its meter value. The properties get and set their backing fields with no
 * checks, so any of them may be null.
 */
namespace PMUtils.AssessItems.Models
{
    public class DRAssessDiseaseInfo
    {
        private BAS.Antlr4ExprEval.ExprTree _matchDiseaseExpr;
        public BAS.Antlr4ExprEval.ExprTree MatchDiseaseExpr
        {
            get { return _matchDiseaseExpr; }
            set { _matchDiseaseExpr = value; }
        }

        private BAS.Antlr4ExprEval.ExprTree _weightExpr;
        public BAS.Antlr4ExprEval.ExprTree WeightExpr
        {
            get { return _weightExpr; }
            set { _weightExpr = value; }
        }

        private BAS.Antlr4ExprEval.ExprTree _meterExpr;
        public BAS.Antlr4ExprEval.ExprTree MeterExpr
        {
            get { return _meterExpr; }
            set { _meterExpr = value; }
        }
    }
}
