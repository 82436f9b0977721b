// Stands in for MvvmCross (IoC): the container interface, with the members the app calls.
using System;

namespace MvvmCross.IoC
{
    /// <summary>
    /// Registers and resolves the app's services.
    /// </summary>
    public interface IMvxIoCProvider
    {
        /// <summary>
        /// The registered instance; an unregistered concrete class is built through its
        /// constructor and kept. Throws when neither applies.
        /// </summary>
        T Resolve<T>() where T : class;

        /// <summary>
        /// As <see cref="Resolve{T}"/>, but false instead of an exception.
        /// </summary>
        bool TryResolve<T>(out T resolved) where T : class;

        void RegisterSingleton<TInterface>(TInterface theObject) where TInterface : class;

        /// <summary>
        /// The factory runs on the first resolve; its result is kept.
        /// </summary>
        void RegisterSingleton<TInterface>(Func<TInterface> theConstructor) where TInterface : class;

        /// <summary>
        /// TType is built on the first resolve, its constructor parameters resolved; it is kept.
        /// </summary>
        void LazyConstructAndRegisterSingleton<TInterface, TType>()
            where TInterface : class
            where TType : class, TInterface;
    }
}
