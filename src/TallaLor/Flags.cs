using System.Collections.Generic;
using System.Dynamic;

namespace TallaLor
{
	/// <summary>
	/// Named game-wide values (on/off flags, numbers, enum values) that parts of the game leave for
	/// each other; a name never set reads as false, 0 or the enum's first value.
	/// </summary>
	internal static partial class Flags
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();

		internal static void Set(string name, object value)
		{
			values[name] = value;
		}

		/// <summary>
		/// Sets the value only when the name holds none yet.
		/// </summary>
		internal static void PreSet(string name, object value)
		{
			if (!values.ContainsKey(name))
				values[name] = value;
		}

		internal static dynamic Get(string name)
		{
			object value;
			return values.TryGetValue(name, out value) ? value : Unset.instance;
		}

		/// <summary>
		/// The value of a name never set: converts to the default of whatever it is read as.
		/// </summary>
		sealed class Unset : DynamicObject
		{
			internal static readonly Unset instance = new Unset();

			public override bool TryConvert(ConvertBinder binder, out object result)
			{
				result = binder.Type.IsValueType ? System.Activator.CreateInstance(binder.Type) : null;
				return true;
			}

			public override bool TryUnaryOperation(UnaryOperationBinder binder, out object result)
			{
				// Reads as false: not and is-false give true, is-true gives false.
				var op = binder.Operation;
				result = op != System.Linq.Expressions.ExpressionType.IsTrue;
				return op == System.Linq.Expressions.ExpressionType.Not || op == System.Linq.Expressions.ExpressionType.IsFalse || op == System.Linq.Expressions.ExpressionType.IsTrue;
			}
		}
	}
}
