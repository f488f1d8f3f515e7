/*
 * Declares the container's option enums and adds System.Type extension methods that each forward
 * to the property of the same name, so calls written as methods, such as type.IsClass(), compile.
 * It also declares an attribute that marks the constructor the container must always use.
 */
using System;
using System.Reflection;

namespace TinyIoC
{
    public enum DuplicateImplementationActions { RegisterSingle, RegisterMultiple, Fail };
    public enum NamedResolutionFailureActions { AttemptUnnamedResolution, Fail };
    public enum UnregisteredResolutionActions { AttemptResolve, Fail, GenericsOnly };

    /// <summary>
    /// Each method only returns the property it mirrors; calling one on a null type throws
    /// NullReferenceException.
    /// </summary>
    static class ReverseTypeExtender
    {
        public static bool IsClass(this Type type) => type.IsClass;

        public static bool IsAbstract(this Type type) => type.IsAbstract;

        public static bool IsInterface(this Type type) => type.IsInterface;

        public static bool IsPrimitive(this Type type) => type.IsPrimitive;

        public static bool IsValueType(this Type type) => type.IsValueType;

        public static bool IsGenericType(this Type type) => type.IsGenericType;

        public static bool IsGenericParameter(this Type type) => type.IsGenericParameter;

        public static bool IsGenericTypeDefinition(this Type type) => type.IsGenericTypeDefinition;

        /// <summary>
        /// Returns null for object and for interface types.
        /// </summary>
        public static Type BaseType(this Type type) => type.BaseType;

        public static Assembly Assembly(this Type type) => type.Assembly;
    }
}

namespace TinyIoC
{
    /// <summary>
    /// Allow the default TinyIoC ctor to be indicated so it is always used
    /// </summary>
    [AttributeUsage(AttributeTargets.Constructor, Inherited = false, AllowMultiple = false)]
    public sealed class TinyIoCConstructorAttribute : Attribute
    {
    }
}
