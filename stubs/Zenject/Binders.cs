// Stand-in for Zenject's fluent binders: Bind(...).WithId/To/From.../As.../WithArguments/When.../NonLazy.
using System;
using System.Linq;

namespace Zenject
{
    /// <summary>
    /// Each call writes one setting onto the shared Binding and returns the same binder, so
    /// settings chain in any order and the container reads them later.
    /// </summary>
    public class ConcreteBinder<T>
    {
        readonly Binding _b;
        internal ConcreteBinder(Binding binding) { _b = binding; }

        public ConcreteBinder<T> WithId(object id) { _b.Id = id; return this; }
        public ConcreteBinder<T> To<TConcrete>() where TConcrete : T { _b.Concrete = typeof(TConcrete); return this; }
        public ConcreteBinder<T> FromNew() { _b.Method = null; return this; }
        public ConcreteBinder<T> FromInstance(T instance) { _b.Method = _ => instance; return this; }
        public ConcreteBinder<T> FromMethod(Func<InjectContext, T> method) { _b.Method = c => method(c); return this; }
        public ConcreteBinder<T> FromFactory<TFactory>() where TFactory : IFactory<T>
        {
            _b.Method = _ => ((IFactory<T>)_b.Owner.Instantiate(typeof(TFactory))).Create();
            return this;
        }
        public ConcreteBinder<T> AsSingle() { _b.Single = true; return this; }
        public ConcreteBinder<T> AsCached() { _b.Cached = true; return this; }
        public ConcreteBinder<T> AsTransient() { _b.Single = _b.Cached = false; return this; }
        public ConcreteBinder<T> WithArguments(params object[] args) { _b.Args = args.Where(a => a != null).Select(a => (a.GetType(), a)).ToList(); return this; }
        public ConcreteBinder<T> WhenInjectedInto(params Type[] targets)
        {
            _b.Condition = c => c.ObjectType != null && targets.Any(t => t.IsAssignableFrom(c.ObjectType));
            return this;
        }
        public ConcreteBinder<T> WhenInjectedInto<TTarget>() => WhenInjectedInto(typeof(TTarget));
        public ConcreteBinder<T> NonLazy() { _b.NonLazy = true; return this; }
    }

    public class FactoryBinder
    {
        internal Type Custom;
        public void FromFactory<TCustom>() { Custom = typeof(TCustom); }
    }
}
