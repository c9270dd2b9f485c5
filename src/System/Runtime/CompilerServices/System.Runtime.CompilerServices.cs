/*
 * Defines two internal attributes that carry nullability flags as bytes. NullableAttribute holds
 * an array of flags, built from a single byte or taken from a given array, while
 * NullableContextAttribute holds one flag. Their AttributeUsage settings allow one use per target
 * and turn off inheritance.
 */
namespace System.Runtime.CompilerServices
{
#pragma warning disable CS0436
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.GenericParameter, AllowMultiple = false, Inherited = false)]
#pragma warning restore CS0436
#pragma warning disable CA1050 // Declare types in namespaces
    internal sealed class NullableAttribute : Attribute
#pragma warning restore CA1050 // Declare types in namespaces
    {
        public readonly byte[] NullableFlags;

        /// <summary>
        /// Wraps the single byte in a one-element array, so NullableFlags is an array whichever
        /// constructor runs.
        /// </summary>
        public NullableAttribute(byte v)
        {
            NullableFlags = new byte[] { v };
        }

        /// <summary>
        /// Stores the passed array reference itself, so later changes to that array show through
        /// NullableFlags.
        /// </summary>
        public NullableAttribute(byte[] v)
        {
            NullableFlags = v;
        }
    }

#pragma warning disable CS0436
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Method | AttributeTargets.Interface | AttributeTargets.Delegate, AllowMultiple = false, Inherited = false)]
#pragma warning restore CS0436
#pragma warning disable CA1050 // Declare types in namespaces
    internal sealed class NullableContextAttribute : Attribute
#pragma warning restore CA1050 // Declare types in namespaces
    {
        public readonly byte Flag;

        public NullableContextAttribute(byte v)
        {
            Flag = v;
        }
    }
}
#pragma warning restore CS0436
