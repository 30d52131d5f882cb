/*
 * Pairs a reflected method with its parameter list and exposes the parameter count and the type
 * info of the second parameter. That type info is null when the method takes fewer than two
 * parameters.
 */
using System.Reflection;
using Xamarin.Forms.Internals;

namespace Xam.MVVM
{
	[Preserve(AllMembers = true)]
	internal sealed class MethodDescriptor
	{
		public MethodDescriptor(MethodInfo methodInfo, ParameterInfo[] parameters)
		{
			MethodInfo = methodInfo;
			Parameters = parameters;
		}

		public MethodInfo MethodInfo { get; private set; }
		public ParameterInfo[] Parameters { get; private set; }

		public int ParameterCount
		{
			get
			{
				return Parameters.Length;
			}
		}

		public TypeInfo SecondParameterTypeInfo
		{
			get
			{
				if (ParameterCount < 2)
					return null;
				return IntrospectionExtensions.GetTypeInfo(Parameters[1].ParameterType);
			}
		}
	}
}
