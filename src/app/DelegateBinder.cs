/*
 * Fills a type's public fields with delegates at run time, resolving both the type and each target
 * method through metadata tokens of this assembly's manifest module.
 */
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
        internal static void BindDelegatesToFields(int typeRow)
        {
            // 0x02000000 is the TypeDef token prefix, so a typeRow of 5 resolves token 0x02000005.
            Type type = CurrentModule.ResolveType(0x02000000 + typeRow);
            FieldInfo[] fields;
            fields = type.GetFields();
            for (int fieldIndex = 0; fieldIndex < fields.Length; fieldIndex++)
            {
                FieldInfo field = fields[fieldIndex];
                // A field token such as 0x04000007 plus 0x06000000 gives 0x0A000007, a MemberRef
                // token, so each field is bound to the member reference with the same row number;
                // SetValue with a null target requires every public field to be static and of a
                // delegate type that matches its method.
                MethodInfo methodInfo = (MethodInfo)CurrentModule.ResolveMethod(field.MetadataToken + 0x06000000);
                field.SetValue(null, Delegate.CreateDelegate(field.FieldType, methodInfo));
            }
        }
    }
}
