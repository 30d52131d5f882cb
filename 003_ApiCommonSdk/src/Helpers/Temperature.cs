/*
 * Temperature values with Celsius and Fahrenheit subclasses that convert to each other. To<T>
 * returns a new instance of the other subclass; for its own type it returns this same instance,
 * and for any other T the cast gives null. Convert<Celsius, Fahrenheit>(100) gives 1.8×100+32 =
 * 212, and Fahrenheit 212 converts back to (212−32)×5/9 = 100. UnitString returns the class name,
 * such as "Celsius".
 */
using Api.Common.Sdk.Models;
using System;

namespace Api.Common.Sdk.Helpers
{
	public abstract class Temperature
	{
		public abstract T To<T>() where T : Temperature, new();

		public abstract TemperatureUnitCode Unit { get; }

		public float Degrees { get; protected set; }

		public static float Convert<FromT, ToT>(float degrees) where FromT : Temperature, new() where ToT : Temperature, new()
		{
			var temp = new FromT
			{
				Degrees = degrees
			};

			return temp.To<ToT>().Degrees;
		}

		public string UnitString()
		{
			return this.GetType().Name;
		}

		public class Celsius : Temperature
		{
			public Celsius() : this(0.0F)
			{

			}

			public Celsius(float degrees)
			{
				Degrees = degrees;
			}

			public override T To<T>()
			{
				if (typeof(T) == typeof(Fahrenheit))
				{
					return new Fahrenheit((1.8F * this.Degrees) + 32.0F) as T;
				}
				else
				{
					return this as T;
				}
			}
			
			public override string ToString()
			{
				return $"{Degrees}°C";
			}

			public override TemperatureUnitCode Unit => TemperatureUnitCode.CEL;
		}

		public class Fahrenheit : Temperature
		{
			public Fahrenheit() : this(0.0F)
			{

			}

			public Fahrenheit(float degrees)
			{
				Degrees = degrees;
			}

			public override T To<T>()
			{
				if (typeof(T) == typeof(Celsius))
				{
					return new Celsius((this.Degrees - 32.0F) * (5.0F / 9.0F)) as T;
				}
				else
				{
					return this as T;
				}
			}

			public override string ToString()
			{
				return $"{Degrees}°F";
			}

			public override TemperatureUnitCode Unit => TemperatureUnitCode.FAH;
		}
	}
}
