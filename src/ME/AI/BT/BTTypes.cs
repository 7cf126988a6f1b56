/*
 * Holds behaviour tree constants: three yield method name tokens, plus enums for comparisons, node
 * run states, parallel completion mode and AND/OR combination.
 */
namespace ME.AI.BT
{
    public static class YieldMethods
    {
        public const string Resume = "l_y_r_032";
        public const string WaitForFrame = "l_y_f_032";
        public const string WaitForSeconds = "l_y_t_032";
    }

    public enum Comparer
    {
        Less,
        LessEqual,
        Equal,
        Greater,
        GreaterEqual,
    }

    public enum EBehaviourState
    {
        Running,
        Finished,
        Break,
        Skip,
    }

    public enum ParallelMode
    {
        All,
        Single,
    }

    public enum UnionMethod
    {
        AND,
        OR,
    }
}
