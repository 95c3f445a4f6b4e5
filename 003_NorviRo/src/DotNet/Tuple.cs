/*
 * Generic holders for one to four values with settable properties. Each arity derives from the one
 * below, so a wider tuple can be used where a narrower one is expected and keeps the earlier
 * components under the same names.
 */
namespace NorviRo.DotNet
{
    public class Tuple<T> 
    {
        public Tuple(T first)
        {
            First = first;
        }
        public T First { get; set; }
    }

    /// <summary>
    /// Adds Second on top of the inherited First.
    /// </summary>
    public class Tuple<T, T2> : Tuple<T>
    {
        public Tuple(T first, T2 second)
            : base(first)
        {
            Second = second;
        }
        public T2 Second { get; set; }
    }

    public class Tuple<T, T2, T3> : Tuple<T, T2>
    {
        public Tuple(T first, T2 second, T3 third)
            : base(first, second)
        {
            Third = third;
        }
        public T3 Third { get; set; }
    }

    public class Tuple<T, T2, T3, T4> : Tuple<T, T2, T3>
    {
        public Tuple(T first, T2 second, T3 third, T4 fourth)
            : base(first, second, third)
        {
            Fourth = fourth;
        }
        public T4 Fourth { get; set; }
    }
}
