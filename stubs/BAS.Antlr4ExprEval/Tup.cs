// Stand-in for the expression library BAS.Antlr4ExprEval (not served by any registry): a pair.
namespace BAS.Antlr4ExprEval.ConstructableObjects
{
    public class Tup<T1, T2>
    {
        public Tup(T1 item1, T2 item2)
        {
            Item1 = item1;
            Item2 = item2;
        }

        public T1 Item1 { get; set; }
        public T2 Item2 { get; set; }
    }
}
