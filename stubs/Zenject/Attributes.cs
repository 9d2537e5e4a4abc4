// Stand-in for Zenject's injection attributes ([Inject], [Inject("id")], [InjectOptional], [PostInject]) and for the
// ModestTree type helpers the container uses.
using System;
using System.Reflection;

namespace Zenject
{
    /// <summary>Marks the constructor to use, or a field, property or parameter to fill (optionally by id).</summary>
    [AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Parameter)]
    public class InjectAttribute : Attribute
    {
        public InjectAttribute()
        {
        }

        public InjectAttribute(string identifier)
        {
            Identifier = identifier;
        }

        public string Identifier { get; private set; }
    }

    /// <summary>Like [Inject], but left at its default when nothing is bound.</summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Parameter)]
    public class InjectOptionalAttribute : InjectAttribute
    {
        public InjectOptionalAttribute()
        {
        }

        public InjectOptionalAttribute(string identifier) : base(identifier)
        {
        }
    }

    /// <summary>A method called once the object's fields and properties are injected.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class PostInjectAttribute : Attribute
    {
    }

    public class ZenjectResolveException : Exception
    {
        public ZenjectResolveException(string message, Exception inner = null) : base(message, inner)
        {
        }
    }
}

namespace ModestTree
{
    public static class TypeExtensions
    {
        public static bool DerivesFromOrEqual(this Type type, Type baseType)
        {
            return type != null && baseType.IsAssignableFrom(type);
        }

        public static T Attribute<T>(this ICustomAttributeProvider member) where T : System.Attribute
        {
            var found = member.GetCustomAttributes(typeof(T), true);
            return found.Length > 0 ? (T)found[0] : null;
        }
    }
}
