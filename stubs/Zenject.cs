// Stand-in for Zenject (dependency injection) and ModestTree.Assert: bindings kept in order,
// singletons built on first resolve, constructor parameters from extra arguments by type, then from
// bindings, then their defaults; [Inject] fields filled after construction, so field cycles resolve.
// Like Zenject's managers, the host runs IInitializable and ITickable in binding order, and
// IDisposable when it leaves the scene.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Zenject
{
    public interface IInitializable
    {
        void Initialize();
    }

    public interface ITickable
    {
        void Tick();
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class InjectAttribute : Attribute
    {
    }

    public abstract class MonoInstaller : MonoBehaviour
    {
        /// <summary>
        /// The installer creates its own container; in Zenject the container is injected into the
        /// installer by its context.
        /// </summary>
        private DiContainer container = new DiContainer();

        public DiContainer Container { get { return container; } }

        public abstract void InstallBindings();
    }

    public class BindingBinder
    {
        private DiContainer container;
        private Type concrete;
        private Type[] contracts;

        internal BindingBinder(DiContainer container, Type concrete, Type[] contracts)
        {
            this.container = container;
            this.concrete = concrete;
            this.contracts = contracts;
        }

        public void AsSingle()
        {
            foreach (var contract in contracts)
                container.Add(contract, () => container.Single(concrete));
        }
    }

    public class DiContainer
    {
        private List<KeyValuePair<Type, Func<object>>> bindings = new List<KeyValuePair<Type, Func<object>>>();
        private Dictionary<Type, object> singles = new Dictionary<Type, object>();

        public DiContainer()
        {
            BindInstance(this);
        }

        public BindingBinder Bind<T>() { return new BindingBinder(this, typeof(T), new[] { typeof(T) }); }

        public BindingBinder BindInterfacesAndSelfTo<T>()
        {
            return new BindingBinder(this, typeof(T), typeof(T).GetInterfaces().Append(typeof(T)).ToArray());
        }

        public void BindInstance<T>(T instance) { Add(typeof(T), () => instance); }

        public T Resolve<T>() { return (T)Resolve(typeof(T)); }

        public List<T> ResolveAll<T>()
        {
            return bindings.Where(b => b.Key == typeof(T)).Select(b => (T)b.Value()).ToList();
        }

        public T Instantiate<T>(object[] extraArgs) { return (T)Instantiate(typeof(T), extraArgs, null); }

        internal void Add(Type contract, Func<object> provider)
        {
            bindings.Add(new KeyValuePair<Type, Func<object>>(contract, provider));
        }

        internal object Single(Type concrete)
        {
            object instance;
            return singles.TryGetValue(concrete, out instance) ? instance : Instantiate(concrete, new object[0], o => singles[concrete] = o);
        }

        private object Resolve(Type contract)
        {
            // The first matching binding wins; Zenject's Resolve throws when more than one binding
            // matches.
            foreach (var binding in bindings)
                if (binding.Key == contract)
                    return binding.Value();
            throw new InvalidOperationException("Unable to resolve " + contract.Name);
        }

        private object Instantiate(Type type, object[] extraArgs, Action<object> built)
        {
            // Extra arguments that no parameter takes are silently dropped; Zenject reports unused
            // passed arguments as an error.
            var extras = extraArgs.ToList();
            var ctor = type.GetConstructors().OrderByDescending(c => c.GetParameters().Length).First();
            var args = ctor.GetParameters().Select(p =>
            {
                var extra = extras.FirstOrDefault(p.ParameterType.IsInstanceOfType);
                if (extra != null)
                {
                    extras.Remove(extra);
                    return extra;
                }
                if (bindings.Any(b => b.Key == p.ParameterType) || !p.HasDefaultValue)
                    return Resolve(p.ParameterType);
                return p.DefaultValue;
            }).ToArray();

            var instance = ctor.Invoke(args);
            if (built != null)
                built(instance);
            for (var t = type; t != null; t = t.BaseType)
                foreach (var field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (field.IsDefined(typeof(InjectAttribute)))
                        field.SetValue(instance, Resolve(field.FieldType));
            return instance;
        }
    }
}

namespace ModestTree
{
    public static class Assert
    {
        public static void That(bool condition)
        {
            if (!condition)
                throw new InvalidOperationException("Assert hit!");
        }
    }
}
