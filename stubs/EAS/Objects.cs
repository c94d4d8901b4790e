// Stand-in for AgileEAS.NET's EAS.Objects: a small container of named components.
using System;
using System.Collections.Generic;
using EAS.Objects.Lifecycle;

namespace EAS.Objects.Lifecycle
{
    public enum LifestyleType
    {
        Singleton
    }
}

namespace EAS.Objects
{
    public interface IContainer
    {
        IDictionary<string, ComponentInfo> ComponentInfos { get; }

        bool HasComponent(string name);

        void RemoveComponent(string name);

        void AddComponent(string name, Type serviceType, Type implementationType, LifestyleType lifestyle);

        object GetComponentInstance(string name);
    }

    public class ComponentInfo
    {
        internal Type ImplementationType;
        internal object Instance;
    }

    public class Container : IContainer
    {
        private readonly Dictionary<string, ComponentInfo> componentInfos = new Dictionary<string, ComponentInfo>();

        public IDictionary<string, ComponentInfo> ComponentInfos
        {
            get
            {
                return componentInfos;
            }
        }

        public bool HasComponent(string name)
        {
            return componentInfos.ContainsKey(name);
        }

        public void RemoveComponent(string name)
        {
            componentInfos.Remove(name);
        }

        public void AddComponent(string name, Type serviceType, Type implementationType, LifestyleType lifestyle)
        {
            ComponentInfo info = new ComponentInfo();
            info.ImplementationType = implementationType;
            componentInfos.Add(name, info);
        }

        public object GetComponentInstance(string name)
        {
            ComponentInfo info = componentInfos[name];
            lock (info)
            {
                if (info.Instance == null)
                {
                    info.Instance = Activator.CreateInstance(info.ImplementationType);
                }
                return info.Instance;
            }
        }
    }
}
