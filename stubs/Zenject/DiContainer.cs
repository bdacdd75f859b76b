// Stand-in for Zenject's DiContainer: bindings, reflection injection and sub-containers, written from the game's calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Zenject
{
    /// <summary>
    /// Resolves a request by walking from the container up through its parents: the first container
    /// that holds matching bindings answers, and two matches there throw. A binding builds its
    /// object through a method, or else through the [Inject] constructor or the public constructor
    /// with the most parameters. Parameters are filled first from typed extra arguments and then by
    /// resolving. [Inject] fields and properties are set from the base type down, and [Inject]
    /// methods run after them. AsSingle without a method shares one instance per concrete type in
    /// the owning container, while AsCached keeps one value per binding. An unbound List&lt;T&gt;
    /// collects every match up the chain, and building a type already under construction in the
    /// same container throws as circular.
    /// </summary>
    public class ZenjectException : Exception
    {
        public ZenjectException(string message) : base(message) { }
    }

    [AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Parameter)]
    public class InjectAttribute : Attribute
    {
        public object Id { get; set; }
    }

    public class InjectOptionalAttribute : InjectAttribute { }

    public class InjectContext
    {
        public DiContainer Container;
        public Type MemberType;
        public object Identifier;
        public Type ObjectType;
        public bool Optional;
    }

    internal class Binding
    {
        public DiContainer Owner;
        public List<Type> Contracts;
        public object Id;
        public Type Concrete;
        public Func<InjectContext, object> Method;
        public bool Single, Cached, NonLazy;
        public Func<InjectContext, bool> Condition;
        public List<(Type, object)> Args = new List<(Type, object)>();
        object _value;
        bool _has;

        public object Get(Type contract, InjectContext ctx)
        {
            if (Single && Method == null)
            {
                var type = Concrete ?? contract;
                return Owner.Singles.TryGetValue(type, out var s) ? s : Owner.Build(type, Args, o => Owner.Singles[type] = o);
            }
            if (_has) return _value;
            var v = Method != null ? Method(ctx) : Owner.Build(Concrete ?? contract, Args);
            if (Single || Cached) { _value = v; _has = true; }
            return v;
        }
    }

    public class DiContainer
    {
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        readonly DiContainer _parent;
        readonly List<Binding> _bindings = new List<Binding>();
        readonly HashSet<Type> _building = new HashSet<Type>();
        internal readonly Dictionary<Type, object> Singles = new Dictionary<Type, object>();

        public DiContainer() { }
        public DiContainer(DiContainer parent) { _parent = parent; }

        public DiContainer CreateSubContainer() => new DiContainer(this);

        internal Binding Add(IEnumerable<Type> contracts, Type concrete = null)
        {
            var b = new Binding { Owner = this, Contracts = contracts.ToList(), Concrete = concrete };
            _bindings.Add(b);
            return b;
        }

        public ConcreteBinder<T> Bind<T>() => new ConcreteBinder<T>(Add(new[] { typeof(T) }));
        public ConcreteBinder<T1> Bind<T1, T2>() => new ConcreteBinder<T1>(Add(new[] { typeof(T1), typeof(T2) }));
        public ConcreteBinder<object> Bind(params Type[] contracts) => new ConcreteBinder<object>(Add(contracts));
        public ConcreteBinder<T> BindInterfacesTo<T>() => new ConcreteBinder<T>(Add(typeof(T).GetInterfaces(), typeof(T)));
        public ConcreteBinder<T> BindInterfacesAndSelfTo<T>() => new ConcreteBinder<T>(Add(typeof(T).GetInterfaces().Prepend(typeof(T)), typeof(T)));
        public ConcreteBinder<object> BindInterfacesAndSelfTo(Type type) => new ConcreteBinder<object>(Add(type.GetInterfaces().Prepend(type), type));
        public ConcreteBinder<T> BindInstance<T>(T instance) => Bind<T>().FromInstance(instance);

        public FactoryBinder BindFactory<T, TFactory>() where TFactory : Factory<T> => BindFactory(typeof(TFactory), typeof(T));
        public FactoryBinder BindFactory<P1, T, TFactory>() where TFactory : Factory<P1, T> => BindFactory(typeof(TFactory), typeof(P1), typeof(T));
        public FactoryBinder BindFactory<P1, P2, T, TFactory>() where TFactory : Factory<P1, P2, T> => BindFactory(typeof(TFactory), typeof(P1), typeof(P2), typeof(T));
        public FactoryBinder BindFactory<P1, P2, P3, T, TFactory>() where TFactory : Factory<P1, P2, P3, T> => BindFactory(typeof(TFactory), typeof(P1), typeof(P2), typeof(P3), typeof(T));
        public FactoryBinder BindFactory<P1, P2, P3, P4, T, TFactory>() where TFactory : Factory<P1, P2, P3, P4, T> => BindFactory(typeof(TFactory), typeof(P1), typeof(P2), typeof(P3), typeof(P4), typeof(T));

        FactoryBinder BindFactory(Type factoryType, params Type[] signature)
        {
            var fb = new FactoryBinder();
            var b = Add(new[] { factoryType });
            b.Cached = true;
            b.Method = ctx =>
            {
                var f = (FactoryBase)Build(factoryType, new List<(Type, object)>());
                if (fb.Custom != null)
                {
                    var create = new[] { typeof(IFactory<>), typeof(IFactory<,>), typeof(IFactory<,,>), typeof(IFactory<,,,>), typeof(IFactory<,,,,>) }[signature.Length - 1]
                        .MakeGenericType(signature).GetMethod("Create");
                    object custom = null;
                    f.Custom = args => Invoke(create, custom ??= Instantiate(fb.Custom), args);
                }
                return f;
            };
            return fb;
        }

        static object Invoke(MethodBase m, object target, object[] args)
        {
            try { return m is ConstructorInfo c ? c.Invoke(args) : m.Invoke(target, args); }
            catch (TargetInvocationException e) when (e.InnerException != null) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
        }

        IEnumerable<Binding> Matches(InjectContext c) =>
            _bindings.Where(b => b.Contracts.Contains(c.MemberType) && Equals(b.Id, c.Identifier) && (b.Condition == null || b.Condition(c)));

        internal object Resolve(InjectContext c)
        {
            var t = c.MemberType;
            if (t == typeof(DiContainer) && c.Identifier == null) return this;
            for (var d = this; d != null; d = d._parent)
            {
                var found = d.Matches(c).ToList();
                if (found.Count > 1)
                    throw new ZenjectException($"Found multiple matches when only one was expected for type '{t}'{Where(c)}");
                if (found.Count == 1) return found[0].Get(t, c);
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (var o in ResolveAll(new InjectContext { Container = this, MemberType = t.GetGenericArguments()[0], Identifier = c.Identifier, ObjectType = c.ObjectType }, false))
                    list.Add(o);
                return list;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Lazy<>))
                return Activator.CreateInstance(t, BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { this, c }, null);
            if (c.Optional) return null;
            throw new ZenjectException($"Unable to resolve '{t}'{Where(c)}");
        }

        static string Where(InjectContext c) =>
            (c.Identifier == null ? "" : $" with ID '{c.Identifier}'") + (c.ObjectType == null ? "" : $" while building object with type '{c.ObjectType}'");

        internal IEnumerable<object> ResolveAll(InjectContext c, bool localOnly)
        {
            var result = new List<object>();
            for (var d = this; d != null; d = localOnly ? null : d._parent)
                foreach (var b in d.Matches(c).ToList())
                    result.Add(b.Get(c.MemberType, c));
            return result;
        }

        internal List<T> ResolveLocal<T>() => ResolveAll(new InjectContext { Container = this, MemberType = typeof(T) }, true).Cast<T>().ToList();

        internal void ResolveNonLazy()
        {
            foreach (var b in _bindings.Where(x => x.NonLazy).ToList())
            {
                var type = b.Concrete ?? b.Contracts.First();
                b.Get(type, new InjectContext { Container = this, MemberType = type, Identifier = b.Id });
            }
        }

        public object Resolve(Type type) => Resolve(new InjectContext { Container = this, MemberType = type });
        public T Resolve<T>() => (T)Resolve(typeof(T));
        public T ResolveId<T>(object id) => (T)Resolve(new InjectContext { Container = this, MemberType = typeof(T), Identifier = id });
        public object TryResolve(Type type) => Resolve(new InjectContext { Container = this, MemberType = type, Optional = true });
        public T TryResolve<T>() where T : class => (T)TryResolve(typeof(T));

        internal object Build(Type type, List<(Type, object)> args, Action<object> beforeInject = null)
        {
            var ctors = type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            var ctor = ctors.FirstOrDefault(x => x.IsDefined(typeof(InjectAttribute)))
                ?? ctors.OrderByDescending(x => x.IsPublic).ThenByDescending(x => x.GetParameters().Length).FirstOrDefault();
            if (ctor == null || type.IsAbstract)
                throw new ZenjectException($"Unable to instantiate type '{type}': it has no usable constructor");
            if (!_building.Add(type)) throw new ZenjectException($"Circular dependency while building type '{type}'");
            var left = args.ToList();
            object o;
            try { o = Invoke(ctor, null, Params(ctor, type, left)); }
            finally { _building.Remove(type); }
            beforeInject?.Invoke(o);
            Inject(o, left);
            return o;
        }

        object[] Params(MethodBase m, Type objectType, List<(Type T, object V)> left) => m.GetParameters().Select(p =>
        {
            var i = left.FindIndex(a => p.ParameterType.IsAssignableFrom(a.T));
            if (i >= 0) { var v = left[i].V; left.RemoveAt(i); return v; }
            var attr = p.GetCustomAttribute<InjectAttribute>();
            var o = Resolve(new InjectContext { Container = this, MemberType = p.ParameterType, Identifier = attr?.Id, ObjectType = objectType, Optional = attr is InjectOptionalAttribute || p.HasDefaultValue });
            return o ?? (p.HasDefaultValue ? p.DefaultValue : null);
        }).ToArray();

        object Member(Type type, InjectAttribute attr, Type objectType, List<(Type T, object V)> left)
        {
            var i = left.FindIndex(a => type.IsAssignableFrom(a.T));
            if (i >= 0) { var v = left[i].V; left.RemoveAt(i); return v; }
            return Resolve(new InjectContext { Container = this, MemberType = type, Identifier = attr.Id, ObjectType = objectType, Optional = attr is InjectOptionalAttribute });
        }

        void Inject(object o, List<(Type T, object V)> left)
        {
            var hierarchy = new List<Type>();
            for (var t = o.GetType(); t != null && t != typeof(object); t = t.BaseType) hierarchy.Insert(0, t);
            foreach (var t in hierarchy)
            {
                foreach (var f in t.GetFields(Members))
                    if (f.GetCustomAttribute<InjectAttribute>() is InjectAttribute a && Member(f.FieldType, a, o.GetType(), left) is object v) f.SetValue(o, v);
                foreach (var p in t.GetProperties(Members))
                    if (p.GetCustomAttribute<InjectAttribute>() is InjectAttribute a && Member(p.PropertyType, a, o.GetType(), left) is object v) p.SetValue(o, v);
            }
            foreach (var t in hierarchy)
                foreach (var m in t.GetMethods(Members))
                    if (m.IsDefined(typeof(InjectAttribute))) Invoke(m, o, Params(m, o.GetType(), left));
        }

        static List<(Type, object)> Typed(object[] args) => (args ?? new object[0]).Where(a => a != null).Select(a => (a.GetType(), a)).ToList();

        public void Inject(object injectable) => Inject(injectable, new List<(Type, object)>());
        public object Instantiate(Type type, params object[] args) => Build(type, Typed(args));
        public T Instantiate<T>(params object[] args) => (T)Instantiate(typeof(T), args);

        public T InstantiateComponent<T>(GameObject gameObject) where T : Component
        {
            var c = gameObject.AddComponent<T>();
            Inject(c);
            return c;
        }

        public GameObject InstantiatePrefab(GameObject prefab) => InstantiatePrefab(prefab, null);

        public GameObject InstantiatePrefab(GameObject prefab, Transform parent)
        {
            var go = Object.Instantiate(prefab, parent);
            foreach (var mb in go.GetComponentsInChildren<MonoBehaviour>(true)) Inject(mb);
            return go;
        }
    }
}
