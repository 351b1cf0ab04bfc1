/*
 * Builds addition and subtraction delegates for generic operand types by emitting IL at run time,
 * and caches them. Each getter creates its DynamicMethod only on first access, stores the delegate
 * in a static field, and returns the cached one afterwards. Because static fields belong to each
 * closed generic type, the factory for int and the factory for double keep separate caches.
 * Primitive left operands use the raw IL add or sub instruction, while other types call the
 * operator method they declare.
 */
using System;
using System.Reflection.Emit;
using System.Reflection;
using System.Text;

namespace torneTec.Common.PropertyConfiguration.Adapter
{
    /// <summary>
    /// Generic plus-operator factory.
    /// </summary>
    /// <typeparam name="TLeft">Left operand type</typeparam>
    /// <typeparam name="TRight">Right operand type</typeparam>
    /// <typeparam name="TResult">Result type</typeparam>
    /// <typeparam name="TOwner">Calling type</typeparam>
    public static class GenericOperatorFactory<TLeft, TRight, TResult, TOwner>
    {
        /// <summary>
        /// Null until Add is first read; it then holds the emitted delegate for this combination of
        /// type arguments.
        /// </summary>
        private static BinaryOperator<TLeft, TRight, TResult> add;
        private static BinaryOperator<TLeft, TRight, TResult> subtract;

        /// <summary>
        /// Gets the operator for plus operation.
        /// </summary>
        /// <value>Plus operator.</value>
        public static BinaryOperator<TLeft, TRight, TResult> Add
        {
            get
            {
                if (add == null)
                {
                    // The method name joins the operator name and all four type names with colons.
                    // For example, int everywhere with owner GenericType<int> yields
                    // "op_Addition:System.Int32:System.Int32:System.Int32:" followed by the
                    // owner's full name.
                    StringBuilder sb = new StringBuilder();
                    string sep = ":";
                    sb.Append("op_Addition");
                    sb.Append(sep);
                    sb.Append(typeof(TLeft).ToString());
                    sb.Append(sep);
                    sb.Append(typeof(TRight).ToString());
                    sb.Append(sep);
                    sb.Append(typeof(TResult).ToString());
                    sb.Append(sep);
                    sb.Append(typeof(TOwner).ToString());

                    // The method takes (TLeft, TRight), declares TLeft as its return type, and is
                    // attached to TOwner, which gives the emitted code that type's access rights.
                    DynamicMethod addMethod = new DynamicMethod(sb.ToString(), typeof(TLeft), new Type[] { typeof(TLeft), typeof(TRight) }, typeof(TOwner));
                    ILGenerator generator = addMethod.GetILGenerator();

                    // Both arguments are pushed in order, so the following add instruction or
                    // operator call consumes left and then right.
                    generator.Emit(OpCodes.Ldarg_0);
                    generator.Emit(OpCodes.Ldarg_1);
                    // Primitive types such as int or double declare no op_Addition method, so the
                    // IL add instruction is the only way to combine them.
                    if (typeof(TLeft).IsPrimitive)
                    {
                        generator.Emit(OpCodes.Add);
                    }
                    else
                    {
                        // Looks up a static op_Addition on TLeft whose parameters are exactly
                        // (TLeft, TRight), which is what a C# operator + declaration compiles to.
                        MethodInfo mi = typeof(TLeft).GetMethod("op_Addition", new Type[] { typeof(TLeft), typeof(TRight) }, null);
                        generator.EmitCall(OpCodes.Call, mi, null);
                    }
                    generator.Emit(OpCodes.Ret);

                    // Binds the finished IL to the delegate type; from here on the method body is
                    // fixed.
                    add = (BinaryOperator<TLeft, TRight, TResult>)addMethod.CreateDelegate(typeof(BinaryOperator<TLeft, TRight, TResult>));
                }
                return add;
            }
        }

        /// <summary>
        /// Gets the operator for subtract operation.
        /// </summary>
        /// <value>Subtract operator.</value>
        public static BinaryOperator<TLeft, TRight, TResult> Subtract
        {
            get
            {
                if (subtract == null)
                {
                    // Same construction as Add, with op_Subtraction in the name and sub instead of
                    // add.
                    StringBuilder sb = new StringBuilder();
                    string sep = ":";
                    sb.Append("op_Subtraction");
                    sb.Append(sep);
                    sb.Append(typeof(TLeft).ToString());
                    sb.Append(sep);
                    sb.Append(typeof(TRight).ToString());
                    sb.Append(sep);
                    sb.Append(typeof(TResult).ToString());
                    sb.Append(sep);
                    sb.Append(typeof(TOwner).ToString());

                    DynamicMethod subMethod = new DynamicMethod(sb.ToString(), typeof(TLeft), new Type[] { typeof(TLeft), typeof(TRight) }, typeof(TOwner));
                    ILGenerator generator = subMethod.GetILGenerator();

                    generator.Emit(OpCodes.Ldarg_0);
                    generator.Emit(OpCodes.Ldarg_1);
                    // Because left is pushed first, the result is left minus right: for example, 7
                    // and 3 leave 4 on the stack.
                    if (typeof(TLeft).IsPrimitive)
                    {
                        generator.Emit(OpCodes.Sub);
                    }
                    else
                    {
                        MethodInfo mi = typeof(TLeft).GetMethod("op_Subtraction", new Type[] { typeof(TLeft), typeof(TRight) }, null);
                        generator.EmitCall(OpCodes.Call, mi, null);
                    }
                    generator.Emit(OpCodes.Ret);

                    subtract = (BinaryOperator<TLeft, TRight, TResult>)subMethod.CreateDelegate(typeof(BinaryOperator<TLeft, TRight, TResult>));
                }
                return subtract;
            }
        }
    }
}
