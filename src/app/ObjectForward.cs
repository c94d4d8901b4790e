using System;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace DelegateBinding
{
    internal class DelegateBinder
    {
        internal delegate void ObjectHandler(Object o);
        internal static Module CurrentModule;

        [MethodImpl(MethodImplOptions.NoInlining)]
        static DelegateBinder()
        {
            CurrentModule = typeof(DelegateBinder).Assembly.ManifestModule;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void BindDelegatesToFields(int typemdt)
        {
            Type _type = CurrentModule.ResolveType(0x02000000 + typemdt);
            FieldInfo[] _fields;
            _fields = _type.GetFields();
            for (int file_index = 0; file_index < _fields.Length; file_index++)
            {
                FieldInfo _method = _fields[file_index];
                MethodInfo methodInfo = (MethodInfo)CurrentModule.ResolveMethod(_method.MetadataToken + 0x06000000);
                _method.SetValue(null, Delegate.CreateDelegate(_method.FieldType, methodInfo));
            }
        }
    }
}
