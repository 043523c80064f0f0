/*
 * Holds a check that a constructor's parameter types and its arguments are equal in number,
 * throwing ArgumentException otherwise; the class cannot be instantiated.
 */
using System;

namespace com.almevan.mobile
{
    public class Factory
    {
        private const string basePackage = "com.almevan.mobile.";

        private Factory() { }
        protected static void checkConstructorArgs(Type[] types, Object[] constructorArgs)
        {
            if (types.Length != constructorArgs.Length) throw new ArgumentException("constructor types and arguments differ in number");
        }
    }
}
