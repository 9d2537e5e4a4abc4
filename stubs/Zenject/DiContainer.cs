// Stand-in for Zenject's DiContainer: bindings (contract, optional id, provider, condition), resolution with
// constructor, field, property and [PostInject] injection, singletons shared per concrete type, lists of bindings,
// and installers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ModestTree;
using UnityEngine;

namespace Zenject
{
    /// <summary>What is being resolved: its type and id, and the member and class it is injected into.</summary>
    public class InjectContext
    {
        public Type MemberType;
        public string Identifier;
        public Type ParentType;
        public string MemberName;
        public bool Optional;
        public object FallBackValue;
        public DiContainer Container;
    }

    public class DiContainer
    {
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        internal readonly List<Binding> _bindings = new List<Binding>();
        private readonly Dictionary<Type, object> _singletons = new Dictionary<Type, object>();
        [ThreadStatic] private static Stack<Type> _building;

        public DiContainer()
        {
            Bind<DiContainer>().ToInstance(this);
        }

        public ReferenceBinder<TContract> Bind<TContract>(string identifier = null)
        {
            return new ReferenceBinder<TContract>(this, identifier);
        }

        /// <summary>Drops the contract's bindings (with that id), then binds it anew.</summary>
        public ReferenceBinder<TContract> Rebind<TContract>(string identifier = null)
        {
            lock (_bindings) _bindings.RemoveAll(b => b.Contract == typeof(TContract) && b.Identifier == identifier);
            return Bind<TContract>(identifier);
        }

        public ReferenceBinder<TContract> BindValue<TContract>(string identifier = null)
        {
            return Bind<TContract>(identifier);
        }

        /// <summary>Creates the installer (injecting it) and runs its bindings.</summary>
        public void Install<TInstaller>() where TInstaller : IInstaller
        {
            Install((IInstaller)Resolve(new InjectContext { MemberType = typeof(TInstaller), Container = this }));
        }

        public void Install(IInstaller installer)
        {
            if (installer is MonoInstaller mono) mono.Container = this;
            else ((Installer)installer).Container = this;
            installer.InstallBindings();
        }

        public TContract Resolve<TContract>(string identifier = null)
        {
            return (TContract)Resolve(new InjectContext { MemberType = typeof(TContract), Identifier = identifier, Container = this });
        }

        public object Resolve(InjectContext context)
        {
            var matches = Matches(context, false);
            if (matches.Count == 1) return matches[0].Provide(context);
            if (matches.Count > 1)
            {
                throw new ZenjectResolveException("Found multiple matches when only one was expected for " + Describe(context));
            }
            var type = context.MemberType;
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var element = new InjectContext { MemberType = type.GetGenericArguments()[0], Identifier = context.Identifier, ParentType = context.ParentType, MemberName = context.MemberName, Container = this };
                var list = (IList)Activator.CreateInstance(type);
                foreach (var binding in Matches(element, true)) list.Add(binding.Provide(element));
                return list;
            }
            if (context.Optional) return context.FallBackValue;
            if (type.IsClass && !type.IsAbstract && type != typeof(string) && !typeof(Delegate).IsAssignableFrom(type) && context.Identifier == null)
            {
                return Instantiate(type);
            }
            throw new ZenjectResolveException("Unable to resolve " + Describe(context));
        }

        private static string Describe(InjectContext context)
        {
            return context.MemberType.Name + (context.Identifier == null ? "" : " with id '" + context.Identifier + "'")
                + (context.ParentType == null ? "" : " while injecting into " + context.ParentType.Name + "." + context.MemberName);
        }

        /// <summary>The bindings that serve the context; unless all are wanted, conditional ones win over the others.</summary>
        private List<Binding> Matches(InjectContext context, bool all)
        {
            List<Binding> matches;
            lock (_bindings) matches = _bindings.Where(b => b.Contract == context.MemberType && b.Identifier == context.Identifier
                                               && (b.Condition == null || b.Condition(context))).ToList();
            if (!all && matches.Any(b => b.Condition != null)) matches.RemoveAll(b => b.Condition == null);
            return matches;
        }

        internal object Single(Type concrete)
        {
            lock (_singletons)
            {
                if (!_singletons.TryGetValue(concrete, out var instance))
                {
                    instance = Instantiate(concrete);
                    _singletons[concrete] = instance;
                }
                return instance;
            }
        }

        /// <summary>Disposes the IDisposable singles it made, the last made first (their scene has gone).</summary>
        internal void DisposeSingles()
        {
            List<object> singles;
            lock (_singletons) singles = _singletons.Values.Reverse().ToList();
            foreach (var single in singles.OfType<IDisposable>()) single.Dispose();
        }

        /// <summary>Builds the type through its [Inject] constructor (else its public one), then injects it.</summary>
        internal object Instantiate(Type type)
        {
            _building = _building ?? new Stack<Type>();
            if (_building.Contains(type)) throw new ZenjectResolveException("Circular dependency on " + type.Name);
            _building.Push(type);
            try
            {
                object instance;
                if (typeof(Component).IsAssignableFrom(type))
                {
                    // A component type gets a new GameObject named after it in this stub;
                    // Zenject's own instantiation rejects component types with an error instead.
                    instance = new GameObject(type.Name).AddComponent(type);
                }
                else
                {
                    var ctors = type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    var ctor = ctors.FirstOrDefault(c => c.IsDefined(typeof(InjectAttribute), true))
                               ?? ctors.Where(c => c.IsPublic).OrderBy(c => c.GetParameters().Length).FirstOrDefault()
                               ?? ctors.OrderBy(c => c.GetParameters().Length).First();
                    instance = ctor.Invoke(ResolveParameters(ctor, type));
                }
                Inject(instance);
                return instance;
            }
            catch (TargetInvocationException e)
            {
                throw new ZenjectResolveException("Constructing " + type.Name + " failed: " + e.InnerException.Message, e.InnerException);
            }
            finally
            {
                _building.Pop();
            }
        }

        private object[] ResolveParameters(MethodBase method, Type parent)
        {
            return method.GetParameters().Select(p =>
            {
                var attribute = p.Attribute<InjectAttribute>();
                return Resolve(new InjectContext
                {
                    MemberType = p.ParameterType, Identifier = attribute?.Identifier, ParentType = parent, MemberName = p.Name,
                    Optional = p.HasDefaultValue || attribute is InjectOptionalAttribute, FallBackValue = p.HasDefaultValue ? p.DefaultValue : null,
                    Container = this
                });
            }).ToArray();
        }

        /// <summary>Fills the object's [Inject] fields and properties, then calls its [PostInject] methods.</summary>
        public void Inject(object injectable)
        {
            var type = injectable.GetType();
            var hierarchy = new List<Type>();
            for (var t = type; t != null && t != typeof(object); t = t.BaseType) hierarchy.Insert(0, t);
            foreach (var t in hierarchy)
            {
                foreach (var member in t.GetFields(Members).Cast<MemberInfo>().Concat(t.GetProperties(Members)))
                {
                    var attribute = member.Attribute<InjectAttribute>();
                    if (attribute == null) continue;
                    var field = member as FieldInfo;
                    var property = member as PropertyInfo;
                    var value = Resolve(new InjectContext
                    {
                        MemberType = field != null ? field.FieldType : property.PropertyType, Identifier = attribute.Identifier,
                        ParentType = type, MemberName = member.Name, Optional = attribute is InjectOptionalAttribute,
                        FallBackValue = null, Container = this
                    });
                    if (field != null) field.SetValue(injectable, value);
                    else property.SetValue(injectable, value);
                }
            }
            foreach (var method in hierarchy.SelectMany(t => t.GetMethods(Members)).Where(m => m.IsDefined(typeof(PostInjectAttribute), true)))
            {
                try
                {
                    method.Invoke(injectable, ResolveParameters(method, type));
                }
                catch (TargetInvocationException e)
                {
                    throw new ZenjectResolveException(type.Name + "." + method.Name + " failed: " + e.InnerException.Message, e.InnerException);
                }
            }
        }

        /// <summary>Injects every script on the object and its children.</summary>
        public void InjectGameObject(GameObject gameObject)
        {
            foreach (var script in gameObject.GetComponentsInChildren<MonoBehaviour>(true)) Inject(script);
        }
    }

    internal class Binding
    {
        public Type Contract;
        public string Identifier;
        public Func<InjectContext, object> Provide;
        public Func<InjectContext, bool> Condition;
    }

    /// <summary>Chooses what a binding gives: the To* forms.</summary>
    public class ReferenceBinder<TContract>
    {
        private readonly DiContainer _container;
        private readonly string _identifier;

        internal ReferenceBinder(DiContainer container, string identifier)
        {
            _container = container;
            _identifier = identifier;
        }

        private BindingConditionSetter Add(Func<InjectContext, object> provide)
        {
            var binding = new Binding { Contract = typeof(TContract), Identifier = _identifier, Provide = provide };
            lock (_container._bindings) _container._bindings.Add(binding);
            return new BindingConditionSetter(binding);
        }

        /// <summary>One instance per concrete type, shared by every contract bound to it.</summary>
        public BindingConditionSetter ToSingle<TConcrete>() where TConcrete : TContract
        {
            return Add(ctx => _container.Single(typeof(TConcrete)));
        }

        public BindingConditionSetter ToSingle()
        {
            return ToSingle<TContract>();
        }

        public BindingConditionSetter ToTransient<TConcrete>() where TConcrete : TContract
        {
            return Add(ctx => _container.Instantiate(typeof(TConcrete)));
        }

        public BindingConditionSetter ToTransient()
        {
            return ToTransient<TContract>();
        }

        public BindingConditionSetter ToInstance<TConcrete>(TConcrete instance) where TConcrete : TContract
        {
            return Add(ctx => instance);
        }

        public BindingConditionSetter To(TContract value)
        {
            return Add(ctx => value);
        }

        /// <summary>Calls the method on every resolve.</summary>
        public BindingConditionSetter ToMethod(Func<InjectContext, TContract> method)
        {
            return Add(ctx => method(ctx));
        }

        /// <summary>Calls the method on the first resolve and keeps its result.</summary>
        public BindingConditionSetter ToSingleMethod<TConcrete>(Func<InjectContext, TConcrete> method) where TConcrete : TContract
        {
            var made = false;
            object instance = null;
            return Add(ctx =>
            {
                lock (method)
                {
                    if (!made)
                    {
                        instance = method(ctx);
                        made = true;
                    }
                    return instance;
                }
            });
        }

        /// <summary>Gives whatever the concrete type's own binding gives.</summary>
        public BindingConditionSetter ToLookup<TConcrete>() where TConcrete : TContract
        {
            return Add(ctx => _container.Resolve(new InjectContext { MemberType = typeof(TConcrete), ParentType = ctx.ParentType, MemberName = ctx.MemberName, Container = _container }));
        }

        /// <summary>A new copy of the prefab (a new object when there is none) on every resolve, injected.</summary>
        public BindingConditionSetter ToTransientPrefab<TConcrete>(GameObject prefab) where TConcrete : Component, TContract
        {
            return Add(ctx =>
            {
                var go = prefab == null ? new GameObject(typeof(TConcrete).Name) : UnityEngine.Object.Instantiate(prefab);
                var component = go.GetComponent<TConcrete>() ?? go.AddComponent<TConcrete>();
                _container.InjectGameObject(go);
                return component;
            });
        }
    }

    /// <summary>Narrows a binding to the places it serves.</summary>
    public class BindingConditionSetter
    {
        private readonly Binding _binding;

        internal BindingConditionSetter(Binding binding)
        {
            _binding = binding;
        }

        public void When(Func<InjectContext, bool> condition)
        {
            _binding.Condition = condition;
        }

        /// <summary>Only for injection into these types or classes deriving from or implementing them.</summary>
        public void WhenInjectedInto(params Type[] targets)
        {
            When(ctx => targets.Any(t => ctx.ParentType.DerivesFromOrEqual(t)));
        }

        public void WhenInjectedInto<TTarget>()
        {
            WhenInjectedInto(typeof(TTarget));
        }

        /// <summary>Only for the named constructor parameter of that type.</summary>
        public void WhenConstructorArgument<TTarget>(string parameterName)
        {
            When(ctx => ctx.ParentType.DerivesFromOrEqual(typeof(TTarget)) && ctx.MemberName == parameterName);
        }
    }
}
