/*
 * Changes the attributes that TypeDescriptor reports for chosen properties of T, without touching
 * T itself. Create wraps the descriptor that T's current provider gives. OverrideProperty records
 * extra attributes under a property name. GetProperties reads those records on every call and
 * rebuilds each named property with them. AddTypeDescriptorProvider installs a provider that hands
 * out this same instance for T, so property queries on T go through the overrides.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Api.Common.Sdk.Models
{
	/// <summary>
	/// Adds attributes to named properties of <typeparamref name="T"/> as seen through TypeDescriptor,
	/// e.g. CsvIgnore on a generated model that cannot carry the attribute itself.
	/// </summary>
	public class PropertyOverridingTypeDescriptor<T> : CustomTypeDescriptor
	{
		/// <summary>
		/// Keyed by exact property name with the default case-sensitive comparer. A second call for
		/// the same name replaces the earlier attributes; it does not add to them.
		/// </summary>
		private readonly Dictionary<string, Attribute[]> _Overrides = new Dictionary<string, Attribute[]>();

		private PropertyOverridingTypeDescriptor(ICustomTypeDescriptor parent)
			: base(parent)
		{
		}

		public static PropertyOverridingTypeDescriptor<T> Create()
		{
			// The parent is the descriptor from the provider registered for T at this moment, so
			// anything not overridden comes from it unchanged.
			return new PropertyOverridingTypeDescriptor<T>(TypeDescriptor.GetProvider(typeof(T)).GetTypeDescriptor(typeof(T)));
		}

		public void OverrideProperty(string propertyName, params Attribute[] attributes)
		{
			_Overrides[propertyName] = attributes;
		}

		public override PropertyDescriptorCollection GetProperties()
		{
			return GetProperties(null);
		}

		public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
		{
			// The base filter by attributes runs before the overrides, so an added attribute
			// cannot help a property pass that filter. CreateProperty merges the extra attributes
			// into the property's own, e.g. "Id" keeps its attributes and gains CsvIgnore.
			var properties = base.GetProperties(attributes).Cast<PropertyDescriptor>()
				.Select(p => _Overrides.TryGetValue(p.Name, out var extra) ? TypeDescriptor.CreateProperty(typeof(T), p, extra) : p);

			return new PropertyDescriptorCollection(properties.ToArray(), true);
		}

		/// <summary>
		/// Registers this descriptor for <typeparamref name="T"/> with TypeDescriptor.
		/// </summary>
		public void AddTypeDescriptorProvider()
		{
			// Each call pushes one more provider for T onto TypeDescriptor's stack.
			TypeDescriptor.AddProvider(new Provider(this), typeof(T));
		}

		private class Provider : TypeDescriptionProvider
		{
			private readonly ICustomTypeDescriptor _Descriptor;

			/// <summary>
			/// The parent is the provider current before this one is added, so requests this class
			/// does not override fall through to it.
			/// </summary>
			public Provider(ICustomTypeDescriptor descriptor)
				: base(TypeDescriptor.GetProvider(typeof(T)))
			{
				_Descriptor = descriptor;
			}

			public override ICustomTypeDescriptor GetTypeDescriptor(Type objectType, object instance)
			{
				// Both arguments are ignored, so the type and every instance get the one shared
				// descriptor.
				return _Descriptor;
			}
		}
	}
}
