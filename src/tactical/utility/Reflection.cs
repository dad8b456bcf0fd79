    /*
     * Returns the FieldInfo named by a lambda such as x => x.someField; the casts throw if the
     * lambda body is not a plain field access, for example a property or a method call.
     */
    using System;
    using System.Linq.Expressions;
    using System.Reflection;

namespace tactical.utility{
		public class Reflection
		{
			public static FieldInfo GetFieldInfo<T, TValue>(Expression<Func<T, TValue>> fieldAccess)
			{
				return (FieldInfo)((MemberExpression)fieldAccess.Body).Member;
			}
		}
}
