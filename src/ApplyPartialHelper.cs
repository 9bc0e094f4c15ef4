/*
 * Builds partially applied delegates: each overload fixes the leading arguments of a one- to
 * five-parameter Func and returns a Func over the remaining ones. The digit in the method name is
 * the arity of the wrapped function, and the number of arguments passed picks the overload. The
 * fixed values are captured by the returned lambda, and the wrapped function runs only when the
 * result is invoked, once per call.
 */
using System;

public static class ApplyPartialHelper
{
    public static Func<T2, T3, T4, T5, TResult> ApplyPartial5<T1, T2, T3, T4, T5, TResult>(Func<T1, T2, T3, T4, T5, TResult> function, T1 arg1)
    {
        return new Func<T2, T3, T4, T5, TResult>
        (
            (b, c, d, e) =>
            {
                // If f takes five arguments, ApplyPartial5(f, 1) returns g, and g(2, 3, 4, 5)
                // calls f(1, 2, 3, 4, 5).
                return function(arg1, b, c, d, e);
            }
        );
    }

    public static Func<T3, T4, T5, TResult> ApplyPartial5<T1, T2, T3, T4, T5, TResult>(Func<T1, T2, T3, T4, T5, TResult> function, T1 arg1, T2 arg2)
    {
        return new Func<T3, T4, T5, TResult>
        (
            (c, d, e) =>
            {
                // Two fixed arguments leave a three-parameter delegate over the last three types.
                return function(arg1, arg2, c, d, e);
            }
        );
    }

    public static Func<T4, T5, TResult> ApplyPartial5<T1, T2, T3, T4, T5, TResult>(Func<T1, T2, T3, T4, T5, TResult> function, T1 arg1, T2 arg2, T3 arg3)
    {
        return new Func<T4, T5, TResult>
        (
            (d, e) =>
            {
                return function(arg1, arg2, arg3, d, e);
            }
        );
    }

    public static Func<T5, TResult> ApplyPartial5<T1, T2, T3, T4, T5, TResult>(Func<T1, T2, T3, T4, T5, TResult> function, T1 arg1, T2 arg2, T3 arg3, T4 arg4)
    {
        return new Func<T5, TResult>
        (
            (e) =>
            {
                return function(arg1, arg2, arg3, arg4, e);
            }
        );
    }

    /// <summary>
    /// These overloads repeat the pattern for four-parameter functions, fixing one, two or three
    /// leading arguments.
    /// </summary>
    public static Func<T2, T3, T4, TResult> ApplyPartial4<T1, T2, T3, T4, TResult>(Func<T1, T2, T3, T4, TResult> function, T1 arg1)
    {
        return new Func<T2, T3, T4, TResult>
        (
            (b, c, d) =>
            {
                return function(arg1, b, c, d);
            }
        );
    }

    public static Func<T3, T4, TResult> ApplyPartial4<T1, T2, T3, T4, TResult>(Func<T1, T2, T3, T4, TResult> function, T1 arg1, T2 arg2)
    {
        return new Func<T3, T4, TResult>
        (
            (c, d) =>
            {
                return function(arg1, arg2, c, d);
            }
        );
    }

    public static Func<T4, TResult> ApplyPartial4<T1, T2, T3, T4, TResult>(Func<T1, T2, T3, T4, TResult> function, T1 arg1, T2 arg2, T3 arg3)
    {
        return new Func<T4, TResult>
        (
            (d) =>
            {
                return function(arg1, arg2, arg3, d);
            }
        );
    }

    /// <summary>
    /// These overloads do the same for three-parameter functions.
    /// </summary>
    public static Func<T2, T3, TResult> ApplyPartial3<T1, T2, T3, TResult>(Func<T1, T2, T3, TResult> function, T1 arg1)
    {
        return new Func<T2, T3, TResult>
        (
            (b, c) =>
            {
                return function(arg1, b, c);
            }
        );
    }

    public static Func<T3, TResult> ApplyPartial3<T1, T2, T3, TResult>(Func<T1, T2, T3, TResult> function, T1 arg1, T2 arg2)
    {
        return new Func<T3, TResult>
        (
           (c) =>
           {
               return function(arg1, arg2, c);
           }
        );
    }

    /// <summary>
    /// The lambda's parameter a is the second argument of function, not the first.
    /// </summary>
    public static Func<T2, TResult> ApplyPartial2<T1, T2, TResult>(Func<T1, T2, TResult> function, T1 arg1)
    {
        return new Func<T2, TResult>
        (
            (a) =>
            {
                return function(arg1, a);
            }
        );
    }

    public static Func<TResult> ApplyPartial1<T1, TResult>(Func<T1, TResult> function, T1 arg1)
    {
        return new Func<TResult>
        (
            () =>
            {
                // The result takes no arguments and calls function with arg1 each time it is
                // invoked, without caching the result.
                return function(arg1);
            }
        );
    }
}
