// Stand-in for TinyIoC's container (not served by NuGet here): Current, Register with
// AsSingleton/AsMultiInstance, Resolve with constructor injection, and Unregister.
using System;
using System.Collections.Generic;
using System.Linq;

namespace TinyIoC
{
    public sealed class TinyIoCContainer
    {
        public static TinyIoCContainer Current { get; } = new TinyIoCContainer();

        private readonly Dictionary<Type, RegisterOptions> _registrations = new Dictionary<Type, RegisterOptions>();

        /// <summary>
        /// Without a lifetime call, an interface or abstract type is a singleton and a concrete
        /// type a new instance on every resolve.
        /// </summary>
        public RegisterOptions Register<RegisterType, RegisterImplementation>()
            where RegisterType : class
            where RegisterImplementation : class, RegisterType
        {
            var options = new RegisterOptions(typeof(RegisterImplementation))
            {
                Singleton = typeof(RegisterType).IsInterface || typeof(RegisterType).IsAbstract
            };
            lock (_registrations)
            {
                _registrations[typeof(RegisterType)] = options;
            }
            return options;
        }

        public bool Unregister<RegisterType>()
        {
            lock (_registrations)
            {
                return _registrations.Remove(typeof(RegisterType));
            }
        }

        public ResolveType Resolve<ResolveType>() where ResolveType : class
        {
            return (ResolveType)Resolve(typeof(ResolveType));
        }

        private object Resolve(Type type)
        {
            RegisterOptions options;
            lock (_registrations)
            {
                _registrations.TryGetValue(type, out options);
            }
            if (options == null)
            {
                if (type.IsInterface || type.IsAbstract)
                {
                    // This stub throws InvalidOperationException here, where TinyIoC throws its
                    // own TinyIoCResolutionException.
                    throw new InvalidOperationException("Unable to resolve type: " + type.FullName);
                }
                return Construct(type);
            }
            if (!options.Singleton)
            {
                return Construct(options.ImplementationType);
            }
            lock (options)
            {
                return options.Instance ?? (options.Instance = Construct(options.ImplementationType));
            }
        }

        /// <summary>
        /// Uses the constructor with the most parameters, each resolved from the container.
        /// </summary>
        private object Construct(Type type)
        {
            // This stub takes the constructor with the most parameters even when some of them
            // can't be resolved, whereas TinyIoC picks the greediest constructor it can resolve.
            var constructor = type.GetConstructors()
                .OrderByDescending(c => c.GetParameters().Length)
                .First();
            var arguments = constructor.GetParameters().Select(p => Resolve(p.ParameterType)).ToArray();
            return constructor.Invoke(arguments);
        }

        public sealed class RegisterOptions
        {
            internal RegisterOptions(Type implementationType)
            {
                ImplementationType = implementationType;
            }

            internal Type ImplementationType { get; }

            internal bool Singleton { get; set; }

            internal object Instance { get; set; }

            public RegisterOptions AsSingleton()
            {
                Singleton = true;
                return this;
            }

            public RegisterOptions AsMultiInstance()
            {
                Singleton = false;
                return this;
            }
        }
    }
}
