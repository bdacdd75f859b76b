// Stand-in for Zenject's factories and Lazy: Create builds through the container, or through a custom IFactory given by FromFactory.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zenject
{
    public interface IFactory<T> { T Create(); }
    public interface IFactory<P1, T> { T Create(P1 p1); }
    public interface IFactory<P1, P2, T> { T Create(P1 p1, P2 p2); }
    public interface IFactory<P1, P2, P3, T> { T Create(P1 p1, P2 p2, P3 p3); }
    public interface IFactory<P1, P2, P3, P4, T> { T Create(P1 p1, P2 p2, P3 p3, P4 p4); }

    public abstract class FactoryBase
    {
        [Inject] DiContainer _container = null;
        internal Func<object[], object> Custom;

        protected T Make<T>(Type[] types, params object[] args) =>
            (T)(Custom != null ? Custom(args) : _container.Build(typeof(T), types.Zip(args, (t, a) => (t, a)).ToList()));
    }

    public class Factory<T> : FactoryBase, IFactory<T>
    {
        public T Create() => Make<T>(Type.EmptyTypes);
    }

    public class Factory<P1, T> : FactoryBase, IFactory<P1, T>
    {
        public T Create(P1 p1) => Make<T>(new[] { typeof(P1) }, p1);
    }

    public class Factory<P1, P2, T> : FactoryBase, IFactory<P1, P2, T>
    {
        public T Create(P1 p1, P2 p2) => Make<T>(new[] { typeof(P1), typeof(P2) }, p1, p2);
    }

    public class Factory<P1, P2, P3, T> : FactoryBase, IFactory<P1, P2, P3, T>
    {
        public T Create(P1 p1, P2 p2, P3 p3) => Make<T>(new[] { typeof(P1), typeof(P2), typeof(P3) }, p1, p2, p3);
    }

    public class Factory<P1, P2, P3, P4, T> : FactoryBase, IFactory<P1, P2, P3, P4, T>
    {
        public T Create(P1 p1, P2 p2, P3 p3, P4 p4) => Make<T>(new[] { typeof(P1), typeof(P2), typeof(P3), typeof(P4) }, p1, p2, p3, p4);
    }

    public class Lazy<T>
    {
        readonly DiContainer _container;
        readonly InjectContext _context;
        T _value;
        bool _has;

        internal Lazy(DiContainer container, InjectContext context) { _container = container; _context = context; }

        public T Value
        {
            get
            {
                if (!_has) { _value = (T)_container.Resolve(new InjectContext { Container = _container, MemberType = typeof(T), Identifier = _context.Identifier, ObjectType = _context.ObjectType, Optional = _context.Optional }); _has = true; }
                return _value;
            }
        }
    }
}
