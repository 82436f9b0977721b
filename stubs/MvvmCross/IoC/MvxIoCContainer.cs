// Stands in for MvvmCross (IoC): the container that holds singletons and builds types by
// constructor injection.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace MvvmCross.IoC
{
    /// <summary>
    /// Singleton registrations keyed by the registered type. Factories and lazily constructed
    /// types run on the first resolve; once one succeeds its result is kept.
    /// </summary>
    public class MvxIoCContainer : IMvxIoCProvider
    {
        private readonly Dictionary<Type, Singleton> _singletons = new Dictionary<Type, Singleton>();

        public T Resolve<T>() where T : class
        {
            return (T)Resolve(typeof(T));
        }

        public bool TryResolve<T>(out T resolved) where T : class
        {
            var found = TryResolve(typeof(T), out var instance);
            resolved = (T)instance;
            return found;
        }

        public void RegisterSingleton<TInterface>(TInterface theObject) where TInterface : class
        {
            Register(typeof(TInterface), () => theObject);
        }

        public void RegisterSingleton<TInterface>(Func<TInterface> theConstructor) where TInterface : class
        {
            Register(typeof(TInterface), () => theConstructor());
        }

        public void LazyConstructAndRegisterSingleton<TInterface, TType>()
            where TInterface : class
            where TType : class, TInterface
        {
            Register(typeof(TInterface), () => IoCConstruct(typeof(TType)));
        }

        /// <summary>
        /// Resolves a type or throws, naming it.
        /// </summary>
        internal object Resolve(Type type)
        {
            if (!TryResolve(type, out var instance))
            {
                throw new InvalidOperationException("Failed to resolve type " + type.FullName);
            }

            return instance;
        }

        /// <summary>
        /// A registered type gives its singleton. An unregistered concrete class is constructed and
        /// registered, so later resolves see the same instance; interfaces and abstract classes
        /// without a registration give false.
        /// </summary>
        internal bool TryResolve(Type type, out object instance)
        {
            Singleton singleton;
            lock (_singletons)
            {
                if (!_singletons.TryGetValue(type, out singleton))
                {
                    if (type.IsInterface || type.IsAbstract)
                    {
                        instance = null;
                        return false;
                    }

                    singleton = new Singleton(() => IoCConstruct(type));
                    _singletons[type] = singleton;
                }
            }

            instance = singleton.Get();
            return true;
        }

        /// <summary>
        /// Builds a new instance through the public constructor with the most parameters, each
        /// resolved from this container.
        /// </summary>
        internal object IoCConstruct(Type type)
        {
            var constructor = type.GetConstructors()
                .OrderByDescending(c => c.GetParameters().Length)
                .FirstOrDefault();
            if (constructor == null)
            {
                throw new InvalidOperationException("No public constructor on type " + type.FullName);
            }

            var arguments = constructor.GetParameters().Select(p => Resolve(p.ParameterType)).ToArray();
            try
            {
                return constructor.Invoke(arguments);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        private void Register(Type type, Func<object> create)
        {
            lock (_singletons)
            {
                _singletons[type] = new Singleton(create);
            }
        }

        /// <summary>
        /// One registration: made on the first <see cref="Get"/>; a failed attempt is retried later.
        /// </summary>
        private class Singleton
        {
            private readonly Func<object> _create;
            private object _value;
            private bool _created;

            public Singleton(Func<object> create)
            {
                _create = create;
            }

            public object Get()
            {
                lock (this)
                {
                    if (!_created)
                    {
                        _value = _create();
                        _created = true;
                    }

                    return _value;
                }
            }
        }
    }
}
